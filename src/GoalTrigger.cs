using UnityEngine;
using UnityEngine.SceneManagement;

public class GoalTrigger : MonoBehaviour
{
    StaticValues staticValues;

    public AudioSource win;
    public AudioSource lose;


    // Start is called before the first frame update
    void Start()
    {
        staticValues = GameObject.Find("StaticObject").GetComponent<StaticValues>();
        // Needs at least two AudioSources on this object: component order decides win (first) and
        // lose (second).
        win = GetComponents<AudioSource>()[0];
        lose = GetComponents<AudioSource>()[1];
    }


    private void OnTriggerEnter(Collider other)
    {
        // Only the first entry counts: the shared goal flag blocks later entries until something
        // else clears it.
        if (!staticValues.goal)
        {
            staticValues.goal = true;
            // Scenes whose name contains "_goal" treat a goal as a loss.
            if (SceneManager.GetActiveScene().name.Contains("_goal"))
            {
                lose.Play();
            }
            else
            {
                win.Play();
                // A goal in a shooting level brings in the next-level button.
                if (SceneManager.GetActiveScene().name.Contains("shoot"))
                {
                    GameObject.Find("UIControl_Object").GetComponent<UIControl>().showNextLevelButton();
                }
            }

            Debug.Log("GOAL1111111111111");
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
