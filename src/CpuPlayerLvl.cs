/*
 * Drives a computer-controlled shooter. After a delay it plays a shoot animation, detaches the
 * puck and launches it at a target point with impulse force and torque. When endPLayer is set, a
 * follow-up coroutine reads the goal flag from StaticValues, plays a win or lose reaction,
 * increments the matching persisted score and enables the matching UI action. Scores and the round
 * number are stored as integer text files under Application.persistentDataPath, and refreshValues
 * shows them as "you:cpu" in Score_main.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO; 
using UnityEngine.UI;

public class CpuPlayerLvl : MonoBehaviour
{
    public Transform t1;
    public Transform t2;
    public Transform t3;
    public Transform t4;
    public Transform t5;

    public Transform p1;
    public Transform p2;
    public Transform p3;
    public Transform p4;
    public Transform p5;
    public Transform p6;
    public Transform p7;
    public Transform p8;
    public Transform p9;
    public Transform p10;
    public Transform p11;
    public Transform p12;
    public Transform p_goal;

    private Transform mainTarget;
    private Transform iam;
    private Animator animator;
    private Text score;

    public GameObject target;

    private Vector3 puckTarget;
    public bool endPLayer = false;                                                
    private string shoot = "shoot";                  
    private string win = "win";
    private string lose = "lose";
    private Transform puckTransform;
    public GameObject puck;                                                    

    private int state = 0;                                                            

    public float pauseShoot = 3f;

    void Start()
    {
        puckTransform = puck.transform;
        // The aim point is sampled once here, so moving the target object after Start does not
        // change where the shot goes.
        puckTarget = target.transform.position;
        iam = this.transform;
        animator = this.GetComponent<Animator>();
        int k = Random.Range(0, 5);
        state = 0;
        refreshValues();
        StartCoroutine(shootC());                                    
        
    }

    IEnumerator rotateCpu()
    {
        Transform goal = GameObject.Find("Goal2").transform;                                                                   
        Quaternion targetRotation = Quaternion.LookRotation(goal.position - iam.position);                                                                               
        // The loop stops when this object's Euler angles come within 0.1 of the goal object's own
        // Euler angles.
        while (Vector3.Distance(goal.eulerAngles, iam.eulerAngles) > 0.1f)                                                                                     
        {
            targetRotation = Quaternion.LookRotation(goal.position - iam.position);                                                                       
            // Keeps x and eases y and z toward the look rotation by a fraction deltaTime*2 of the
            // gap, about 3% per frame at 60 fps.
            iam.eulerAngles = Vector3.Lerp(iam.eulerAngles, new Vector3(iam.eulerAngles.x, targetRotation.eulerAngles.y, targetRotation.eulerAngles.z), Time.deltaTime * 2);                                                                        
            yield return new WaitForEndOfFrame();
        }
    }
    IEnumerator checkWin()
    {
        StaticValues st = GameObject.Find("StaticObject").GetComponent<StaticValues>();
        yield return new WaitForSeconds(4f);
    }
    IEnumerator showPlayer()
    {
        yield return new WaitForSeconds(2f);
        GameObject cameraObj = GameObject.Find("Camera");
        Transform cameraT = cameraObj.transform;
        Camera camera = cameraObj.GetComponent<Camera>();
        Quaternion target = Quaternion.LookRotation(iam.position - cameraT.position);
        yield return new WaitForSeconds(3f);
        StaticValues st = GameObject.Find("StaticObject").GetComponent<StaticValues>();
        UIControl ui = GameObject.Find("UIControl_Object").GetComponent<UIControl>();
        // A set goal flag counts as a CPU win; otherwise the player scores and the GoalTrigger's
        // win sound plays.
        if (st.goal) 
        {
            animator.SetTrigger(win);
            saveCpuScore();
            ui.enableTryAgainRound();
        }
        else
        {
            GameObject.Find("GoalTrigger").GetComponent<GoalTrigger>().win.Play();
            animator.SetTrigger(lose);
            saveYouScore();
            ui.enableNextRound();
        }
        // Runs after the score file is written, so the display already includes this round's
        // point.
        refreshValues();
    }
    IEnumerator goToMenu()
    {
        yield return new WaitForSeconds(8f);
        GameObject.Find("UIControl_Object").GetComponent<UIControl>().goToMenu();
    }

    IEnumerator shootC()                                    
    {
        yield return new WaitForSeconds(pauseShoot);
        animator.SetTrigger(shoot);
        // The puck stays parented to this player until this delay passes, so it moves with the
        // animation until release.
        yield return new WaitForSeconds(0.71f);
        puckTransform.parent = null;
        puck.GetComponent<MeshCollider>().enabled = true;
        puck.GetComponent<Rigidbody>().useGravity = true;
        // The rotation below uses the raw direction, while force and torque use the lofted one.
        Vector3 fullDst = puckTarget - puckTransform.position;
        puckTransform.rotation = Quaternion.LookRotation(fullDst);
        // Tripling y lofts the shot; a direction of (2, 0.5, 10) becomes (2, 1.5, 10) and an
        // impulse of (3, 2.25, 15).
        fullDst = new Vector3(fullDst.x, fullDst.y * 3, fullDst.z);
        puck.GetComponent<Rigidbody>().AddForce(fullDst * 1.5f, ForceMode.Impulse);
        puck.GetComponent<Rigidbody>().AddTorque(fullDst, ForceMode.Impulse);
        // Lowers the centre of mass by 0.04 on every shot, so repeated shots with the same puck
        // add up.
        puck.GetComponent<Rigidbody>().centerOfMass += new Vector3(0f, -0.04f, 0f);
        this.GetComponent<AudioSource>().Play();                                                     
        GameObject.Find("StaticObject").GetComponent<StaticValues>().shootPressedOut = true;
        state++;
        if (endPLayer) {
            StartCoroutine(showPlayer());
        }
    }

    public void refreshValues() {
        int i = roundCheck();
        int cpuScore = getCpuScore();
        int youScore = getYouScore();
        score = GameObject.Find("Score_main").GetComponent<Text>();
        // Shows the player's score first, for example "2:1" when the player has 2 and the CPU 1.
        score.text = youScore + ":" + cpuScore;
    }
    public int roundCheck()
    {
        try
        {
            return int.Parse(File.ReadAllText(Application.persistentDataPath + "/bullitRound"));
        }
        catch
        {
            // Any failure, such as a missing or non-numeric file, counts as round 1.
            return 1;
        }
    }
    public int getYouScore()
    {
        try
        {
            return int.Parse(File.ReadAllText(Application.persistentDataPath + "/youScore"));
        }
        catch
        {
            // A missing or unreadable file counts as zero.
            return 0;
        }
    }
    public int getCpuScore()
    {
        try
        {
            return int.Parse(File.ReadAllText(Application.persistentDataPath + "/cpuScore"));
        }
        catch
        {
            return 0;
        }
    }
    public void saveRound()
    {
        int i = roundCheck();
        // Read-increment-write: with no file, round 1 is read and "2" is written.
        File.WriteAllText(Application.persistentDataPath + "/bullitRound", (i + 1).ToString());
    }
    public void saveCpuScore()
    {
        int i = getCpuScore();
        // With no file, 0 is read and "1" is written.
        File.WriteAllText(Application.persistentDataPath + "/cpuScore", (i + 1).ToString());
    }
    void saveYouScore()
    {
        int i = getYouScore();
        File.WriteAllText(Application.persistentDataPath + "/youScore", (i + 1).ToString());
    }
}
