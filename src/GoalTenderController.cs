/*
 * Turns the goaltender every frame to face the puck until the shared shootPressedOut flag is set.
 * Four public methods fire the Animator triggers for its save animations.
 */
using UnityEngine;

public class GoalTenderController : MonoBehaviour
{
    private Animator animator;


    private StaticValues staticValues;

    Quaternion targetRotation;
    private Transform iam;
    private Transform puckT;

    private string butterfly = "butterfly";
    private string midair_left_save = "midair_left_save";
    private string down_left_save = "down_left_save";
    private string right_save = "right_save";


    // Start is called before the first frame update
     void Start()
    {
        animator = GetComponent <Animator>();
        // Objects are looked up once by name, so scenes need objects named "StaticObject" and
        // "puck".
        staticValues = GameObject.Find("StaticObject").GetComponent<StaticValues>();
        iam = transform;
        puckT = GameObject.Find("puck").transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (!staticValues.shootPressedOut)
        {
            targetRotation = Quaternion.LookRotation(puckT.position - iam.position);
        }
        // Once a shot is pressed, targetRotation keeps its last value, so the keeper holds that
        // facing.
        iam.rotation = targetRotation;
    }

    public void saveLeftTop()
    {
        animator.SetTrigger(midair_left_save);
    }

    public void saveLeftBot()
    {
        animator.SetTrigger(down_left_save);
    }

    public void saveRightTop()
    {
        animator.SetTrigger(right_save);
    }
    /// <summary>
    /// The bottom-right save plays the butterfly animation.
    /// </summary>
    public void saveRightBot()
    {
        animator.SetTrigger(butterfly);
    }


}
