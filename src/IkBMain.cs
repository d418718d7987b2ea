/*
 * Runs a hockey player's IK and camera through a shoot-out sequence. Start finds scene objects by
 * name, probes the ground under the player with a raycast, and begins in third person with the
 * head visible. FixedUpdate computes foot rotations that OnAnimatorIK applies together with the
 * hand targets. Update moves the camera: in third person it orbits the head from
 * staticValues.delta, and in first person it follows the puck and then, once shootPressed is set,
 * steps through staticValues.cameraState 0 to 3. changeCamera enters first-person shoot mode and
 * starts a three-second countdown that fails the shot unless shootPressedOut arrives. State is
 * shared through StaticValues, the stick's DrBMain and the puck's ColDetection.stoping, which
 * freezes camera motion while set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IkBMain : MonoBehaviour
{
    ColDetection col;
    private bool cameraFocus = true;

    public bool isFirstCamera = true;


    public float ikWeight = 1;
    int cameraPosition;
    

    Animator anim;
    GameObject head;
    GameObject camera;
    GameObject hockeystick;

    public Vector3 camera_offset_3rd;
    Vector3 my_offset;
    Vector3 camera_offset_1st;
    Vector3 camera_offset_rotation;
    Vector3 camera_offset;
    Vector3 camera_offset_targetDetection;

    Vector3 stickOffset3d;
    Vector3 stickOffset1st;

    Vector3 offsetTarget = new Vector3(-5,0,0);

    Vector3 offset_2018 = new Vector3(0,0,2);
    Vector3 goalLookOffset = new Vector3(0,-1,0);

    Vector3 footTargetOffset = new Vector3(0,0.9f,0);
    Vector3 rightFootTargetOffset = new Vector3(0,0,0.5f);

    /// <summary>
    /// Camera target relative to the goal in cameraState 1.
    /// </summary>
    Vector3 cameraOneStateOffset = new Vector3(2,1,0);
    /// <summary>
    /// Camera target relative to the head in cameraState 2.
    /// </summary>
    Vector3 cameraTwoStateOffset = new Vector3(-3,0.5f,3);
    /// <summary>
    /// Added to the goal position as the look point in cameraState 1, so the camera aims half a
    /// unit above the goal.
    /// </summary>
    Vector3 caseRotationZero = new Vector3(0,0.5f,0);


    Transform my_transform;
    Transform camera_transform;
    Transform head_transform;
    Transform hockeystickTransform;

    Quaternion rotate;

    public Transform LH, RH, LF, RF;
    public float x, y, z, w;

    Quaternion forRay;
    Quaternion forLH;

    
    Rigidbody stickRigidBody;

    DrBMain dr;

    Quaternion targetRotation;
    Quaternion finalRotation;
    Quaternion leftFQ;
    Quaternion rightFQ;

    Transform puckTransform;
    Transform goal;

    StaticValues staticValues;
    Transform flTR;
    Transform frTR;
    Vector3 pos;

    Vector3 camera_offset_1st_1;
    Vector3 camera_offset_1st_2;

    /// <summary>
    /// Set when first-person shoot mode starts; after that, changeCamera returns at once.
    /// </summary>
    bool over;
    Transform pto;

    float savedValue;

    Vector3 camera_offset_puck;

    /// <summary>
    /// saveStateZ latches stateZ on the first shootPressed frame, so later puck movement across the
    /// goal's z does not flip the camera side.
    /// </summary>
    bool saveStateZ;
    Vector3 stateZ;

    /// <summary>
    /// Guards dr.showEmotionPlayer so it fires only on the first cameraState 2 frame.
    /// </summary>
    bool final;
    Transform timeOutT;
    /// <summary>
    /// Holds the running slide of the ShootOut text, so the show and hide slides can stop each
    /// other.
    /// </summary>
    Coroutine timeOutC;
    Vector3 timeOutStart;
    Vector3 timeOutEnd;
    /// <summary>
    /// Holds the most recent cameraZoom coroutine; each new zoom stops the previous one through
    /// this field.
    /// </summary>
    Coroutine cameraC;

    bool plusedOffsetShoot;

    void Start()
    {
        
        pto = GameObject.Find("pto").transform;

        
        
        cameraPosition = 0;

        x = y = z = w = 0;

        camera_offset_rotation = new Vector3(-2,0,0);
        
        hockeystick = GameObject.Find("hockeystick");
        goal = GameObject.Find("Goal2").transform;
        
        puckTransform = GameObject.Find("puck").transform;
        hockeystickTransform = hockeystick.transform;
        dr = hockeystick.GetComponent<DrBMain>();
        stickRigidBody = hockeystick.GetComponent<Rigidbody>();


        camera = GameObject.Find("Camera");
        camera_transform = camera.transform;

        my_offset = new Vector3(0,0.7f, - 0.3f);
        stickOffset3d = new Vector3(0,1f, 0);
        stickOffset1st = new Vector3(-0.2f, 0.5f, 0);

        camera_offset_1st_1 = new Vector3(2,1,0.5f);
        camera_offset_1st_2 = new Vector3(2,1,-0.5f);

        camera_offset_puck = new Vector3(2,1,0);

        camera_offset_3rd = new Vector3(4, 1, 0);

        my_transform = this.gameObject.transform;
        // Same placement as the airborne IK: the right-foot target's local position plus
        // (0,0.7,-0.3), then a 30 degree tilt about x.
        my_transform.localPosition = RF.localPosition + my_offset;
        my_transform.Rotate(30,0,0);

        head = GameObject.Find("Bip001 Head_0");
        
        staticValues = GameObject.Find("StaticObject").GetComponent<StaticValues>();

        head_transform = head.transform;
        // Seeds the orbit position from the head, so the first third-person Lerp starts near the
        // player rather than at the origin.
        pos = head_transform.position;

        anim = GetComponent<Animator>();

        
        flTR = GameObject.Find("Bip001 L Calf").transform;
        frTR = GameObject.Find("Bip001 R Calf").transform;

        timeOutT = GameObject.Find("ShootOut").transform;


        Ray ray = new Ray (my_transform.position, Vector3.down * 3f);
        RaycastHit hit;

        // Casts straight down for up to 10 units. If nothing is hit, forRay and forLH keep their
        // default quaternion values.
        if (Physics.Raycast (ray, out hit, 10f))
        {
            // Builds a look direction from the ground normal; flat ground with normal (0,1,0)
            // gives (-1,0,0).
            Vector3 raycast = new Vector3 ( - hit.normal.y ,hit.normal.z, 0);
            forRay = Quaternion.LookRotation (raycast);
            forLH = Quaternion.LookRotation (my_transform.position + new Vector3(0,10,0));
        }

        // Hands the player's starting height to the stick script as tposeStartY.
        hockeystick.GetComponent<DrBMain>().tposeStartY = my_transform.position.y;

        camera_offset = camera_offset_3rd;

        col = GameObject.Find("puck").GetComponent<ColDetection>();
        
        // camera_offset_1st holds its default (0,0,0) here while camera_offset_3rd is (4,1,0), so
        // the else branch runs and play starts in third person with the head scaled to 1.
        if (camera_offset == camera_offset_1st)
        {
            // head setting
            head.transform.localScale = new Vector3(0, 0, 0);
            isFirstCamera = true;
        }
        else
        {
            
            head.transform.localScale = new Vector3(1, 1, 1);
            isFirstCamera = false;
        }

        camera_offset_targetDetection = new Vector3(camera_transform.localPosition.x - 3, camera_transform.localPosition.y -3, camera_transform.localPosition.z);

        // The countdown text stays hidden until showTimeOutText enables it.
        GameObject.Find("ShootOut").GetComponent<Text>().enabled = false;
    }

    /// <summary>
    /// Feet use leftFQ and rightFQ as computed by the latest FixedUpdate, so foot rotation changes
    /// at the physics rate rather than per frame.
    /// </summary>
    void OnAnimatorIK () 
    {
        anim.SetIKPositionWeight (AvatarIKGoal.LeftHand, ikWeight);
        anim.SetIKPositionWeight (AvatarIKGoal.RightHand, ikWeight);
        anim.SetIKPositionWeight (AvatarIKGoal.LeftFoot, ikWeight);
        anim.SetIKPositionWeight (AvatarIKGoal.RightFoot, ikWeight);

        anim.SetIKRotationWeight (AvatarIKGoal.LeftHand, ikWeight);
        anim.SetIKRotationWeight (AvatarIKGoal.RightHand, ikWeight);
        anim.SetIKRotationWeight (AvatarIKGoal.LeftFoot, ikWeight);
        anim.SetIKRotationWeight (AvatarIKGoal.RightFoot, ikWeight);


        anim.SetIKPosition (AvatarIKGoal.RightHand, RH.position);
        anim.SetIKPosition (AvatarIKGoal.LeftHand, LH.position);

        
        anim.SetIKRotation (AvatarIKGoal.LeftHand, LH.rotation);
        anim.SetIKRotation (AvatarIKGoal.RightHand, RH.rotation);
        
        
        anim.SetIKRotation (AvatarIKGoal.LeftFoot, leftFQ);
        anim.SetIKRotation (AvatarIKGoal.RightFoot, rightFQ);
        
        anim.SetIKPosition (AvatarIKGoal.RightFoot, RF.position);
        anim.SetIKPosition (AvatarIKGoal.LeftFoot, LF.position);
    }

    IEnumerator startPosition()
    {
        yield return new WaitForSeconds(0);
    }

    void Update()
    {
        // The first-person branch runs only while the puck's stoping flag is clear; when it is
        // set, neither branch moves the camera.
        if (isFirstCamera && !col.stoping)
        {
            

            if (!staticValues.shootPressed)
            {

                if (staticValues.shoot)
                {

                    // The puck-to-goal direction is flattened and scaled. With the puck at
                    // (0,0,10) and the goal at the origin, the offset is (0,0.5,2), which places
                    // the camera 2 units behind the puck on the far side from the goal and 0.5
                    // above it.
                    Vector3 position = puckTransform.position - goal.position;
                    position = position.normalized;
                    position = new Vector3 (position.normalized.x * 2,0.5f, position.normalized.z * 2);
                
                    // Lerping by deltaTime*8 closes about 13% of the remaining gap per frame at 60
                    // fps, so the camera trails the puck smoothly instead of snapping.
                    camera_transform.localPosition = Vector3.Lerp(camera_transform.localPosition, puckTransform.position + (position) , Time.deltaTime * 8);

                }
                else
                {
                    // Picks the side offset by comparing z values: a puck past the goal in +z uses
                    // +0.5 z, and any other puck uses -0.5 z.
                    if(goal.position.z < puckTransform.position.z)
                    {
                        camera_transform.localPosition = Vector3.Lerp(camera_transform.localPosition, puckTransform.position + camera_offset_1st_1, Time.deltaTime * 8);
                    }
                    else
                    {
                        camera_transform.localPosition = Vector3.Lerp(camera_transform.localPosition, puckTransform.position + camera_offset_1st_2, Time.deltaTime * 8);
                    }
                }

                targetRotation = Quaternion.LookRotation(goal.position - camera_transform.localPosition);
                finalRotation = Quaternion.Lerp(camera_transform.localRotation, targetRotation , Time.deltaTime * 2 );

                // Adds a small yaw and roll from the body's velocity. At velocity (0,0,2),
                // sqrMagnitude is 4, so yaw gains 0.4 degrees and roll loses 0.24. The yaw term
                // reaches its 1 degree cap once sqrMagnitude reaches 10.
                camera_transform.eulerAngles = new Vector3(
                    finalRotation.eulerAngles.x ,
                    finalRotation.eulerAngles.y + Mathf.Clamp(dr.mainBodyRigidBody.velocity.sqrMagnitude * 0.1f, -1f, 1f) * dr.mainBodyRigidBody.velocity.normalized.z ,
                    finalRotation.eulerAngles.z - Mathf.Clamp(dr.mainBodyRigidBody.velocity.sqrMagnitude * 0.06f, -1f, 1f) * dr.mainBodyRigidBody.velocity.normalized.z
                );
                
                
            }
            else
            {
                if(!saveStateZ)
                {
                    saveStateZ = true;
                    if(goal.position.z < puckTransform.position.z)
                    {
                        stateZ = camera_offset_1st_1;
                    }
                    else
                    {
                        stateZ = camera_offset_1st_2;
                    }
                }
                // staticValues.cameraState is set outside this branch; showTimeOut sets it to 1
                // when the countdown expires.
                switch(staticValues.cameraState)
                {
                    case 0:
                        targetRotation = Quaternion.LookRotation(goal.position - camera_transform.localPosition);
                        finalRotation = Quaternion.Lerp(camera_transform.localRotation, targetRotation , Time.deltaTime * 2 );

                        camera_transform.eulerAngles = new Vector3(
                            finalRotation.eulerAngles.x ,
                            finalRotation.eulerAngles.y + Mathf.Clamp(dr.mainBodyRigidBody.velocity.sqrMagnitude * 0.1f, -1f, 1f) * dr.mainBodyRigidBody.velocity.normalized.z ,
                            finalRotation.eulerAngles.z - Mathf.Clamp(dr.mainBodyRigidBody.velocity.sqrMagnitude * 0.06f, -1f, 1f) * dr.mainBodyRigidBody.velocity.normalized.z
                        );
                        camera_transform.localPosition = Vector3.Lerp(camera_transform.localPosition, puckTransform.position + stateZ, Time.deltaTime * 2);
                        break;
                    case 1:
                        // Starts a zoom every frame in this state. Because a coroutine body runs
                        // to its first yield before StartCoroutine returns, cameraC still points
                        // at the previous zoom, which the new one stops.
                        cameraC = StartCoroutine(cameraZoom(60, Time.fixedDeltaTime));

                        targetRotation = Quaternion.LookRotation(goal.position + caseRotationZero - camera_transform.localPosition);
                        finalRotation = Quaternion.Lerp(camera_transform.localRotation, targetRotation , Time.deltaTime * 2 );

                        camera_transform.eulerAngles = new Vector3(
                            finalRotation.eulerAngles.x ,
                            finalRotation.eulerAngles.y + Mathf.Clamp(dr.mainBodyRigidBody.velocity.sqrMagnitude * 0.1f, -1f, 1f) * dr.mainBodyRigidBody.velocity.normalized.z ,
                            finalRotation.eulerAngles.z - Mathf.Clamp(dr.mainBodyRigidBody.velocity.sqrMagnitude * 0.06f, -1f, 1f) * dr.mainBodyRigidBody.velocity.normalized.z
                        );




                        
                        // Drifts toward goal + (2,1,0) at deltaTime per frame, slower than the
                        // puck-following rate.
                        camera_transform.localPosition = Vector3.Lerp(camera_transform.localPosition, goal.position + cameraOneStateOffset , Time.deltaTime);
                        break;
                    case 2:
                        if(!final)
                        {
                            final = true;
                            dr.showEmotionPlayer();
                        }

                        // Turns the camera from the goal to the player's head and eases it toward
                        // head + (-3,0.5,3) at half the deltaTime rate.
                        targetRotation = Quaternion.LookRotation(head_transform.position - camera_transform.localPosition);
                        finalRotation = Quaternion.Lerp(camera_transform.localRotation, targetRotation , Time.deltaTime * 2 );

                        camera_transform.eulerAngles = new Vector3(
                            finalRotation.eulerAngles.x ,
                            finalRotation.eulerAngles.y + Mathf.Clamp(dr.mainBodyRigidBody.velocity.sqrMagnitude * 0.1f, -1f, 1f) * dr.mainBodyRigidBody.velocity.normalized.z ,
                            finalRotation.eulerAngles.z - Mathf.Clamp(dr.mainBodyRigidBody.velocity.sqrMagnitude * 0.06f, -1f, 1f) * dr.mainBodyRigidBody.velocity.normalized.z
                        );
                        
                        camera_transform.localPosition = Vector3.Lerp(camera_transform.localPosition, head_transform.position + cameraTwoStateOffset , Time.deltaTime / 2);
                        break;
                    case 3:
                        // Narrows the view toward 20 degrees at a quarter of case 1's step, then
                        // circles the head about the down axis at 10 degrees per second.
                        cameraC = StartCoroutine(cameraZoom(20, Time.fixedDeltaTime / 4));
                        
                        targetRotation = Quaternion.LookRotation(head_transform.position - camera_transform.localPosition);
                        finalRotation = Quaternion.Lerp(camera_transform.localRotation, targetRotation , Time.deltaTime * 2 );

                        camera_transform.eulerAngles = new Vector3(
                            finalRotation.eulerAngles.x ,
                            finalRotation.eulerAngles.y + Mathf.Clamp(dr.mainBodyRigidBody.velocity.sqrMagnitude * 0.1f, -1f, 1f) * dr.mainBodyRigidBody.velocity.normalized.z ,
                            finalRotation.eulerAngles.z - Mathf.Clamp(dr.mainBodyRigidBody.velocity.sqrMagnitude * 0.06f, -1f, 1f) * dr.mainBodyRigidBody.velocity.normalized.z
                        );

                        camera_transform.RotateAround(head_transform.position, Vector3.down, Time.deltaTime * 10);
                        break;
                }
                
            }
        }
        else
        {
            if (!col.stoping)
            {
                
                // Orbit angle is delta.x*200 degrees on an ellipse of radius 2.6 in x and 2 in z.
                // At delta.x = 0 the target is head + (2.6,0.5,0); at 0.45 (90 degrees) it is head
                // + (0,-1,2).
                pos.x = Mathf.Lerp(pos.x, head_transform.position.x + 2.6f * Mathf.Cos(staticValues.delta.x * 200f * Mathf.Deg2Rad), Time.deltaTime * 3);
                pos.z = Mathf.Lerp(pos.z, head_transform.position.z + 2f * Mathf.Sin(staticValues.delta.x * 200f * Mathf.Deg2Rad), Time.deltaTime * 3);

                pos.y = Mathf.Lerp(pos.y, head_transform.position.y - 1f + 1.5f * Mathf.Cos(staticValues.delta.x * 200f * Mathf.Deg2Rad), Time.deltaTime * 3);

                // This branch writes world position and rotation, while the first-person branch
                // writes local position.
                camera_transform.position = pos;

                targetRotation = Quaternion.LookRotation(goal.position + goalLookOffset  - camera_transform.position);
                camera_transform.rotation = Quaternion.Lerp(camera_transform.rotation, targetRotation , Time.deltaTime);

                // Keeps the last non-zero horizontal input, so a released stick does not overwrite
                // it with 0.
                if(staticValues.delta.x != 0)
                {
                    savedValue = staticValues.delta.x;
                }
            }
        }
        
    }

    /// <summary>
    /// Each step moves the field of view a fixed fraction, speed, of the remaining gap toward
    /// depth; for example, 40 toward 60 at 0.02 becomes 40.4. The loop ends once within 0.5
    /// degrees, since the approach never lands exactly.
    /// </summary>
    IEnumerator cameraZoom(int depth, float speed)
    {
        if(cameraC != null)
        {
            StopCoroutine(cameraC);
        }

        Camera cam = camera.GetComponent<Camera>();
        while(Mathf.Abs(cam.fieldOfView - depth) > 0.5f)
        {
            cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, depth, speed);
            yield return new WaitForEndOfFrame();
        }
    }

    void FixedUpdate()
    {
        
        // Foot aim targets are offset points near pto; left and right differ by
        // rightFootTargetOffset so the feet do not point at the same spot.
        Quaternion footRotation = Quaternion.LookRotation(pto.localPosition + footTargetOffset - LF.position);
        // Each foot keeps its look rotation except for one component, taken from its calf's
        // rotation x and clamped to 0..1. The left takes the negated value into x, and the right
        // takes it unchanged into z, so only one sign of calf rotation has any effect.
        leftFQ = new Quaternion(Mathf.Clamp(-flTR.rotation.x, 0, 1), footRotation.y ,footRotation.z ,footRotation.w);
        footRotation = Quaternion.LookRotation(pto.localPosition + footTargetOffset + rightFootTargetOffset - RF.position);
        rightFQ = new Quaternion(footRotation.x ,footRotation.y ,Mathf.Clamp(frTR.rotation.x, 0, 1),footRotation.w);
    }

    

    IEnumerator deptCameraZoom()
    
    {
        Camera cam = camera.GetComponent<Camera>();
        // Lerping toward 40 only approaches it, so the loop stops at 41 to end.
        while(cam.fieldOfView > 41)
        {
            cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, 40, Time.deltaTime / 2);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Waits one second, then counts down three seconds in physics steps, showing one decimal such
    /// as "3.0". If shootPressedOut turns true, the coroutine ends silently and leaves the text in
    /// place. Otherwise it shows 0.0, slides the text away, detaches the puck, reports a bad shot
    /// and switches to cameraState 1.
    /// </summary>
    public IEnumerator showTimeOut()
    {
        yield return new WaitForSeconds(1f);

        float totalTime = 3f; // count down time for player

       
        Text timeOutText = GameObject.Find("ShootOut").GetComponent<Text>();
        timeOutText.text = totalTime.ToString("F1");

        // for player lose bool
        bool zeroed = false;
            
        // shootPressedOut is checked after the text refresh and before each decrement, so a press
        // during the final step still counts.
        while(totalTime > 0)
        {
            timeOutText.text = totalTime.ToString("F1");
            
            if(staticValues.shootPressedOut)
            {
                yield break;
            }
            // count down
            totalTime -= Time.fixedDeltaTime;

            // Decrementing by fixedDeltaTime and waiting for the fixed update keeps the countdown
            // on physics time.
            yield return new WaitForFixedUpdate(); // end count down
        }

        timeOutText.text = 0.ToString("F1");

        hideTimeOutText();
        
        
        dr.stopAttachToStick = true;
        dr.shootBad();

        staticValues.cameraState = 1;
        
    }

    public void changeCamera()
    {
        if(over)
        {
            return;
        }
        // Reached only if isFirstCamera is true, which Start leaves false. It shows the head and
        // puts the camera at head + (4,1,0).
        if (isFirstCamera && !col.stoping)
        {
            // head setting
            head.transform.localScale = new Vector3(1, 1, 1);
            camera_offset = camera_offset_3rd;
            isFirstCamera = false;
            camera_transform.localPosition = head.transform.position + camera_offset;
            
        }
        else
        {
            if (!col.stoping)
            {
                isFirstCamera = true;
                // Setting over here makes shoot mode a one-way switch for later calls.
                over = true;
                // The view resets to 60 degrees, then deptCameraZoom narrows it to about 41.
                camera.GetComponent<Camera>().fieldOfView = 60;
                
                
                StartCoroutine(deptCameraZoom());

                staticValues.speed = 0.1f;
                // Hides every Image under JoystickRight, so the right stick's visuals disappear
                // during the shot.
                Image[] joystickImages = GameObject.Find("JoystickRight").GetComponentsInChildren<Image>();

                foreach(Image image in joystickImages)
                {
                    image.enabled = false;
                }

                staticValues.shoot = true;

                
                
                StartCoroutine(dr.danceTpose());
                
                GameObject.Find("UIControl_Object").GetComponent<UIControl>().hideCameraButton();
                showTimeOutText();
                StartCoroutine(showTimeOut());
            }
        }
    }

    public void showTimeOutText()
    {
        // Jumps the text up by a third of the screen height; integer division gives 360 pixels for
        // a height of 1080. The slide started below brings it back down.
        timeOutT.position = timeOutT.position + new Vector3 (0,Screen.height / 3, 0);


        GameObject.Find("ShootOut").GetComponent<Text>().enabled = true;
        
        // Stops any running slide first, so two slides do not pull the text in different
        // directions.
        if(timeOutC != null)
        {
            StopCoroutine(timeOutC);
        }
        timeOutC = StartCoroutine(showTimeOutText_IE());
    }


    public IEnumerator showTimeOutText_IE()
    {
        // The target is computed from the already raised position, so it lands back where the text
        // started.
        Vector3 showP = timeOutT.position - new Vector3 (0,Screen.height / 3, 0);
        while(Vector3.Distance(timeOutT.position, showP) > 0.1f)
        {
            timeOutT.position = Vector3.Lerp(timeOutT.position, showP, Time.deltaTime * 4);
            yield return new WaitForEndOfFrame();
        }
    }


    public void hideTimeOutText()
    {
        if(timeOutC != null)
        {
            StopCoroutine(timeOutC);
        }
        timeOutC = StartCoroutine(hideTimeOutText_IE());
    }


    public IEnumerator hideTimeOutText_IE()
    {
        // Slides up by a third of the screen height from wherever the text is now, at a quarter of
        // the show speed.
        Vector3 hideP = timeOutT.position + new Vector3 (0,Screen.height / 3, 0);
        while(Vector3.Distance(timeOutT.position, hideP) > 0.1f)
        {
            timeOutT.position = Vector3.Lerp(timeOutT.position, hideP, Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
    }
}
