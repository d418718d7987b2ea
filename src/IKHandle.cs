/*
 * Drives a humanoid's four-limb IK and the scene camera around a hockey stick and puck. Start
 * finds the stick, puck, camera and head by name, seats this body above the right foot target and
 * raycasts down to build a ground-aligned base rotation, forRay. FixedUpdate tilts forRay into
 * per-foot rotations from the stick's z velocity, and OnAnimatorIK passes those and the limb
 * targets to the Animator. Update steers the camera in first- or third-person mode and
 * changeCamera flips between them; both do nothing while the puck's ColDetection reports stoping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IKHandle : MonoBehaviour
{
    /// <summary>
    /// Taken from the puck in Start; its stoping flag freezes camera updates and camera switching.
    /// </summary>
    ColDetection col;

    bool cameraFocus = true;

    public bool isFirstCamera = true;

    /// <summary>
    /// Shared position and rotation weight for all four IK goals: 0 leaves the animation as it is
    /// and 1 pins the limbs fully to their targets.
    /// </summary>
    public float ikWeight = 1;

    int cameraPosition;

    Animator anim;
    GameObject head, camera, hockeystick;
    Vector3 my_offset, camera_offset_1st, camera_offset_3rd, camera_offset_rotation, camera_offset
            , camera_offset_targetDetection, stickOffset3d, stickOffset1st;
    Transform my_transform, camera_transform, head_transform, hockeystickTransform;
    Quaternion rotate;

    /// <summary>
    /// Hands follow both the position and rotation of LH and RH. Feet follow only the position of
    /// LF and RF and take their rotation from leftFQ and rightFQ.
    /// </summary>
    public Transform LH, RH, LF, RF;

    // Use this for initialization
    void Start()
    {
        cameraPosition = 0;
        x = y = z = w = 0;
        camera_offset_rotation = new Vector3(-2, 0, 0);
        hockeystick = GameObject.Find("hockeystick");
        puckTransform = GameObject.Find("puck").transform;
        hockeystickTransform = hockeystick.transform;
        dr = hockeystick.GetComponent<Dribling_main>();
        stickRigidBody = hockeystick.GetComponent<Rigidbody>();

        //camera and offset settings.
        camera = GameObject.Find("Camera");
        camera_transform = camera.transform;
        my_offset = new Vector3(0, 0.7f, -0.3f);
        stickOffset3d = new Vector3(0, 1, 0);
        stickOffset1st = new Vector3(0, 0.5f, 0);
        camera_offset_1st = new Vector3(0, 0.5f, 0);
        camera_offset_3rd = new Vector3(0.5f, 1.5f, 0);
        my_transform = this.gameObject.transform;
        head = GameObject.Find("Bip001 Head_0");
        head_transform = head.transform;
        anim = GetComponent<Animator>();

        // Places the body 0.7 up and 0.3 back from the right foot target in local space before the
        // ray is cast, so the ray starts from this new spot.
        my_transform.localPosition = RF.localPosition + my_offset;
        my_transform.Rotate(30, 0, 0); //augment rotation of foot about 30 degree standard in both
        Ray ray_ = new Ray(my_transform.position, Vector3.down * 3);
        RaycastHit hit;
        // The ray length is the 10 passed here, not the length of the direction vector. On a miss
        // forRay keeps its default value, and the foot rotations are still built from it.
        if (Physics.Raycast(ray_, out hit, 10.0f))
        {
            // Swizzles the ground normal into a look direction; for flat ground, normal (0,1,0)
            // gives (-1,0,0).
            Vector3 targetOnStandardPlate = new Vector3(-(hit.normal.y), hit.normal.z, 0);
            forRay = Quaternion.LookRotation(targetOnStandardPlate);

            //preRotation to make up to avoid inappropriate LH Rotation when the target is bellow the left hand.
            forLH = Quaternion.LookRotation(my_transform.position + new Vector3(0, 10f, 0));
        }
        // Hands the body's world height after placement to Dribling_main as its starting height.
        hockeystick.GetComponent<Dribling_main>().tposeStartY = my_transform.position.y;
        camera_offset = camera_offset_3rd;
        col = GameObject.Find("puck").GetComponent<ColDetection>();

        //wether to produce avatar's head body and first row camera.
        if (camera_offset == camera_offset_1st)
        {
            head.transform.localScale = new Vector3(0f, 0f, 0f);
            isFirstCamera = true;
        }
        else
        {
            head.transform.localScale = new Vector3(1f, 1f, 1f);
            isFirstCamera = false;
        }
        camera_offset_targetDetection = new Vector3(camera_transform.localPosition.x - 3, camera_transform.localPosition.y - 3, camera_transform.localPosition.z);

    }

    /// <summary>
    /// Runs in the Animator's IK pass. Foot rotations come from leftFQ and rightFQ, so until
    /// FixedUpdate has run they hold default values.
    /// </summary>
    void OnAnimatorIK()
    {
        anim.SetIKPositionWeight(AvatarIKGoal.LeftFoot, ikWeight);
        anim.SetIKPositionWeight(AvatarIKGoal.RightFoot, ikWeight);
        anim.SetIKPositionWeight(AvatarIKGoal.LeftHand, ikWeight);
        anim.SetIKPositionWeight(AvatarIKGoal.RightHand, ikWeight);

        anim.SetIKRotationWeight(AvatarIKGoal.LeftFoot, ikWeight);
        anim.SetIKRotationWeight(AvatarIKGoal.RightFoot, ikWeight);
        anim.SetIKRotationWeight(AvatarIKGoal.LeftHand, ikWeight);
        anim.SetIKRotationWeight(AvatarIKGoal.RightHand, ikWeight);


        anim.SetIKPosition(AvatarIKGoal.RightHand, RH.position);
        anim.SetIKPosition(AvatarIKGoal.LeftHand, LH.position);

        anim.SetIKRotation(AvatarIKGoal.LeftHand, LH.rotation);
        anim.SetIKRotation(AvatarIKGoal.RightHand, RH.rotation);

        anim.SetIKRotation(AvatarIKGoal.LeftFoot, leftFQ);
        anim.SetIKRotation(AvatarIKGoal.RightFoot, rightFQ);

        anim.SetIKPosition(AvatarIKGoal.RightFoot, RF.position);
        anim.SetIKPosition(AvatarIKGoal.LeftFoot, LF.position);

    }
    public float x, y, z, w;
    Quaternion forRay, forLH;
    Rigidbody stickRigidBody;

    Dribling_main dr;
    Quaternion targetRotation, finalRotation;
    Quaternion leftFQ, rightFQ;
    Transform puckTransform;
    IEnumerator startPosition()
    {

        yield return new WaitForSeconds(0);
    }
    void Update()
    {

        if (isFirstCamera && !col.stoping)
        {
            // In first person the camera snaps to the head every frame with no smoothing.
            camera_transform.localPosition = head.transform.position + camera_offset;

            //camera aims for puck in 1st row camera.

            targetRotation = Quaternion.LookRotation((puckTransform.localPosition + (stickOffset1st))- camera_transform.localPosition);
            // Turns by a Time.deltaTime fraction of the remaining angle, about 1/60 per frame at
            // 60 frames per second.
            finalRotation = Quaternion.Lerp(camera_transform.localRotation,targetRotation,Time.deltaTime);
            // Adds yaw and subtracts roll in degrees, scaled by the body's squared speed and the z
            // share of its direction, each capped at 2. Example: speed 3 straight along z gives
            // 9*0.1=0.9 degrees of yaw and 9*0.06=0.54 of roll.
            camera_transform.eulerAngles = new Vector3(finalRotation.eulerAngles.x, finalRotation.eulerAngles.y + Mathf.Clamp(dr.mainBodyRigidBody.velocity.sqrMagnitude*0.1f,-2,2)* dr.mainBodyRigidBody.velocity.normalized.z,finalRotation.eulerAngles.z - Mathf.Clamp(dr.mainBodyRigidBody.velocity.sqrMagnitude * 0.06f,-2,2) * dr.mainBodyRigidBody.velocity.normalized.z);
        }
        else if(!col.stoping)
        {
            // Third person follows the head smoothly, closing twice the frame time's fraction of
            // the gap each frame instead of snapping.
            camera_transform.localPosition = Vector3.Lerp(camera_transform.localPosition, head_transform.position + camera_offset, Time.deltaTime * 2);

            targetRotation = Quaternion.LookRotation((hockeystickTransform.localPosition + (stickOffset3d))- camera_transform.localPosition);
            // Turns ten times slower than first person, aiming 1 above the stick, and the yaw
            // factor below is 0.05 instead of 0.1.
            finalRotation = Quaternion.Lerp(camera_transform.localRotation, targetRotation, Time.deltaTime/10);
            camera_transform.eulerAngles = new Vector3(finalRotation.eulerAngles.x, finalRotation.eulerAngles.y + Mathf.Clamp(dr.mainBodyRigidBody.velocity.sqrMagnitude * 0.05f, -2, 2) * dr.mainBodyRigidBody.velocity.normalized.z, finalRotation.eulerAngles.z - Mathf.Clamp(dr.mainBodyRigidBody.velocity.sqrMagnitude * 0.06f, -2, 2) * dr.mainBodyRigidBody.velocity.normalized.z);
        }
    }

    void FixedUpdate()
    {
        // The sign of the stick's z velocity decides which foot tilts. Zero goes to the else
        // branch, where both feet get forRay unchanged.
        if (stickRigidBody.velocity.z > 0)
        {
            // Components are shifted directly. Example: z velocity 2 gives the left foot x+0.18,
            // z-0.18, w-0.1, and the right foot only w+0.1.
            leftFQ = new Quaternion(forRay.x + Mathf.Abs(stickRigidBody.velocity.z) * 0.09f, forRay.y, forRay.z - Mathf.Abs(stickRigidBody.velocity.z) * 0.09f, forRay.w - stickRigidBody.velocity.z * 0.05f);
            rightFQ = new Quaternion(forRay.x, forRay.y, forRay.z, forRay.w + stickRigidBody.velocity.z * 0.05f);
        }
        else
        {
            leftFQ = new Quaternion(forRay.x, forRay.y, forRay.z, forRay.w + stickRigidBody.velocity.z * 0.05f);
            rightFQ = new Quaternion(forRay.x - Mathf.Abs(stickRigidBody.velocity.z) * 0.09f, forRay.y, forRay.z + Mathf.Abs(stickRigidBody.velocity.z) * 0.09f, forRay.w - stickRigidBody.velocity.z * 0.05f);
        }

    }

    /// <summary>
    /// Toggles between first and third person and does nothing while stoping is set.
    /// </summary>
    public void changeCamera()
    {
        if (isFirstCamera && !col.stoping)
        {
           
            // For third person the head is shown and the camera snaps into place at once; Update
            // then follows from there.
            head.transform.localScale = new Vector3(1f, 1f, 1f);
            camera_offset = camera_offset_3rd;
            isFirstCamera = false;
            camera_transform.localPosition = head.transform.position + camera_offset;
        }
        else if(!col.stoping)
        {
            // Hides the head by scaling it to zero. The camera is placed by Update's first-person
            // snap on the next frame.
            head.transform.localScale = new Vector3(0f, 0f, 0f);
            camera_offset = camera_offset_1st;
            isFirstCamera = true;
        }
    }

}
