/*
 * Turns a held downward mouse drag into manual scrubbing of the "Dribling_Dr" clip on the Staff
 * object, then into sideways moves of MainBody and small camera turns. Update tracks the press and
 * calls danceRight every frame the drag qualifies. danceRight and danceLeft step the clip forward
 * or back and, once it reaches an end, move the body instead. Start must run first, because both
 * dance methods use the objects and clip length it looks up.
 */
using UnityEngine;

public class DriblingFuctions : MonoBehaviour {

  private Vector2 firstPressPos;
  private Vector2 secondPressPos;
  private Vector2 currentSwipe;
  private bool isPress;
    // Transforms
  private GameObject staff;
  private Transform staffTransform;
  private GameObject mainBody;
  private Transform mainBodyTransform;
  private Transform cameraTransform;

  private float timeAnimation;  // full time of danceAnimation

  private void Start() {
    isPress = false;

    staff = GameObject.Find("Staff");
    staffTransform = staff.transform;

    mainBody = GameObject.Find("MainBody");
    mainBodyTransform = mainBody.transform;

    // The camera is optional, and both dance methods check for null before turning it.
    GameObject cameraObject = GameObject.Find("Camera");
    if (cameraObject != null) {
      cameraTransform = cameraObject.transform;
    }

    // Clip length in seconds, which danceRight treats as the end of the forward scrub.
    timeAnimation = staff.GetComponent<Animation>()["Dribling_Dr"].length;
  }

  private void Update() {
    if (!isPress & Input.GetMouseButtonDown(0)) {
      firstPressPos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
      isPress = true;
    }

    if (Input.GetMouseButtonUp(0)) {
      isPress = false;
    }

    if (isPress) {
      secondPressPos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
      currentSwipe = new Vector2 (secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
      currentSwipe.Normalize();
      // Qualifies when the pointer is more than a tenth of the screen height below the press point
      // and less than a tenth of the width to either side. Screen sizes are ints, so a 1080 px
      // screen gives a 108 px threshold.
      if(secondPressPos.y - firstPressPos.y < -Screen.height / 10 && Mathf.Abs(secondPressPos.x - firstPressPos.x) < Screen.width / 10) {
        danceRight();
      }
    }
  }

  public void Function_1() {
  }
  
  public void danceRight() {
      // Speed 0 stops normal playback, so time changes only by 0.04 s per call and a 1 s clip
      // needs about 25 calls. After that, each call moves MainBody -0.1 along its own x and turns
      // the camera.
      if(staff.GetComponent<Animation>()["Dribling_Dr"].time >= timeAnimation) {
          staff.GetComponent<Animation>()["Dribling_Dr"].time = timeAnimation;
          staff.GetComponent<Animation>()["Dribling_Dr"].enabled = false;

          mainBodyTransform.Translate(-0.1f, 0f, 0f);
          if (cameraTransform != null) {
            cameraTransform.Rotate(0, -0.1f, 0);
          }
      } else {
          staff.GetComponent<Animation>()["Dribling_Dr"].enabled = true;
          staff.GetComponent<Animation>()["Dribling_Dr"].weight = 1f;
          staff.GetComponent<Animation>()["Dribling_Dr"].time = staff.GetComponent<Animation>()["Dribling_Dr"].time + 0.04f;
          staff.GetComponent<Animation>()["Dribling_Dr"].speed = 0f;
      }
  }

  public void danceLeft() {
      // Mirror of danceRight, except that once the clip is rewound past zero each call moves the
      // body +0.05 instead.
      if(staff.GetComponent<Animation>()["Dribling_Dr"].time < 0f) {
          staff.GetComponent<Animation>()["Dribling_Dr"].time = 0f;
          staff.GetComponent<Animation>()["Dribling_Dr"].enabled = false;

          mainBodyTransform.Translate(0.05f, 0f, 0f);
          if (cameraTransform != null) {
            cameraTransform.Rotate(0, 0.1f, 0);
          }
      } else {
          staff.GetComponent<Animation>()["Dribling_Dr"].enabled = true;
          staff.GetComponent<Animation>()["Dribling_Dr"].weight = 1f;
          staff.GetComponent<Animation>()["Dribling_Dr"].time = staff.GetComponent<Animation>()["Dribling_Dr"].time - 0.04f;
          staff.GetComponent<Animation>()["Dribling_Dr"].speed = 0f;
      }
  }

  /// <summary>
  /// Unlike the mouse-down branch in Update, this leaves firstPressPos unchanged, so the drag is
  /// measured from the last recorded press point.
  /// </summary>
  private void OnPointerDown() {
    isPress = true;
  }
      
  private void OnPointerUp() {
    isPress = false;
  }

}
