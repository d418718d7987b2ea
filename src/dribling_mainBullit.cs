/*
 * Drives the hockey stick found as "hockeystick" (held in mainBody) and the player's hands: it
 * reads a mouse drag, swings the stick between a rest pose and a right-side pose, and offers
 * coroutines for idle bobbing and braking. Update turns per-frame pointer movement into a clamped
 * step in deltaPosition and, while a swing runs, eases the hands toward the pose being swung to.
 * The two swing coroutines apply the same three offset phases in opposite order, guarded by the
 * pause flag, the puck's stoping flag and leftByPuck. Start must run before anything else, since
 * every method uses the transforms it finds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Dribling_mainBullit : MonoBehaviour {

  private float SpeedLimit = 100f;
  public Vector2 deltaLeftJoy;
  public bool blockInput;
  private ColDetection col;
  public int level;
  public float scoreMain;
  public float contraintXL;
  public float contraintXR;
  public float contraintYT;
  public float contraintYB;

  public float scoreConstraintX_left;
  public float scoreConstraintX_right;
  public float scoreConstraintY_top;
  public float scoreConstraintY_bot;

  public float offsetY = 20;
  public bool anime;
  public bool lerpWorking = false;
  public bool getRightPosition = false;

  private UIControl uicontrol;

  private Vector2 firstPressPos;
  private Vector2 secondPressPos;
  private Vector2 currentSwipe;
  private bool isPress;
  // Transforms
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
  public Rigidbody mainBodyRigidBody;

  private bool isRightSide = false;
  private bool isLeftSide = false;
  private bool isFreeze = false;

  private float timeAnimation;  // full time of danceAnimation

  /// <summary>
  /// Number of frames each phase of a stick swing is spread over. Start sets it to 4, so a full
  /// swing takes 12 steps.
  /// </summary>
  private int count;
  private float RotateTposeDeltaZ;

  /// <summary>
  /// Total offsets for the swing phases: lift, rotate, then tilt while lowering. UP and DOWN
  /// cancel, so the stick ends at its starting height.
  /// </summary>
  private Vector3 STATIC_STICK_UP;
  private Vector3 STATIC_STICK_ROTATE_RIGHT;
  private Vector3 STATIC_STICK_ROTATE_DOWN;
  private Vector3 STATIC_STICK_DOWN;
  private Vector3 tposeRotationSource;
  private Vector3 tposeRotationOffset;
  private Vector3 tposeDelta;
  private float offsetForboots;
  public float tposeStartY;

  public bool isPressedLeftJoy;
  public bool isPressedRightJoy;
  /// <summary>
  /// True while the stick is in its rest pose. anim2RightStick runs only when it is true and clears
  /// it at the end, and anim2LeftStick does the reverse.
  /// </summary>
  public bool leftByPuck = true;

  private void Start() {
    level = 1;
    count = 4;

    // Local hand poses for each stick side. Update eases the hands toward one pair during a swing,
    // and Start places them on the Left pair.
    LHPositionLeft =  new Vector3(0.287f, 0.222f, -0.884f);
    LHPositionRight = new Vector3(0.163f, 0.312f, -0.761f);
    RHPositionLeft =  new Vector3(0.066f, -0.057f, 0.232f);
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
    scoreMain = 0;

    offsetForboots = 0.25f;

    RFDelta = Vector3.zero;
    LFDelta = Vector3.zero;

    STATIC_STICK_UP = new Vector3(0, 0.088f, 0);
    STATIC_STICK_ROTATE_RIGHT = new Vector3(0f, 7.67f, -32.748f);
    STATIC_STICK_ROTATE_DOWN = new Vector3(0, 0.8f, 0);
    STATIC_STICK_DOWN = new Vector3(0, -0.088f, 0);

    puck = GameObject.Find("puck");
    puckTransform = puck.transform;

    footOffset = new Vector3(0f, 0f, -0.5f);
    isRightSide = false;
    isPress = false;
    isLeftSide = false;

    // mainBody holds the hockey stick, so every movement below acts on the stick.
    mainBody = GameObject.Find("hockeystick");
    mainBodyTransform = mainBody.transform;
    mainBodyRigidBody = mainBody.GetComponent<Rigidbody>();

    // The bounds sit 1.5 either side of the stick's starting local z and 1.0 either side of its
    // local x, the axes Update maps horizontal and vertical drags onto.
    contraintXL = mainBodyTransform.localPosition.z - 1.5f;
    contraintXR = mainBodyTransform.localPosition.z + 1.5f;
    contraintYB = mainBodyTransform.localPosition.x -1.0f;
    contraintYT = mainBodyTransform.localPosition.x + 1.0f;

    tpose = GameObject.Find("t-pose");
    tposeTransform = tpose.transform;

    tposeRotationSource = tposeTransform.eulerAngles;
    tposeRotationOffset = new Vector3(0, 0, 5f);

    RFTransform = GameObject.Find("RF").transform;
    LFTransform = GameObject.Find("LF").transform;
    LHTransform = GameObject.Find("LH").transform;
    RHTransform = GameObject.Find("RH").transform;

    // Runs after the stick and puck are found and before the stick moves, because it measures puck
    // offsets from the rest pose.
    EnableDeltaValue();
    LHTransform.localPosition = LHPositionLeft;
    RHTransform.localPosition = RHPositionLeft;
    col = puck.GetComponent<ColDetection>();
  }

  private void Update() {
    // leftByPuck flips only when a swing ends, so during anim2RightStick it is still true and the
    // hands head to the Right poses. Lerp with deltaTime*8 closes about 13% of the gap per frame
    // at 60 fps.
    if (anime && !leftByPuck) {
      LHTransform.localPosition = Vector3.Lerp(LHTransform.localPosition, LHPositionLeft, Time.deltaTime * 8f);
      RHTransform.localPosition = Vector3.Lerp(RHTransform.localPosition, RHPositionLeft, Time.deltaTime * 8f);
    } else if (anime && leftByPuck) {
      LHTransform.localPosition = Vector3.Lerp(LHTransform.localPosition, LHPositionRight, Time.deltaTime * 8f);
      RHTransform.localPosition = Vector3.Lerp(RHTransform.localPosition, RHPositionRight, Time.deltaTime * 8f);
    }

    // A press starts only while the puck is not stopping, and the first position becomes the drag
    // anchor.
    if (!isPress & Input.GetMouseButtonDown(0) && !col.stoping) {
      isPress = true;
      firstPressPos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
    }

    if (isPress && !col.stoping && !blockInput) {
      secondPressPos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
      // Movement since the last frame as a fraction of screen size, times 15. For example, a 64 px
      // move right on a 1280 px screen gives 0.05 × 15 = 0.75.
      currentSwipe = new Vector2 ((secondPressPos.x - firstPressPos.x) / Screen.width, (secondPressPos.y - firstPressPos.y) / Screen.height);
      currentSwipe = currentSwipe * 15f;

      oldPosition = mainBodyTransform.localPosition;
      // Screen right maps to +z and screen up to -x of the stick's local position.
      newPosition = new Vector3(mainBodyTransform.localPosition.x - currentSwipe.y, mainBodyTransform.localPosition.y, mainBodyTransform.localPosition.z + currentSwipe.x);
      // Caps the step at 0.03 units per frame, so the 0.75 example above yields a step of length
      // 0.03.
      deltaPosition = Vector3.ClampMagnitude(newPosition - oldPosition, 0.03f);

      // Resets the anchor so the next frame measures only new movement. While blockInput is set
      // this branch is skipped and the anchor stays, so the first frame afterwards sees the whole
      // drag made meanwhile, still capped at 0.03.
      firstPressPos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);

    }

    if (Input.GetMouseButtonUp(0)) {
      isPress = false;
    }
  }

  /// <summary>
  /// Swings the stick from rest into the right-side pose over three phases of count frames each. It
  /// returns at once if the game is paused, the puck is stopping, or the stick is already swung.
  /// </summary>
  private IEnumerator anim2RightStick() {
    if (uicontrol.pause) {
      yield break;
    }
    if (col.stoping) {
      yield break;
    }
    if (!leftByPuck) {
      yield break;
    }
    anime = true;

    var i = 0;

    Vector3 localOffset = STATIC_STICK_UP;
    for (i = 0; i < count; i++) {
      mainBodyTransform.position = mainBodyTransform.position + localOffset/count;
      // WaitForEndOfFrame resumes after the frame is rendered, so each step lands on its own
      // frame.
      yield return new WaitForEndOfFrame();
    }
    localOffset = STATIC_STICK_ROTATE_RIGHT;
    for (i = 0; i < count; i++) {
      // Each step adds one count-th of the total rotation; with count 4 that is -32.748 / 4 ≈
      // -8.19 degrees around z.
      mainBodyTransform.eulerAngles = mainBodyTransform.eulerAngles + localOffset/count;
      yield return new WaitForEndOfFrame();
    }
    localOffset = STATIC_STICK_ROTATE_DOWN;
    var localOffset_2 = STATIC_STICK_DOWN;
    for (i = 0; i < count; i++) {
      mainBodyTransform.eulerAngles = mainBodyTransform.eulerAngles + localOffset/count;
      mainBodyTransform.position = mainBodyTransform.position + localOffset_2/count;
      yield return new WaitForEndOfFrame();
    }
    leftByPuck = false;
    anime = false;
  }
  /// <summary>
  /// Undoes anim2RightStick by subtracting the same offsets in reverse phase order, ending with
  /// leftByPuck true.
  /// </summary>
  private IEnumerator anim2LeftStick() {
    if (col.stoping) {
      yield break;
    }
    if (uicontrol.pause) {
      yield break;
    }
    if (leftByPuck) {
      yield break;
    }
    anime = true;

    var i = 0;
    Vector3 localOffset = STATIC_STICK_ROTATE_DOWN;
    var localOffset_2 = STATIC_STICK_DOWN;

    for (i = 0; i < count; i++) {
      mainBodyTransform.position = mainBodyTransform.position - localOffset_2/count;
      mainBodyTransform.eulerAngles = mainBodyTransform.eulerAngles - localOffset/count;
      yield return new WaitForEndOfFrame();
    }
    localOffset = STATIC_STICK_ROTATE_RIGHT;
    for (i = 0; i < count; i++) {
      mainBodyTransform.eulerAngles = mainBodyTransform.eulerAngles - localOffset/count;
      yield return new WaitForEndOfFrame();
    }
    localOffset = STATIC_STICK_UP;
    for (i = 0; i < count; i++) {
      mainBodyTransform.position = mainBodyTransform.position - localOffset/count;
      yield return new WaitForEndOfFrame();
    }
    leftByPuck = true;
    anime = false;
  }

  public void danceRight() {
      // Speed 0 stops the clip from playing on its own, so its time changes only by the 0.04 s
      // steps below. Once time reaches timeAnimation the clip is clamped, and each call moves the
      // stick -0.1 along its local x and turns the camera -0.1 degrees.
      if(staff.GetComponent<Animation>()["Dribling_Dr"].time >= timeAnimation) {
          staff.GetComponent<Animation>()["Dribling_Dr"].time = timeAnimation;
          staff.GetComponent<Animation>()["Dribling_Dr"].enabled = false;

          mainBodyTransform.Translate(-0.1f, 0f, 0f);
          cameraTransform.Rotate(0, -0.1f, 0);
      } else {
          staff.GetComponent<Animation>()["Dribling_Dr"].enabled = true;
          staff.GetComponent<Animation>()["Dribling_Dr"].weight = 1f;
          staff.GetComponent<Animation>()["Dribling_Dr"].time = staff.GetComponent<Animation>()["Dribling_Dr"].time + 0.04f;
          staff.GetComponent<Animation>()["Dribling_Dr"].speed = 0f;
      }
  }

  public void danceLeft() {
      // Mirror of danceRight: rewinds 0.04 s per call until time drops below zero, then moves +0.1
      // along local x and turns the camera +0.1 degrees.
      if(staff.GetComponent<Animation>()["Dribling_Dr"].time < 0f) {
          staff.GetComponent<Animation>()["Dribling_Dr"].time = 0f;
          staff.GetComponent<Animation>()["Dribling_Dr"].enabled = false;

          mainBodyTransform.Translate(0.1f, 0f, 0f);
          cameraTransform.Rotate(0, 0.1f, 0);
      } else {
          staff.GetComponent<Animation>()["Dribling_Dr"].enabled = true;
          staff.GetComponent<Animation>()["Dribling_Dr"].weight = 1f;
          staff.GetComponent<Animation>()["Dribling_Dr"].time = staff.GetComponent<Animation>()["Dribling_Dr"].time - 0.04f;
          staff.GetComponent<Animation>()["Dribling_Dr"].speed = 0f;
      }
  }

  /// <summary>
  /// Measures where the puck sits relative to the stick in both poses. It records puckDeltaLeft at
  /// rest, jumps the stick into the full right pose in one go using the same totals anim2RightStick
  /// spreads over frames, and records puckDeltaRight. It then undoes the offsets in reverse order,
  /// leaving the stick where it started.
  /// </summary>
  public void EnableDeltaValue() {
    puckDeltaLeft = mainBodyTransform.localPosition - puckTransform.localPosition;

    tposeDelta = mainBodyTransform.localPosition - tposeTransform.position;

    Vector3 localOffset = STATIC_STICK_UP;
    mainBodyTransform.position = mainBodyTransform.position + localOffset;

    localOffset = STATIC_STICK_ROTATE_RIGHT;
    mainBodyTransform.eulerAngles = mainBodyTransform.eulerAngles + localOffset;

    localOffset = STATIC_STICK_ROTATE_DOWN;
    var localOffset_2 = STATIC_STICK_DOWN;
    mainBodyTransform.eulerAngles = mainBodyTransform.eulerAngles + localOffset;
    mainBodyTransform.position = mainBodyTransform.position + localOffset_2;

    puckDeltaRight = mainBodyTransform.localPosition - puckTransform.localPosition;

    localOffset = STATIC_STICK_ROTATE_DOWN;
    localOffset_2 = STATIC_STICK_DOWN;
    mainBodyTransform.position = mainBodyTransform.position - localOffset_2;
    mainBodyTransform.eulerAngles = mainBodyTransform.eulerAngles - localOffset;

    localOffset = STATIC_STICK_ROTATE_RIGHT;
    mainBodyTransform.eulerAngles = mainBodyTransform.eulerAngles - localOffset;

    localOffset = STATIC_STICK_UP;
    mainBodyTransform.position = mainBodyTransform.position - localOffset;

    tposeStartY = 0;
  }

  /// <summary>
  /// Bobs the t-pose between heights 0.8 and 0.885 forever, one step per frame. Each step moves
  /// only part of the way to the target, so it is never exactly reached; direction flips once the
  /// height is within 0.01 of it.
  /// </summary>
  private IEnumerator idleAnim() {
    var up = 0.885f;
    var down = 0.8f;
    var isUp = true;
    while(true) {
      if(isUp) {
        tposeTransform.position = Vector3.SlerpUnclamped(tposeTransform.position, new Vector3(tposeTransform.position.x, up, tposeTransform.position.z), Time.deltaTime * 0.9f);
        if(tposeTransform.position.y >= up - 0.01f) {
          isUp = false;
        }
      } else {
        tposeTransform.position = Vector3.SlerpUnclamped(tposeTransform.position, new Vector3(tposeTransform.position.x, down, tposeTransform.position.z), Time.deltaTime * 0.9f);
        if(tposeTransform.position.y <= down + 0.01f) {
          isUp = true;
        }
      }
      yield return new WaitForEndOfFrame();
    }
  }

  /// <summary>
  /// Brakes the stick's rigidbody while blocking drag input. Each frame removes deltaTime × 20 of
  /// the remaining velocity: at 60 fps that is a third, so a speed of 3 falls to 0.01 or below
  /// after about 15 frames. At a deltaTime of 0.05 or more, Lerp clamps to 1 and velocity drops to
  /// zero in one step.
  /// </summary>
  private IEnumerator velocitySlowZero() {
    blockInput = true;
    while(mainBodyRigidBody.velocity.magnitude > 0.01f) {
        mainBodyRigidBody.velocity = Vector3.Lerp(mainBodyRigidBody.velocity, Vector3.zero, Time.deltaTime * 20f);
        yield return new WaitForEndOfFrame();
    }
    // The loop exits at 0.01 or below rather than at zero, so velocity is zeroed here before input
    // is released.
    mainBodyRigidBody.velocity = Vector3.zero;
    blockInput = false;
  }
}
