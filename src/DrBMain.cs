/*
 * Drives a dribble-then-shoot sequence for a skater, its stick, feet, hands and puck, and keeps a
 * round and score tally in small text files. Start looks up scene objects by name, sets pose
 * offsets and bounds, measures stick-to-puck and skater offsets with EnableDeltaValue, then starts
 * a toggle coroutine. Until staticValues.shoot is set, runMain slides the stick back and forth
 * along z in cycles of about 2×M physics steps and starts coroutines that flip the stick between
 * two poses, coordinated through the shared anime and leftByPuck flags. Meanwhile Update makes the
 * skater, feet and hands follow the stick and pins the puck to the pt point. After shoot is set,
 * Update sums a mouse drag and on release calls shoot, which frees the puck and launches it toward
 * Goal2; showEmotionPlayer later shows a winner or loser figure and increments the saved counters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start expects every object it looks up by name to exist in the scene; a missing one leaves a
/// null result, and reading its transform or components throws before setup finishes.
/// </summary>
public class DrBMain : MonoBehaviour
{
    private float SpeedLimit = 100;

    /// <summary>
    /// Goal2's transform is both the shot target and the z threshold that Update uses to pick the
    /// stick pose while the puck is still attached.
    /// </summary>
    Transform goal;
    public float offsetY = 20f;
    /// <summary>
    /// velocitySlowZero sets this while it brakes the stick; while it is true, Update stops adding
    /// drag movement to dst.
    /// </summary>
    public bool blockInput = false;
    /// <summary>
    /// Update resets firstPressPos to the current mouse position every frame of a drag, so each
    /// frame adds only the movement since the previous frame.
    /// </summary>
    private Vector2 firstPressPos;
    private Vector2 secondPressPos;
    private Vector2 currentSwipe;
    private bool isPress;
    GameObject staff;
    GameObject tpose;
    GameObject hockeystick;
    public int level = 1;

    Transform staffTransform;
    GameObject mainBody;
    GameObject scoreUI;
    private Text scoreText_main;
    Transform mainBodyTransform;
    Transform RFTransform;
    Transform LFTransform;
    Transform hockeystickTransform;
    GameObject puck;
    Transform cameraTransform;
    Transform tposeTransform;
    Transform puckTransform;
    Transform LHTransform;
    Transform RHTransform;
    Vector3 currentPos;
    Vector3 newPosition;
    Vector3 oldPosition;
    /// <summary>
    /// The puck's ColDetection; while its stoping flag is set, a press cannot start, drag movement
    /// is not summed, and neither stick flip starts.
    /// </summary>
    private ColDetection col;
    void Start()
    {
        // Order matters below: the puck, stick and skater transforms and the STATIC_STICK offsets
        // must be assigned before EnableDeltaValue runs, because it reads and moves them.
        pto = GameObject.Find("pto").transform;
        winner = GameObject.Find("idle_winner");
        loser = GameObject.Find("idle_loser");
        // The winner and loser figures stay hidden until showEmotionPlayer shows one of them.
        winner.SetActive(false);
        loser.SetActive(false);

        level = 1;

        // Each phase of a stick flip is spread over count frames. With the field's default of 0,
        // the flip loops would not run and a flip would only toggle the flags.
        count = 3;
        arena = GameObject.Find("HockeyArenaMobile").transform;
        LHPositionLeft = new Vector3(0.287f, 0.222f, -0.884f);
        LHPositionRight = new Vector3(0.163f, 0.312f, -0.761f);
        RHPositionLeft = new Vector3(0.066f, -0.057f, 0.232f);

        ptTransform = GameObject.Find("pt").transform;
        pt2Transform = GameObject.Find("pt_2").transform;
        RHPositionRight = new Vector3(0.113f, -0.08f, 0.22f);
        scoreConstraintX_left = -0.7f;
        scoreConstraintX_right = 0.7f;
        scoreConstraintY_top = -17.05f;
        scoreConstraintY_bot = -16.35f;
        uicontrol = GameObject.Find("UIControl_Object").GetComponent<UIControl>();
        cameraTransform = GameObject.Find("Camera").transform;
        scoreUI = GameObject.Find("Score_main");
        scoreText_main = scoreUI.GetComponent<Text>();
        // A missing or unreadable score file reads as 0, so a first run shows "0 : 0".
        scoreText_main.text = getYouScore() + " : " + getCpuScore();
        scoreMain = 0;

        offsetForboots = 0.15f;

        RFDelta = Vector3.zero;
        LFDelta = Vector3.zero;

        // The right pose is reached by applying UP, then ROTATE_RIGHT, then ROTATE_DOWN together
        // with DOWN, and the left pose by subtracting them in reverse order. UP and DOWN are equal
        // and opposite, so the two position steps cancel.
        STATIC_STICK_UP = new Vector3(0, 0.088f, 0);
        STATIC_STICK_ROTATE_RIGHT = new Vector3(0, 7.67f, -32.748f);
        STATIC_STICK_ROTATE_DOWN = new Vector3(0, 0.8f, 0);
        STATIC_STICK_DOWN = new Vector3(0, -0.088f, 0);
        // The pt point is raised by this much during the rotate phase of a flip to the right pose
        // and lowered by the same amount on the way back.
        STATIC_PUCK_ANIME = new Vector3(0, 0.34f, 0);
        puck = GameObject.Find("puck");
        puckTransform = puck.transform;
        footOffset_1 = new Vector3(0.05f, 0, -0.5f);
        footOffset_2 = new Vector3(-0.05f, 0, -0.5f);
        angleRun = -15;
        lerpDistanceRun = 0.1f;
        isRightSide = false;
        isPress=false;
        isLeftSide = false;
        mainBody = GameObject.Find("hockeystick");
        mainBodyTransform = mainBody.transform;
        mainBodyRigidBody = mainBody.GetComponent<Rigidbody>();
        
        // Bounds measured from the stick's starting local position: z ±1.5 is stored in
        // contraintXL/XR and x ±1 in contraintYB/YT.
        contraintXL = mainBodyTransform.localPosition.z - 1.5f;
        contraintXR = mainBodyTransform.localPosition.z + 1.5f;
        contraintYB = mainBodyTransform.localPosition.x - 1;
        contraintYT = mainBodyTransform.localPosition.x + 1;
        tpose = GameObject.Find("t-pose");
        tposeTransform = tpose.transform;
        tposeRotationSource = tposeTransform.eulerAngles;
        tposeRotationOffset = new Vector3(0, 0, 5);
        RFTransform = GameObject.Find("RF").transform;
        LFTransform = GameObject.Find("LF").transform;
        LHTransform = GameObject.Find("LH").transform;
        RHTransform = GameObject.Find("RH").transform;
        goal = GameObject.Find("Goal2").transform;

        // EnableDeltaValue briefly puts the stick into the right pose to measure it, then restores
        // it, so this call must come after every transform and offset it uses is set.
        EnableDeltaValue();
        col = puck.GetComponent<ColDetection>();
        staticValues = GameObject.Find("StaticObject").GetComponent<StaticValues>();
        StartCoroutine(changeBool());

        // This overwrites the text set a few lines up with the same counts in "you:cpu" form,
        // without the spaces.
        refreshValues();
  
    }

    /// <summary>
    /// Looks up Score_main again on each call and writes the file counts, so files holding 2 and 1
    /// show "2:1".
    /// </summary>
    public void refreshValues()
    {
        int round = roundCheck();
        int cpuScore = getCpuScore();
        int youScore = getYouScore();
        score = GameObject.Find("Score_main").GetComponent<Text>();
        score.text = youScore + ":" + cpuScore;
    }

    private Text score;
    /// <summary>
    /// Reads the bullitRound file under persistentDataPath. Any failure, such as a missing file or
    /// text that is not an integer, returns 1, so a fresh install starts at round 1.
    /// </summary>
    public int roundCheck()
    {
        try
        {
            return int.Parse(File.ReadAllText(Application.persistentDataPath + "/bullitRound"));
        }
        catch
        {
            return 1;
        }
    }
    /// <summary>
    /// Same read pattern as roundCheck, but a missing or bad youScore file counts as 0.
    /// </summary>
    public int getYouScore()
    {
        try
        {
            return int.Parse(File.ReadAllText(Application.persistentDataPath + "/youScore"));
        }
        catch
        {
            return 0;
        }
    }
    /// <summary>
    /// Same read pattern for cpuScore, with 0 as the fallback.
    /// </summary>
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
    /// <summary>
    /// Read, add one, write back. With no file yet, roundCheck gives 1, so the first save writes
    /// "2".
    /// </summary>
    public void saveRound()
    {
        File.WriteAllText(Application.persistentDataPath + "/bullitRound", (roundCheck() + 1).ToString());
    }
    /// <summary>
    /// With no cpuScore file yet, getCpuScore gives 0, so the first save writes "1".
    /// </summary>
    public void saveCpuScore()
    {
        File.WriteAllText(Application.persistentDataPath + "/cpuScore", (getCpuScore() + 1).ToString());
    }
    void saveYouScore()
    {
        File.WriteAllText(Application.persistentDataPath + "/youScore", (getYouScore() + 1).ToString());
    }

    /// <summary>
    /// The dribble cycle advances once per physics step, so M counts fixed steps, not rendered
    /// frames.
    /// </summary>
    void FixedUpdate()
    {
        runMain();
    }
    StaticValues staticValues;
    bool footsRunBool;
    float angleRun;
    float lerpAngleRun;
    float lerpDistanceRun;
    float countRun;
    /// <summary>
    /// M is half the dribble cycle length in steps and is redrawn at the end of each cycle. If it
    /// starts at 0, the first runMain step goes straight to the reset branch and picks a new M.
    /// </summary>
    public float M;
    public float N;
    /// <summary>
    /// The toggle interval is 2 − clamp(speed, 0, 1.5) seconds: 2 s when the stick is still, 1 s at
    /// speed 1, and 0.5 s at any speed of 1.5 or more.
    /// </summary>
    IEnumerator changeBool()
    {
        while (true)
        {
            footsRunBool = !footsRunBool;
            yield return new WaitForSeconds(2 - Mathf.Clamp( mainBodyRigidBody.velocity.magnitude, 0, 1.5f));
        }
    }

    /// <summary>
    /// Each frame, moves the skater and the stick together by −0.01 on x and by a tenth of
    /// staticValues.delta.x on z.
    /// </summary>
    IEnumerator footsRun()
    {
        while (true)
        {

            Vector3 vect = new Vector3(-0.01f, 0, staticValues.delta.x / 10);
            tposeTransform.position += vect;
            mainBodyTransform.position += vect;
            yield return new WaitForEndOfFrame();
        }
    }
    float dribbleStep = 0.1f;
    float sink = 0;
    bool resetSink = true;

    Vector3 puckdeltaDr = new Vector3(0, 0, -0.1278f);
    Vector2 shootSwipe;

    float danceHeight = 0.8f;
    Transform ptTransform;
    Transform pto;
    Transform pt2Transform;
    Vector3 STATIC_PUCK_ANIME;

    int shoot2 =0;
    /// <summary>
    /// Set on mouse release, just before shoot. Once it is true, Update stops pinning the puck to
    /// pt and stops turning the stick toward the goal side.
    /// </summary>
    public bool stopAttachToStick=false;

    /// <summary>
    /// Sum of the per-frame drag steps, each measured as a fraction of the screen size. shoot
    /// rescales it to length 5.
    /// </summary>
    Vector2 dst = new Vector2();
    private GameObject winner;
    private GameObject loser;
    private bool controllerPressed = false;
    private Transform arena;

    /// <summary>
    /// Two modes chosen by staticValues.shoot. Before the shot, the body, feet and hands follow the
    /// stick. After it, the skater drifts and the mouse drag is read for aiming.
    /// </summary>
    void Update()
    {
        if (staticValues.shoot)
        {
           // After the shot the skater drifts toward the stick slowly (rate 1) and to height
           // danceHeight − sink. danceTpose alternates danceHeight between 0.8 and 0.9.
           tposeTransform.position = new Vector3(Mathf.Lerp(tposeTransform.position.x, mainBodyTransform.localPosition.x - tposeDelta.x, Time.deltaTime), Mathf.Lerp(tposeTransform.position.y, danceHeight-sink, Time.deltaTime), Mathf.Lerp(tposeTransform.position.z, mainBodyTransform.localPosition.z - tposeDelta.z + lerpDistanceRun, Time.deltaTime));
            // While the puck is still attached, its z relative to the goal picks the pose. Below
            // the goal's z, the stick flips left and its yaw eases toward 50°. Otherwise it flips
            // right and eases toward 130°, each at a rate of 10×deltaTime.
            if (!stopAttachToStick)
            {
                if (puckTransform.position.z < goal.position.z)
                {
                    if (!anime && !leftByPuck)
                    {
                        StartCoroutine(anim2LeftStick());
                    }
                    mainBodyTransform.eulerAngles = new Vector3(mainBodyTransform.eulerAngles.x, Mathf.Lerp(mainBodyTransform.eulerAngles.y, 50, Time.deltaTime * 10), mainBodyTransform.eulerAngles.z);

                }
                else
                {
                    if (!anime && leftByPuck)
                    {
                        StartCoroutine(anim2RightStick());
                    }
                    mainBodyTransform.eulerAngles = new Vector3(mainBodyTransform.eulerAngles.x, Mathf.Lerp(mainBodyTransform.eulerAngles.y, 130, Time.deltaTime * 10), mainBodyTransform.eulerAngles.z);

                }

                // The puck copies pt's x and z and keeps its own y.
                puckTransform.position = new Vector3(ptTransform.position.x, puckTransform.position.y, ptTransform.position.z);
            }


            // A press starts only if none is in progress and the puck is not stoping. shootPressed
            // must be set here for the release check below to fire.
            if (staticValues.shoot && !isPress & Input.GetMouseButtonDown(0) && !col.stoping)
            {
                isPress = true;
                staticValues.shootPressed = true;
                firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            }

            // Each frame adds the drag since the last frame as a screen fraction. For example, 108
            // px to the right on a 1080 px wide screen adds 0.1 to dst.x.
            if (staticValues.shoot && isPress && !col.stoping&& !blockInput)
            {
                secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                shootSwipe = new Vector2( (secondPressPos.x - firstPressPos.x)/Screen.width, (secondPressPos.y - firstPressPos.y)/Screen.height);
                
                dst += shootSwipe;
                firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            }
            // shoot returns early once the puck's collider is enabled, so a second release cannot
            // relaunch the puck.
            if (Input.GetMouseButtonUp(0) && staticValues.shootPressed)
            {
                stopAttachToStick = true;
                isPress = false;

                Debug.Log("123 SHOOT");
                shoot();

            }

        }
        else
        {
            // The skater faces pto, with 20° subtracted from the look rotation's x angle.
            Quaternion lookRotation = Quaternion.LookRotation(pto.position - tposeTransform.position);
            tposeTransform.eulerAngles = new Vector3(lookRotation.eulerAngles.x - 20, lookRotation.eulerAngles.y, lookRotation.eulerAngles.z);

            if (!anime && leftByPuck)
            {
                // Horizontal swipe turns the stick by 20° per unit of delta.x. The clamp range
                // depends on the pose: [50, 122.33] for the left pose and [57.67, 130] for the
                // right. Each range is the other shifted by 7.67, the y component of
                // STATIC_STICK_ROTATE_RIGHT.
                mainBodyTransform.eulerAngles = new Vector3(mainBodyTransform.eulerAngles.x, Mathf.Clamp(mainBodyTransform.eulerAngles.y + staticValues.delta.x * 20, 50, 122.33f), mainBodyTransform.eulerAngles.z);
            }
            if (!anime && !leftByPuck)
            {
                mainBodyTransform.eulerAngles = new Vector3(mainBodyTransform.eulerAngles.x, Mathf.Clamp(mainBodyTransform.eulerAngles.y + staticValues.delta.x * 20, 57.67f, 130), mainBodyTransform.eulerAngles.z);
            }

            puckTransform.position = new Vector3(ptTransform.position.x, puckTransform.position.y, ptTransform.position.z);
            if (leftByPuck)
            {

                // The skater chases the stick's position minus tposeDelta. Its height target is
                // 0.95 − 2×sink, so a sink of 0.1 gives 0.75.
                tposeTransform.position = new Vector3(Mathf.Lerp(tposeTransform.position.x, mainBodyTransform.localPosition.x - tposeDelta.x, Time.deltaTime * 20), Mathf.Lerp(tposeTransform.position.y, 0.95f-sink*2, Time.deltaTime*10), Mathf.Lerp(tposeTransform.position.z, mainBodyTransform.localPosition.z - tposeDelta.z + lerpDistanceRun, Time.deltaTime * 9));
           
                // In the left pose, the right foot chases the skater and the left foot trails it
                // at footOffset_1.
                if (!staticValues.shoot)
                {
                    RFTransform.localPosition = new Vector3(Mathf.Lerp(RFTransform.localPosition.x, tposeTransform.position.x - RFDelta.x, Time.deltaTime * 12), RFTransform.localPosition.y, Mathf.Lerp(RFTransform.localPosition.z, tposeTransform.position.z - RFDelta.z + offsetForboots, Time.deltaTime * 14));
                    LFTransform.localPosition = Vector3.Lerp(LFTransform.localPosition, RFTransform.localPosition + footOffset_1, Time.deltaTime * 14);
                }
                else
                {
                    LFTransform.localPosition = new Vector3(Mathf.Lerp(LFTransform.localPosition.x, tposeTransform.position.x - LFDelta.x, Time.deltaTime * 12), LFTransform.localPosition.y, Mathf.Lerp(LFTransform.localPosition.z, tposeTransform.position.z - LFDelta.z - offsetForboots, Time.deltaTime * 14));
                    RFTransform.localPosition = Vector3.Lerp(RFTransform.localPosition, LFTransform.localPosition - footOffset_2, Time.deltaTime * 14);
                } 

            }
            else
            {
                // In the right pose, the left foot leads and the right foot sits at the left foot
                // minus footOffset_2.
                tposeTransform.position = new Vector3(Mathf.Lerp(tposeTransform.position.x, mainBodyTransform.localPosition.x - tposeDelta.x, Time.deltaTime * 20), Mathf.Lerp(tposeTransform.position.y, 0.95f-sink*2, Time.deltaTime * 10), Mathf.Lerp(tposeTransform.position.z, mainBodyTransform.localPosition.z - tposeDelta.z + lerpDistanceRun, Time.deltaTime * 9));
                LFTransform.localPosition = new Vector3(Mathf.Lerp(LFTransform.localPosition.x, tposeTransform.position.x - LFDelta.x, Time.deltaTime * 12), LFTransform.localPosition.y, Mathf.Lerp(LFTransform.localPosition.z, tposeTransform.position.z - LFDelta.z - offsetForboots, Time.deltaTime * 14));
                RFTransform.localPosition = Vector3.Lerp(RFTransform.localPosition, LFTransform.localPosition - footOffset_2, Time.deltaTime * 14);

            }

            // Hands move only while a flip runs. A flip that starts from the left pose (leftByPuck
            // still true) eases the hands toward the right-pose targets, and the reverse flip
            // eases them toward the left-pose targets.
            if (anime && !leftByPuck)
            {
                LHTransform.localPosition = Vector3.Lerp(LHTransform.localPosition, LHPositionLeft, Time.deltaTime * 8);
                RHTransform.localPosition = Vector3.Lerp(RHTransform.localPosition, RHPositionLeft, Time.deltaTime * 8);
            }
            else if (anime && leftByPuck)
            {
                LHTransform.localPosition = Vector3.Lerp(LHTransform.localPosition, LHPositionRight, Time.deltaTime * 8);
                RHTransform.localPosition = Vector3.Lerp(RHTransform.localPosition, RHPositionRight, Time.deltaTime * 8);
            }
        }
    }
    /// <summary>
    /// Swing after a shot: adds 40° on x and 30° on y, with the y sign opposite to the puck's z
    /// sign. It eases in at 10×deltaTime until within 0.5 of the target, holds for 0.3 s, then
    /// eases back to the starting angles at 5×deltaTime.
    /// </summary>
    IEnumerator animationStick()
    {
      
        Vector3 oldEuler = mainBodyTransform.eulerAngles;
        Vector3 targetRotation = mainBodyTransform.eulerAngles + new Vector3(40, -Mathf.Sign(puckTransform.position.z) * 30, 0);

        while (Vector3.Distance( mainBodyTransform.eulerAngles, targetRotation) > 0.5f)
        {
            mainBodyTransform.eulerAngles = Vector3.Lerp(mainBodyTransform.eulerAngles, targetRotation, Time.deltaTime * 10);
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.3f);

        while (Vector3.Distance(mainBodyTransform.eulerAngles, oldEuler) > 0.5f)
        {
            mainBodyTransform.eulerAngles = Vector3.Lerp(mainBodyTransform.eulerAngles, oldEuler, Time.deltaTime * 5);
            yield return new WaitForEndOfFrame();
        }


    }

    /// <summary>
    /// Steps staticValues.cameraState through 0, 1, 2 and 3, three seconds apart, and leaves it at
    /// 3.
    /// </summary>
    IEnumerator cameraOver()
    {
        for (int i = 0; i < 4; i++)
        {
            staticValues.cameraState = i;
            yield return new WaitForSeconds(3 );

        }
    }

    /// <summary>
    /// Turns off the skater's skinned renderers and the stick's mesh renderer so the winner or
    /// loser figure can stand in their place.
    /// </summary>
    void hideTpose()
    {
        var renders = tpose.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (var item in renders)
        {
            item.enabled = false;
        }
        mainBody.GetComponent<MeshRenderer>().enabled = false;
    }
    void showLoser()
    {
        hideTpose();
        loser.SetActive(true);
        // The figure is placed at the skater's x and z, on the ground at y = 0.
        loser.transform.position = new Vector3(tposeTransform.position.x, 0, tposeTransform.position.z);
    }
    public void showWinner()
    {
        hideTpose();
        winner.SetActive(true);
        winner.transform.position = new Vector3(tposeTransform.position.x, 0, tposeTransform.position.z);

    }
    /// <summary>
    /// staticValues.goal decides the outcome. Each call adds one to either the player or CPU score,
    /// adds one to the round, and redraws the score, so calling it twice counts the result twice.
    /// </summary>
    public void showEmotionPlayer()
    {
        uicontrol.enableNextRound();
        if (staticValues.goal)
        {
            showWinner();
            saveYouScore();
        }
        else
        {
            showLoser();
            GameObject.Find("GoalTrigger").GetComponent<GoalTrigger>().lose.Play();
            saveCpuScore();
        }
        saveRound();
        refreshValues();
    }
    /// <summary>
    /// The puck's MeshCollider being enabled marks that the puck has already been shot. This method
    /// enables it, so it and shootBad each launch the puck at most once.
    /// </summary>
    public void shoot()
    {
        if (puck.GetComponent<MeshCollider>().enabled==true)
        {
            return;
        }
        StartCoroutine(animationStick());
        StartCoroutine(cameraOver());
        tpose.GetComponent<IkBMain>().hideTimeOutText();

        staticValues.shootPressed = true;
        // Unparenting lets the physics body move freely in world space. Turning on gravity gives
        // the shot an arc.
        puckTransform.parent = null;
        puck.GetComponent<MeshCollider>().enabled = true;
        puck.GetComponent<Rigidbody>().useGravity = true;
        Vector3 direction = goal.position - puckTransform.position;
        puckTransform.rotation = Quaternion.LookRotation(direction);
        Debug.LogWarning("Log !!!!!!" + direction);
        // Vector2.normalized returns zero for a near-zero vector, so a click with no drag adds
        // nothing. Otherwise dst has length 5, which caps the lift bonus at 5 and the sideways z
        // shift at ±2.5.
        dst = dst.normalized * 5;
        // For example, a purely upward drag gives dst (0, 5), which adds 5 to y and leaves z
        // unchanged. The x component is always 1.5 × dx, clamped to the range −22 to 2.
        direction = new Vector3(Mathf.Clamp(direction.x*1.5f, -22, 2), direction.y+Mathf.Clamp(dst.y, 0,10), direction.z + Mathf.Clamp(dst.x*0.5f, -4, 4));
        staticValues.fullDst = direction;
        staticValues.shootPressedOut = true;
        
          puck.GetComponent<Rigidbody>().AddForce(direction, ForceMode.Impulse);
        // The same vector serves as the torque impulse, so spin grows with shot strength.
        puck.GetComponent<Rigidbody>().AddTorque(direction, ForceMode.Impulse);
        // Lowers the puck's center of mass by 0.04 on its local y.
        puck.GetComponent<Rigidbody>().centerOfMass += new Vector3(0, -0.04f, 0);
        GameObject.Find("Camera").GetComponent<AudioSource>().Play();
        Debug.Log(" puck.GetComponent<Rigidbody>().centerOfMass " + puck.GetComponent<Rigidbody>().centerOfMass);

    }
    /// <summary>
    /// Same setup as shoot, but the drag does not shape the direction. The impulse and torque are a
    /// tenth of the goal vector, and the shot sound plays at volume 0.3.
    /// </summary>
    public void shootBad()
    {
        if (puck.GetComponent<MeshCollider>().enabled == true)
        {
            return;
        }
        StartCoroutine(animationStick());
        StartCoroutine(cameraOver());
        tpose.GetComponent<IkBMain>().hideTimeOutText();

        staticValues.shootPressed = true;
        puckTransform.parent = null;
        puck.GetComponent<MeshCollider>().enabled = true;
        puck.GetComponent<Rigidbody>().useGravity = true;
        Vector3 direction = goal.position - puckTransform.position;
        puckTransform.rotation = Quaternion.LookRotation(direction);
        Debug.LogWarning("Log !!!!!!" + direction);
        dst = dst.normalized * 5;
        staticValues.fullDst = direction;
        staticValues.shootPressedOut = true;
        puck.GetComponent<Rigidbody>().AddForce(direction/10, ForceMode.Impulse);
        puck.GetComponent<Rigidbody>().AddTorque(direction/10, ForceMode.Impulse);
        puck.GetComponent<Rigidbody>().centerOfMass += new Vector3(0, -0.04f, 0);
        GameObject.Find("Camera").GetComponent<AudioSource>().volume = 0.3f;
        GameObject.Find("Camera").GetComponent<AudioSource>().Play();
        Debug.Log(" puck.GetComponent<Rigidbody>().centerOfMass " + puck.GetComponent<Rigidbody>().centerOfMass);
    }

    /// <summary>
    /// Flips danceHeight between 0.8 and 0.9 every second. Update reads it as the skater's height
    /// target after the shot.
    /// </summary>
    public IEnumerator danceTpose()
    {
        while (true)
        {
            // Exact float comparison works here because danceHeight is only ever assigned the
            // literals 0.8f and 0.9f.
            if (danceHeight == 0.9f)
            {
                danceHeight = 0.8f;
            }
            else
            {
                danceHeight = 0.9f;
            }
            yield return new WaitForSeconds(1);
        }
    }
    /// <summary>
    /// Cycle of about 2×M steps: the first half moves the stick toward −z and flips it to the right
    /// pose, and the second half moves it toward +z and flips it to the left pose.
    /// </summary>
    void runMain()
    {
    
        if (staticValues.shoot)
        {
            // Once the shot mode starts, the stick is no longer driven here.
            dribbleStep = 0.001f;
            return;
        }
        if (countRun < M / 2)
        {
            // sink decays by a factor of (1 − 1/M) each step. With M = 50 and sink = 0.1, after 25
            // steps sink ≈ 0.1 × 0.98^25 ≈ 0.06. sink lowers the skater's target height in Update.
            sink = (sink - (sink / M));

            currentSwipe = new Vector2(-dribbleStep, 0);

            if (leftByPuck && !anime)
            {
                StartCoroutine(anim2RightStick());
            }
        }
        else if (countRun < M)
        {
            // resetSink lets sink reset to 0.1 only once, at the start of the second half.
            if (resetSink)
            {
                sink = 0.1f;
            }
            resetSink = false;
            sink = (sink - (sink / M));
            currentSwipe = new Vector2(dribbleStep, 0);

            if (!leftByPuck && !anime)
            {
                StartCoroutine(anim2LeftStick());
            }
        }
        else
        {
            // The integer overload of Random.Range excludes its maximum, so M becomes 50 to 59.
            M = UnityEngine.Random.Range(50, 60);
            countRun = 0;
            sink = 0.1f;
            resetSink = true;
        }

        oldPosition = new Vector3(mainBodyTransform.position.x, mainBodyTransform.position.y, mainBodyTransform.position.z);
        newPosition = new Vector3(mainBodyTransform.position.x - currentSwipe.y, mainBodyTransform.position.y, (mainBodyTransform.position.z + currentSwipe.x));

        // Each step moves at most 0.01 along z. With dribbleStep = 0.1 the clamp sets the speed;
        // MoveTowards allows deltaTime × 8, about 0.16 at a 0.02 s step.
        deltaPosition = Vector3.ClampMagnitude(newPosition - oldPosition, 0.01f);
        // MoveTowards never overshoots, so the clamped step of at most 0.01 is applied whole
        // unless deltaTime × 8 is smaller than that.
        mainBodyTransform.position = Vector3.MoveTowards(mainBodyTransform.position, mainBodyTransform.position + deltaPosition, Time.deltaTime * 8);
        countRun += 1f;
        if (countRun > 10000)
        {
            countRun = 0;
        }

    }
  public bool getRightPosition = false;
   /// <summary>
   /// Exits without changing anything if the game is paused, the puck is stoping, or the stick is
   /// already in the right pose. Otherwise it runs three phases of count frames each, nine frames
   /// when count is 3, and ends in the right pose with anime cleared.
   /// </summary>
   IEnumerator anim2RightStick()
    {
        Vector3 localOffset;
        if (uicontrol.pause)
        {
            yield break;
        }
        if (col.stoping)
        {
            yield break;
        }
        if (leftByPuck == false)
        {
            yield break;
        }

        // Callers check anime before starting a flip, so this flag keeps a second flip from
        // starting while one is running.
        anime = true;

        localOffset = STATIC_STICK_UP;
        for (int i = 0; i < count; i++)
        {
            // Each frame adds 1/count of the offset. With count 3 and an offset of 0.088, that is
            // about 0.0293 per frame.
            mainBodyTransform.position = mainBodyTransform.position + (localOffset / count);
            yield return new WaitForEndOfFrame();
        }
        localOffset = STATIC_STICK_ROTATE_RIGHT;
        for (int i = 0; i < count; i++)
        {
            mainBodyTransform.eulerAngles = mainBodyTransform.eulerAngles + (localOffset / count);
            ptTransform.localPosition = ptTransform.localPosition + STATIC_PUCK_ANIME / count; 
            yield return new WaitForEndOfFrame();
        }

        localOffset = STATIC_STICK_ROTATE_DOWN;
        Vector3 localOffset_2 = STATIC_STICK_DOWN;
        for (int i = 0; i < count; i++)
        {
            mainBodyTransform.eulerAngles = mainBodyTransform.eulerAngles + (localOffset / count);
            mainBodyTransform.position = mainBodyTransform.position + (localOffset_2 / count);
            yield return new WaitForEndOfFrame();
        }

        leftByPuck = false;
        anime = false;
    }
    /// <summary>
    /// Exact reverse of anim2RightStick: the same offsets are subtracted in reverse order, so the
    /// stick and pt return to where the left pose left them.
    /// </summary>
    IEnumerator anim2LeftStick()
    {


        if (col.stoping)
        {
            yield break;
        }
        if (uicontrol.pause)
        {
            yield break;

        }
        if (leftByPuck == true)
        {
            yield break;
        }
        anime = true;

        Vector3 localOffset;
        Vector3 localOffset_2;




        localOffset = STATIC_STICK_ROTATE_DOWN;
        localOffset_2 = STATIC_STICK_DOWN;
        for (int i = 0; i < count; i++)
        {
            mainBodyTransform.position = mainBodyTransform.position - (localOffset_2 / count);
            mainBodyTransform.eulerAngles = mainBodyTransform.eulerAngles - (localOffset / count);
            yield return new WaitForEndOfFrame();
        }

        localOffset = STATIC_STICK_ROTATE_RIGHT;
        for (int i = 0; i < count; i++)
        {
            mainBodyTransform.eulerAngles = mainBodyTransform.eulerAngles - (localOffset / count);
            ptTransform.localPosition = ptTransform.localPosition - STATIC_PUCK_ANIME / count;
            yield return new WaitForEndOfFrame();
        }

        localOffset = STATIC_STICK_UP;


        for (int i = 0; i < count; i++)
        {
            mainBodyTransform.position = mainBodyTransform.position - (localOffset / count);
            yield return new WaitForEndOfFrame();
        }
        leftByPuck = true;
        anime = false;
    }

    public Vector3 targetPosRight;
    public Vector3 targetPosLeft;
    /// <summary>
    /// True while a flip coroutine runs. It gates new flips, stick yaw steering, and hand movement.
    /// </summary>
    public bool anime = false;
    private Vector3 tposeRotationSource;
    private Vector3 tposeRotationOffset;
    public bool lerpWorking = false;
    private Vector3 tposeDelta;
    public float scoreMain;
    /// <summary>
    /// True means the left pose. The stick starts in this pose, which is the pose EnableDeltaValue
    /// measures first.
    /// </summary>
    public bool leftByPuck = true;

    public Vector3 footOffset_1;
    public Vector3 footOffset_2;
    public Vector3 puckDeltaLeft;
    public Vector3 puckDeltaRight;

    public Vector3 RFDelta;
    public Vector3 LFDelta;

    float offsetForboots;

    public Vector3 LHPositionLeft;
    public Vector3 LHPositionRight;
    public Vector3 RHPositionLeft;
    public Vector3 RHPositionRight;


    private bool isRightSide;
    private bool isLeftSide;
    private bool isFreeze;
    private float timeAnimation;
    public float tposeStartY;
    public float contraintXL;
    public float contraintXR;
    public float contraintYT;
    public float contraintYB;
    public float scoreConstraintX_left;
    public float scoreConstraintX_right;
    public float scoreConstraintY_top;
    public float scoreConstraintY_bot;
    int count = 0;

    float RotateTposeDeltaZ;
    public Rigidbody mainBodyRigidBody;

    Vector3 STATIC_STICK_UP;
    Vector3 STATIC_STICK_ROTATE_RIGHT;
    Vector3 STATIC_STICK_ROTATE_DOWN;
    Vector3 STATIC_STICK_DOWN;

    UIControl uicontrol;




    /// <summary>
    /// Scrubs the Dribling_Dr clip on staff forward by 0.04 per call, with speed 0 so it does not
    /// play on its own. At timeAnimation it pins the clip time, disables the clip, moves the stick
    /// −0.1 on local x, and turns the camera −0.1°.
    /// </summary>
    public void danceRight()
    {
        if (staff.GetComponent<Animation>()["Dribling_Dr"].time >= timeAnimation)
        {
            staff.GetComponent<Animation>()["Dribling_Dr"].time = timeAnimation;
            staff.GetComponent<Animation>()["Dribling_Dr"].enabled = false;
            mainBodyTransform.Translate(-0.1f, 0, 0);
            cameraTransform.Rotate(0, -0.1f, 0);
        }
        else
        {
            staff.GetComponent<Animation>()["Dribling_Dr"].enabled = true;
            staff.GetComponent<Animation>()["Dribling_Dr"].weight = 1;
            staff.GetComponent<Animation>()["Dribling_Dr"].time += 0.04f;
            staff.GetComponent<Animation>()["Dribling_Dr"].speed = 0;
        }
    }
    /// <summary>
    /// Mirror of danceRight: it scrubs backward. Below time 0 it pins the clip to 0, disables it,
    /// and moves the stick and camera the opposite way.
    /// </summary>
    public void danceLeft()
    {
        if (staff.GetComponent<Animation>()["Dribling_Dr"].time < 0)
        {
            staff.GetComponent<Animation>()["Dribling_Dr"].time = 0;
            staff.GetComponent<Animation>()["Dribling_Dr"].enabled = false;

            mainBodyTransform.Translate(0.1f, 0, 0);

            cameraTransform.Rotate(0, 0.1f, 0);
        }
        else
        {

            staff.GetComponent<Animation>()["Dribling_Dr"].enabled = true;
            staff.GetComponent<Animation>()["Dribling_Dr"].weight = 1;
            staff.GetComponent<Animation>()["Dribling_Dr"].time -= 0.04f;
            staff.GetComponent<Animation>()["Dribling_Dr"].speed = 0;

        }
    }

    Vector3 deltaPosition;
    Vector3 deltaPositionBody;
    /// <summary>
    /// Records the puck offset in the left pose, applies all right-pose offsets at once to record
    /// puckDeltaRight, then undoes them in reverse order so the stick ends where it started.
    /// Finally it gives the stick a velocity change of −10 on x, which ignores mass.
    /// </summary>
    public void EnableDeltaValue()
    {
        puckDeltaLeft = mainBodyTransform.localPosition - puckTransform.localPosition;
        // Update aims the skater at the stick's local position minus tposeDelta. The extra 0.15 on
        // x makes that target 0.15 lower on x than the measured offset.
        tposeDelta = mainBodyTransform.localPosition - tposeTransform.position;
        tposeDelta += new Vector3(0.15f, 0, 0);

        Vector3 rotateOffset = new Vector3();
        Vector3 rotateOffset_2 = new Vector3();
        Vector3 offsetPosition_2 = new Vector3();


        rotateOffset = STATIC_STICK_UP;
        mainBodyTransform.position = mainBodyTransform.position + rotateOffset;
        rotateOffset = STATIC_STICK_ROTATE_RIGHT;
        mainBodyTransform.eulerAngles = mainBodyTransform.eulerAngles + rotateOffset;
        rotateOffset_2 = STATIC_STICK_ROTATE_DOWN;
        offsetPosition_2 = STATIC_STICK_DOWN;
        mainBodyTransform.eulerAngles = mainBodyTransform.eulerAngles + rotateOffset_2;
        mainBodyTransform.position = mainBodyTransform.position + offsetPosition_2;

        puckDeltaRight = mainBodyTransform.localPosition - puckTransform.localPosition;

        rotateOffset_2 = STATIC_STICK_ROTATE_DOWN;
        offsetPosition_2 = STATIC_STICK_DOWN;
        mainBodyTransform.position = mainBodyTransform.position - offsetPosition_2;
        mainBodyTransform.eulerAngles = mainBodyTransform.eulerAngles - rotateOffset_2;
        rotateOffset = STATIC_STICK_ROTATE_RIGHT;
        mainBodyTransform.eulerAngles = mainBodyTransform.eulerAngles - rotateOffset;
        rotateOffset = STATIC_STICK_UP;
        mainBodyTransform.position = mainBodyTransform.position - rotateOffset;




        tposeStartY = 0;
        mainBodyRigidBody.AddForce(-10f, 0, 0, ForceMode.VelocityChange);

    }


    /// <summary>
    /// Bobs the skater between y 0.8 and 0.885 and reverses direction once it is within 0.01 of
    /// either end.
    /// </summary>
    IEnumerator idleAnim()
    {
        float up = 0.885f;
        float down = 0.8f;
        bool isUp = true;
        while (true)
        {
            if (isUp)
            {
                tposeTransform.position = Vector3.SlerpUnclamped(tposeTransform.position, new Vector3(tposeTransform.position.x, up, tposeTransform.position.z), Time.deltaTime * 0.9f);
                if (tposeTransform.position.y >= up -0.01f)
                {
                    isUp =false;
                }
            }
            else
            {
                tposeTransform.position = Vector3.SlerpUnclamped(tposeTransform.position, new Vector3(tposeTransform.position.x, down, tposeTransform.position.z), Time.deltaTime * 0.9f);
                if (tposeTransform.position.y <= down + 0.01f)
                {
                    isUp = true;
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Blocks drag input while braking. Each frame keeps about 1 − 20×deltaTime of the velocity: at
    /// 60 fps that is two thirds, so a speed of 1 drops below 0.01 after about 12 frames and is
    /// then set to zero.
    /// </summary>
    IEnumerator velocitySlowZero()
    {
        blockInput = true;
        while (mainBodyRigidBody.velocity.magnitude > 0.01f)
        {
            mainBodyRigidBody.velocity = Vector3.Lerp(mainBodyRigidBody.velocity, Vector3.zero, Time.deltaTime * 20);
            yield return new WaitForEndOfFrame();
        }
        mainBodyRigidBody.velocity = Vector3.zero;
        blockInput = false;
    }


}
