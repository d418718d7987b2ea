/*
 * Runs a hockey dribbling minigame. Drag input pushes the stick's rigidbody within a box around
 * where it starts. The puck is pinned to the stick at one of two recorded offsets, and a figure's
 * body, feet and hands follow with smoothing. Reversing horizontal drag or hitting a side bound
 * starts a nine-frame coroutine that lifts, turns and lowers the stick to the puck's other side,
 * then flips leftByPuck. FixedUpdate turns time the puck spends in a central z band into score and
 * drains it otherwise, and flags on the puck's ColDetection halt play.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Dribling_main : MonoBehaviour
{
    /// <summary>
    /// Set by velocitySlowZero while it damps the stick's velocity; drag handling in Update is
    /// skipped while it is true.
    /// </summary>
    public bool blockInput = false;
    public int level = 1;
    private ColDetection col;

    /// <summary>
    /// Selects the active stick pose: true for the starting pose, false once anim2RightStick
    /// finishes. It chooses the puck offset, which foot leads and the hand targets.
    /// </summary>
    public bool leftByPuck = true;

    /// <summary>
    /// Accumulated score; FixedUpdate adds seconds while the puck is in the band and subtracts a
    /// fixed amount per step otherwise, never going below zero.
    /// </summary>
    public float scoreMain = 0f;


    /// <summary>
    /// Drag bounds set in Start around the stick's starting local position. The X pair limits local
    /// z (±1.5) and the Y pair limits local x (±1).
    /// </summary>
    public float contraintXL;
    public float contraintXR;
    public float contraintYT;
    public float contraintYB;
	/// <summary>
	/// Puck local z between the left and right values earns score in FixedUpdate.
	/// </summary>
	public float scoreConstraintX_left;
	public float scoreConstraintX_right;
	public float scoreConstraintY_top;
	public float scoreConstraintY_bot;

    /// <summary>
    /// True while a stick-switch coroutine runs; Update then applies no force and skips bound
    /// handling and new switches.
    /// </summary>
    public bool anime = false;
    public bool lerpWorking;
    public bool getRightPosition;

    private UIControl uicontrol;

	private Vector2 firstPressPos;
	private Vector2 secondPressPos;
	private Vector2 currentSwipe;
    private bool isPress;


    private GameObject staff;
    private GameObject tpose;
    private GameObject hockeystick;
    private Transform staffTransform;
    private GameObject mainBody;
    private GameObject scoreUI;
    private Text scoreText_main;
    private Transform mainBodyTransform;
    private Transform RFTransform;
    private Transform LFTransform;
    private Transform hockeystickTransform;
    private GameObject puck;
    private Transform cameraTransform;
    private Transform tposeTransform;
    private Transform puckTransform;
    private Transform LHTransform;
    private Transform RHTransform;

    private Vector3 currentPos;
    private Vector3 newPosition;
    private Vector3 oldPosition;
    private Vector3 deltaPosition;
    private Vector3 deltaPositionBody;
    public Vector3 targetPosRight;
    public Vector3 targetPosLeft;
    public Vector3 footOffset;
    public Vector3 puckDeltaLeft;
    public Vector3 puckDeltaRight;
    public Vector3 RFDelta;
    public Vector3 LFDelta;


    public Vector3 LHPositionLeft;
    public Vector3 LHPositionRight;
    public Vector3 RHPositionLeft;
    public Vector3 RHPositionRight;

  

    bool isRightSide = false;
    bool isLeftSide = false;
    bool isFreeze;
    float timeAnimation;
    /// <summary>
    /// Frames per phase of each switch animation; every phase applies its offset in count equal
    /// slices, one per frame.
    /// </summary>
    int count = 3;

    float RotateTposeDeltaZ;

    public Rigidbody mainBodyRigidBody;

    /// <summary>
    /// Switch offsets: a lift, a main rotation, and a small rotation paired with a drop equal to
    /// the lift. The stick's net position is unchanged and only its Euler angles differ between
    /// poses.
    /// </summary>
    private Vector3 STATIC_STICK_UP;
    private Vector3 STATIC_STICK_ROTATE_RIGHT;
    private Vector3 STATIC_STICK_ROTATE_DOWN;
    private Vector3 STATIC_STICK_DOWN;

    
    private Vector3 tposeRotationSource;
    private Vector3 tposeRotationOffset;
    private Vector3 tposeDelta;

    /// <summary>
    /// Moves the leading foot's z target ahead of or behind the t-pose, depending on side.
    /// </summary>
    private float offsetForboots = 0.25f;

    public float tposeStartY;
    private float SpeedLimit = 100f;
    public float offsetY = 20f;



    /// <summary>
    /// Finds scene objects by name, so each must exist or the following member accesses fail.
    /// Bounds are read before EnableDeltaValue, which restores the stick's transform. Hands start
    /// on the left-pose positions to match leftByPuck being true.
    /// </summary>
    void Start()
    {
        level = 1;
        LHPositionLeft = new Vector3(0.287f, 0.222f, -0.884f);
        LHPositionRight = new Vector3(0.163f, 0.312f, -0.761f);
        RHPositionLeft = new Vector3(0.066f, -0.057f, 0.232f);
        RHPositionRight = new Vector3(0.113f, -0.043f, 0.22f);
        scoreConstraintX_left = -0.7f;
        scoreConstraintX_right = 0.7f;
        scoreConstraintY_top = -17.05f;
        scoreConstraintY_bot = -16.35f;
        uicontrol = GameObject.Find("UIControl_Object").GetComponent<UIControl>();
        cameraTransform = GameObject.Find("Camera").transform;
        scoreUI = GameObject.Find("Score_main");
        scoreText_main = scoreUI.GetComponent<Text>();
        scoreText_main.text = "0";
        scoreMain = 0f;

        // With zero foot deltas the feet track the t-pose's x and z directly, shifted only by
        // offsetForboots and footOffset.
        RFDelta = Vector3.zero;
        LFDelta = Vector3.zero;
        STATIC_STICK_UP = new Vector3(0, 0.088f, 0);
        STATIC_STICK_ROTATE_RIGHT = new Vector3(0, 7.67f, -32.748f);
        STATIC_STICK_ROTATE_DOWN = new Vector3(0, 0.8f, 0);
        STATIC_STICK_DOWN = new Vector3(0, -0.088f, 0);

        puck = GameObject.Find("puck");
        puckTransform = puck.transform;
        footOffset = new Vector3(0, 0, -0.5f);

        isRightSide = false;
        isPress = false;
        isLeftSide = false;

        mainBody = GameObject.Find("hockeystick");
        mainBodyTransform = mainBody.transform;
        mainBodyRigidBody = mainBody.GetComponent<Rigidbody>();

        contraintXL = mainBodyTransform.localPosition.z - 1.5f;
        contraintXR = mainBodyTransform.localPosition.z + 1.5f;
        contraintYB = mainBodyTransform.localPosition.x - 1f;
        contraintYT = mainBodyTransform.localPosition.x + 1f;

        tpose = GameObject.Find("t-pose");
        tposeTransform = tpose.transform;
        tposeRotationSource = tposeTransform.eulerAngles;
        tposeRotationOffset = new Vector3(0, 0, 5);

        RFTransform = GameObject.Find("RF").transform;
        LFTransform = GameObject.Find("LF").transform;
        LHTransform = GameObject.Find("LH").transform;
        RHTransform = GameObject.Find("RH").transform;
        // Must run while the stick is still in its starting pose, since both puck offsets are
        // measured from it.
        EnableDeltaValue();
        LHTransform.localPosition = LHPositionLeft;
        RHTransform.localPosition = RHPositionLeft;
        col = puck.GetComponent<ColDetection>();

    }

    /// <summary>
    /// At a 0.02 s fixed step the score rises by 1 per second inside the band and falls by 5 per
    /// second outside it. The displayed value is rounded to whole numbers.
    /// </summary>
    void FixedUpdate()
	{
        if (col.gameOver) return;
        if (puckTransform.localPosition.z > scoreConstraintX_left && puckTransform.localPosition.z < scoreConstraintX_right)
        {
            scoreMain += Time.fixedDeltaTime;
            scoreText_main.text = scoreMain.ToString("F0");
        }

        else
        {
            // While ColDetection reports stoping, the score holds instead of draining.
            if (!col.stoping)
            {
                scoreMain -= 0.1f;
                if (scoreMain < 0) scoreMain = 0;
                scoreText_main.text = scoreMain.ToString("F0");
            }

        }
    }

    /// <summary>
    /// Each frame the figure is aimed and moved after the stick, and drag input is turned into
    /// force or a side switch.
    /// </summary>
    void Update()
    {


        // The yaw faces the puck plus 15 degrees, plus a lean of speed squared times 2. That lean
        // is at most 30, since sqrMagnitude is never negative, and is scaled by the velocity's z
        // direction. At speed 2 it adds 8 degrees times that component.
        Quaternion q = Quaternion.LookRotation(puckTransform.localPosition - tposeTransform.localPosition);
        tposeTransform.eulerAngles = new Vector3( tposeTransform.eulerAngles.x, q.eulerAngles.y + 15 + Mathf.Clamp( mainBodyRigidBody.velocity.sqrMagnitude * 2f, -30, 30 ) * mainBodyRigidBody.velocity.normalized.z, q.eulerAngles.z);

        if (leftByPuck)
        {
            // The puck is placed at the stick minus the recorded offset, keeping its own height,
            // so it rides with the stick in whichever pose is active.
            puckTransform.localPosition = new Vector3(mainBodyTransform.localPosition.x - puckDeltaLeft.x, puckTransform.localPosition.y, mainBodyTransform.localPosition.z - puckDeltaLeft.z);

            // The body dips with speed: at speed 5 it sits 0.5 below tposeStartY, capped at 2 in
            // this pose and at 0.2 in the other.
            tposeTransform.localPosition = Vector3.Lerp(tposeTransform.localPosition, new Vector3(mainBodyTransform.localPosition.x - tposeDelta.x, tposeStartY - Mathf.Clamp(mainBodyRigidBody.velocity.sqrMagnitude * 0.02f, 0, 2), mainBodyTransform.localPosition.z - tposeDelta.z), Time.deltaTime * 9f);

            // The right foot leads by easing toward the t-pose. The left foot trails it by
            // footOffset, half a unit back in z.
            RFTransform.localPosition = new Vector3(Mathf.Lerp(RFTransform.localPosition.x, tposeTransform.localPosition.x - RFDelta.x, Time.deltaTime * 14f),
                RFTransform.localPosition.y,
                Mathf.Lerp(RFTransform.localPosition.z, tposeTransform.localPosition.z - RFDelta.z + offsetForboots, Time.deltaTime * 14f));

            LFTransform.localPosition = Vector3.Lerp(LFTransform.localPosition, RFTransform.localPosition + footOffset, Time.deltaTime * 10f);

          
        }
        else
        {

            puckTransform.localPosition = new Vector3(mainBodyTransform.localPosition.x - puckDeltaRight.x, puckTransform.localPosition.y, mainBodyTransform.localPosition.z - puckDeltaRight.z);
            tposeTransform.localPosition = Vector3.Lerp(tposeTransform.localPosition, new Vector3(mainBodyTransform.localPosition.x - tposeDelta.x, tposeStartY - Mathf.Clamp(mainBodyRigidBody.velocity.sqrMagnitude * 0.02f, 0, 0.2f), mainBodyTransform.localPosition.z - tposeDelta.z), Time.deltaTime * 9f);


            // Mirror of the left-pose branch: the left foot leads, sitting offsetForboots behind
            // the t-pose, and the right foot trails half a unit ahead.
            LFTransform.localPosition = new Vector3(Mathf.Lerp(LFTransform.localPosition.x, tposeTransform.localPosition.x - LFDelta.x, Time.deltaTime * 14f),
               LFTransform.localPosition.y,
               Mathf.Lerp(LFTransform.localPosition.z, tposeTransform.localPosition.z - LFDelta.z - offsetForboots, Time.deltaTime * 14f));
            RFTransform.localPosition = Vector3.Lerp(RFTransform.localPosition, LFTransform.localPosition - footOffset, Time.deltaTime * 10f);

           
        }
        // Hands ease toward the pose being switched to. anim2LeftStick runs while leftByPuck is
        // still false, so the left targets apply, and the reverse holds for anim2RightStick.
        if (anime && !leftByPuck)
        {
            LHTransform.localPosition = Vector3.Lerp(LHTransform.localPosition, LHPositionLeft, Time.deltaTime * 8f);
            RHTransform.localPosition = Vector3.Lerp(RHTransform.localPosition, RHPositionLeft, Time.deltaTime * 8f);
        }

        else if (anime && leftByPuck)
        {
            LHTransform.localPosition = Vector3.Lerp(LHTransform.localPosition, LHPositionRight, Time.deltaTime * 8f);
            RHTransform.localPosition = Vector3.Lerp(RHTransform.localPosition, RHPositionRight, Time.deltaTime * 8f);
        }

        // A press is not registered while ColDetection reports stoping.
        if (!isPress & Input.GetMouseButtonDown(0) && !col.stoping)
        {
            isPress = true;
            firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
        if (isPress && !col.stoping && !blockInput)
        {
            secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            currentSwipe = new Vector2(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
            // Movement is a fraction of screen size times 15. Dragging a tenth of the width in one
            // frame gives 1.5.
            currentSwipe.x = currentSwipe.x / Screen.width;
            currentSwipe.y = currentSwipe.y / Screen.height;


            currentSwipe *= 15;

            oldPosition = mainBodyTransform.localPosition;
            // Screen vertical maps to negative local x and screen horizontal to local z.
            newPosition = new Vector3(mainBodyTransform.localPosition.x - currentSwipe.y, mainBodyTransform.localPosition.y, mainBodyTransform.localPosition.z + currentSwipe.x);
            // Crossing a side bound clamps just inside, zeroes velocity and switches the stick.
            // StartCoroutine runs the body to its first yield at once, so anime is already set for
            // the later checks in this frame if the switch began.
            if (!anime && newPosition.z <= contraintXL)
            {
                newPosition = new Vector3(newPosition.x, newPosition.y, contraintXL + 0.01f);
                mainBodyRigidBody.velocity = Vector3.zero;
                StartCoroutine(anim2LeftStick());
            }

            else if (!anime & newPosition.z >= contraintXR)
            {
                newPosition = new Vector3(newPosition.x, newPosition.y, contraintXR - 0.01f);
                mainBodyRigidBody.velocity = Vector3.zero;
                StartCoroutine(anim2RightStick());
            }
            // The near and far bounds only clamp and stop; they never switch the stick.
            if (!anime && newPosition.x <= contraintYB)
            {
                newPosition = new Vector3(contraintYB + 0.01f, newPosition.y, newPosition.z);
                mainBodyRigidBody.velocity = Vector3.zero;
            }

            else if (!anime & newPosition.x >= contraintYT)
            {
                newPosition = new Vector3(contraintYT - 0.01f, newPosition.y, newPosition.z);
                mainBodyRigidBody.velocity = Vector3.zero;
            }


            // The step is capped at 0.03. A 1.5 swipe becomes a 0.03 push, which times 20 is a 0.6
            // velocity change.
            deltaPosition = Vector3.ClampMagnitude( newPosition - oldPosition, 0.03f);
            

            // Dragging toward the other side of the puck switches the stick; the small threshold
            // ignores jitter.
            if (leftByPuck && currentSwipe.x < -0.0001f && !anime)
            {
                StartCoroutine(anim2RightStick());
      
            }
            else if (!leftByPuck && currentSwipe.x > 0.0001f && !anime)
            {
                StartCoroutine(anim2LeftStick());

            }
            if (!anime)
            {
             mainBodyRigidBody.AddForce(deltaPosition * 20, ForceMode.VelocityChange);
            }
          // Resetting the start point makes each frame measure only movement since the previous
          // frame.
          firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            
        }
        if (Input.GetMouseButtonUp(0))
        {

            isPress = false;
        }
        


    }

    /// <summary>
    /// Moves the stick from the starting pose to the other side over 9 frames: up, rotate, then
    /// rotate slightly and come down. It exits without change if paused, stopping, or already on
    /// that side.
    /// </summary>
    IEnumerator anim2RightStick()
    {
        if (uicontrol.pause || col.stoping || !leftByPuck) yield break;
    
        anime = true;
        Vector3 localOffset;
        int i = 0;
        localOffset = STATIC_STICK_UP;
        for (i = 0; i < count; i++)
        {
            // Each slice is a third of the offset; 0.088 / 3 is about 0.029 per frame, applied in
            // world space.
            mainBodyTransform.position +=localOffset / count;
            yield return new WaitForEndOfFrame();
        }
        localOffset = STATIC_STICK_ROTATE_RIGHT;
        for (i = 0; i < count; i++)
        {
            mainBodyTransform.eulerAngles += localOffset / count;
            yield return new WaitForEndOfFrame();
        }
        localOffset = STATIC_STICK_ROTATE_DOWN;
        Vector3 localOffset_2 = STATIC_STICK_DOWN;
        for (i = 0; i < count; i++)
        {
            mainBodyTransform.eulerAngles += localOffset / count;
            mainBodyTransform.position += localOffset_2 / count;
            yield return new WaitForEndOfFrame();
        }
        // leftByPuck flips only at the end, so Update keeps the old puck offset throughout the
        // motion.
        leftByPuck = false;
        anime = false;
        yield break;
    }

    /// <summary>
    /// Exact reverse of anim2RightStick, undoing the phases in opposite order, and it ends with
    /// leftByPuck true.
    /// </summary>
    IEnumerator anim2LeftStick()
    {
        if (col.stoping || uicontrol.pause || leftByPuck ) yield break;
        anime = true;
        Vector3 localOffset;
        int i = 0;
        localOffset = STATIC_STICK_ROTATE_DOWN;
        Vector3 localOffset_2 = STATIC_STICK_DOWN;
        for (i = 0; i < count; i++)
        {
            mainBodyTransform.position -= localOffset_2  / count;
            mainBodyTransform.eulerAngles -= localOffset / count;
            yield return new WaitForEndOfFrame();
        }
        localOffset = STATIC_STICK_ROTATE_RIGHT;
        for (i = 0; i < count; i++)
        {
            mainBodyTransform.eulerAngles -= localOffset  / count;
            yield return new WaitForEndOfFrame();
        }
        localOffset = STATIC_STICK_UP;
        for (i = 0; i < count; i++)
        {
            mainBodyTransform.position -= localOffset / count;
            yield return new WaitForEndOfFrame();
        }
        leftByPuck = true;
        anime = false;
        yield break;
    }

    /// <summary>
    /// Scrubs the "Dribling_Dr" clip forward 0.04 per call with speed zero. Once time reaches
    /// timeAnimation it clamps there, disables the clip and nudges the stick and camera instead.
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
            staff.GetComponent<Animation>()["Dribling_Dr"].weight = 1f;
            staff.GetComponent<Animation>()["Dribling_Dr"].time += 0.04f;
            staff.GetComponent<Animation>()["Dribling_Dr"].speed = 0f;
        }
    }

    /// <summary>
    /// Scrubs the same clip backward 0.04 per call. Once time drops below zero it clamps to zero,
    /// disables the clip and nudges stick and camera the opposite way to danceRight.
    /// </summary>
    public void danceLeft()
    {
        if (staff.GetComponent<Animation>()["Dribling_Dr"].time < 0f)
        {
            staff.GetComponent<Animation>()["Dribling_Dr"].time = 0f;
            staff.GetComponent<Animation>()["Dribling_Dr"].enabled = false;
            mainBodyTransform.Translate(0.1f, 0, 0);
            cameraTransform.Rotate(0, 0.1f, 0);
        }
        else
        {
            staff.GetComponent<Animation>()["Dribling_Dr"].enabled = true;
            staff.GetComponent<Animation>()["Dribling_Dr"].weight = 1f;
            staff.GetComponent<Animation>()["Dribling_Dr"].time -= 0.04f;
            staff.GetComponent<Animation>()["Dribling_Dr"].speed = 0f;
        }
    }

    /// <summary>
    /// Records the puck and t-pose offsets in the current pose. It then applies the full switch
    /// transform in one step, records the puck offset there, and undoes it in reverse order so the
    /// stick ends where it began.
    /// </summary>
    public void EnableDeltaValue()
    {
        puckDeltaLeft = mainBodyTransform.localPosition - puckTransform.localPosition;
        tposeDelta = mainBodyTransform.localPosition - tposeTransform.localPosition;

        Vector3 localOffset;
        localOffset = STATIC_STICK_UP;
        // These are the same offsets anim2RightStick spreads over its frames, applied here whole.
        mainBodyTransform.position += localOffset ;
        localOffset = STATIC_STICK_ROTATE_RIGHT;
        mainBodyTransform.eulerAngles += localOffset;
      
        Vector3 localOffset_2;
        localOffset = STATIC_STICK_ROTATE_DOWN;
        localOffset_2 = STATIC_STICK_DOWN;
        mainBodyTransform.eulerAngles += localOffset;
        mainBodyTransform.position += localOffset_2;

        // Measured in local space while the offsets were added in world space.
        puckDeltaRight = mainBodyTransform.localPosition - puckTransform.localPosition;
      

        localOffset = STATIC_STICK_ROTATE_DOWN;
        localOffset_2 = STATIC_STICK_DOWN;
        mainBodyTransform.position -= localOffset_2 ;
        mainBodyTransform.eulerAngles -= localOffset ;
      

        localOffset = STATIC_STICK_ROTATE_RIGHT;
        mainBodyTransform.eulerAngles -= localOffset ;
 
        localOffset = STATIC_STICK_UP;
        mainBodyTransform.position -= localOffset ;


        // The t-pose's resting local height becomes zero, with Update subtracting the speed dip
        // from it.
        tposeStartY = 0;
    }

    /// <summary>
    /// Bobs the t-pose's world height between 0.8 and 0.885 indefinitely. It reverses direction
    /// when within 0.01 of the current target, easing by deltaTime times 0.9 each frame.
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
                if (tposeTransform.position.y >= up - 0.01f)
                {
                    isUp = false;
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
    /// Blocks drag input and damps the stick to rest, then snaps the velocity to zero and unblocks.
    /// </summary>
    IEnumerator velocitySlowZero()
    {
        blockInput = true;
        while (mainBodyRigidBody.velocity.magnitude > 0.01f)
        {
            // At 60 fps each frame keeps about two-thirds of the velocity, so a speed of 3 falls
            // below 0.01 in about 15 frames.
            mainBodyRigidBody.velocity = Vector3.Lerp(mainBodyRigidBody.velocity, Vector3.zero, Time.deltaTime * 20);
            yield return new WaitForEndOfFrame();
        }
        mainBodyRigidBody.velocity = Vector3.zero;
        blockInput = false;
    }

}
