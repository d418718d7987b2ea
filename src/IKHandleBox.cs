/*
 * Finds the stick, puck, camera and head by name, seats this body above the right foot target and
 * builds a ground-aligned rotation, forRay, from a downward ray. It then drives four-limb IK and
 * the scene camera. The foot rotations are computed inline in OnAnimatorIK from the stick's z
 * velocity, and the hands get fixed constant rotations. Update adds a third camera state for when
 * the puck's ColDetection reports stoping: the camera turns toward its detection target and eases
 * the field of view to 65. changeCamera refuses to switch during that state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IKHandleBox : MonoBehaviour
{
    /// <summary>
    /// Its stoping flag switches Update to the detection-target view and blocks changeCamera.
    /// </summary>
    ColDetection col;

    public bool isFirstCamera = true;

    public float ikWeight = 1;

    int cameraPosition;

    Animator anim;
    GameObject head, camera, hockeystick;
    Vector3 my_offset, camera_offset_1st, camera_offset_3rd, camera_offset_rotation, camera_offset
            , camera_offset_targetDetection, stickOffset3d, stickOffset1st;
    Transform my_transform, camera_transform, head_transform, hockeystickTransform;
    Quaternion rotate;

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

        // Places the body 0.7 up and 0.3 back from the right foot target before casting, so the
        // ray starts from the new spot.
        my_transform.localPosition = RF.localPosition + my_offset;
        my_transform.Rotate(30, 0, 0); //augment rotation of foot about 30 degree standard in both
        Ray ray_ = new Ray(my_transform.position, Vector3.down * 3);
        RaycastHit hit;
        // The ray length is 10. On a miss forRay keeps its default value, and the foot rotations
        // are still built from it.
        if (Physics.Raycast(ray_, out hit, 10.0f))
        {
            // For flat ground, normal (0,1,0) gives the look direction (-1,0,0).
            Vector3 targetOnStandardPlate = new Vector3(-(hit.normal.y), hit.normal.z, 0);
            forRay = Quaternion.LookRotation(targetOnStandardPlate);

            //preRotation to make up to avoid inappropriate LH Rotation when the target is bellow the left hand.
            forLH = Quaternion.LookRotation(my_transform.position + new Vector3(0, 10f, 0));
        }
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
    /// Foot rotations are rebuilt here on each IK pass from the current stick velocity, rather than
    /// kept in fields.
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

        // Hand rotations are fixed constants; LH and RH supply only positions here.
        anim.SetIKRotation(AvatarIKGoal.LeftHand, new Quaternion(-262.9f, -219.5f, 817.6f, 124.8f));//for LH;
        anim.SetIKRotation(AvatarIKGoal.RightHand, new Quaternion(-8.5f, 24.09f, -4.8f, -33.9f));//for RH;
        // A positive z velocity tilts the left foot and anything else the right. At zero both feet
        // get forRay unchanged.
        if (stickRigidBody.velocity.z > 0)
        {
            // Example: z velocity 2 gives the left foot x+0.18, z-0.18, w-0.1, and the right foot
            // only w+0.1.
            anim.SetIKRotation(AvatarIKGoal.LeftFoot, new Quaternion(forRay.x + Mathf.Abs(stickRigidBody.velocity.z) * 0.09f, forRay.y, forRay.z - Mathf.Abs(stickRigidBody.velocity.z) * 0.09f, forRay.w - stickRigidBody.velocity.z * 0.05f));
            anim.SetIKRotation(AvatarIKGoal.RightFoot, new Quaternion(forRay.x, forRay.y, forRay.z, forRay.w + stickRigidBody.velocity.z * 0.05f));
        }
        else
        {
            anim.SetIKRotation(AvatarIKGoal.LeftFoot, new Quaternion(forRay.x, forRay.y, forRay.z, forRay.w + stickRigidBody.velocity.z * 0.05f));
            // Mirrors the positive case. Example: z velocity -2 gives the left foot w-0.1 and the
            // right foot x-0.18, z+0.18, w+0.1.
            anim.SetIKRotation(AvatarIKGoal.RightFoot, new Quaternion(forRay.x - Mathf.Abs(stickRigidBody.velocity.z) * 0.09f, forRay.y, forRay.z + Mathf.Abs(stickRigidBody.velocity.z) * 0.09f, forRay.w - stickRigidBody.velocity.z * 0.05f));
        }
        anim.SetIKPosition(AvatarIKGoal.RightFoot, RF.position);
        anim.SetIKPosition(AvatarIKGoal.LeftFoot, LF.position);

    }
    public float x, y, z, w;
    Quaternion forRay, forLH;

    Rigidbody stickRigidBody;

    Dribling_main dr;
    Quaternion targetRotation, finalRotation;
    Transform puckTransform;
    IEnumerator startPosition()
    {

        yield return new WaitForSeconds(0);
    }
    void Update()
    {

        if (isFirstCamera && !col.stoping)
        {
            // In first person the camera snaps to the head every frame.
            camera_transform.localPosition = head.transform.position + camera_offset;

            targetRotation = Quaternion.LookRotation((puckTransform.localPosition + (stickOffset1st)) - camera_transform.localPosition);
            // Turns by a Time.deltaTime fraction of the remaining angle toward a point 0.5 above
            // the puck.
            finalRotation = Quaternion.Lerp(camera_transform.localRotation, targetRotation, Time.deltaTime);
            // Yaw and roll offsets grow with squared body speed, each capped at 2 degrees.
            // Example: speed 3 along z gives 0.9 yaw and 0.54 roll.
            camera_transform.eulerAngles = new Vector3(finalRotation.eulerAngles.x, finalRotation.eulerAngles.y + Mathf.Clamp(dr.mainBodyRigidBody.velocity.sqrMagnitude * 0.1f, -2, 2) * dr.mainBodyRigidBody.velocity.normalized.z, finalRotation.eulerAngles.z - Mathf.Clamp(dr.mainBodyRigidBody.velocity.sqrMagnitude * 0.06f, -2, 2) * dr.mainBodyRigidBody.velocity.normalized.z);
        }
        else if (!col.stoping)
        {
            // Third person closes twice the frame time's fraction of the gap to the head each
            // frame.
            camera_transform.localPosition = Vector3.Lerp(camera_transform.localPosition, head_transform.position + camera_offset, Time.deltaTime * 2);

            targetRotation = Quaternion.LookRotation((hockeystickTransform.localPosition + (stickOffset3d)) - camera_transform.localPosition);
            // Turns ten times slower than first person toward 1 above the stick, with a yaw factor
            // of 0.05.
            finalRotation = Quaternion.Lerp(camera_transform.localRotation, targetRotation, Time.deltaTime / 10);
            camera_transform.eulerAngles = new Vector3(finalRotation.eulerAngles.x, finalRotation.eulerAngles.y + Mathf.Clamp(dr.mainBodyRigidBody.velocity.sqrMagnitude * 0.05f, -2, 2) * dr.mainBodyRigidBody.velocity.normalized.z, finalRotation.eulerAngles.z - Mathf.Clamp(dr.mainBodyRigidBody.velocity.sqrMagnitude * 0.06f, -2, 2) * dr.mainBodyRigidBody.velocity.normalized.z);
        }
        else
        {
            // While stoping, the camera aims at col.detectionTargetTransform from local positions
            // and eases at deltaTime/10, without the speed-based yaw and roll.
            targetRotation = Quaternion.LookRotation(col.detectionTargetTransform.localPosition-camera_transform.localPosition);
            finalRotation = Quaternion.Lerp(camera_transform.localRotation, targetRotation, Time.deltaTime / 10);
            camera_transform.eulerAngles = new Vector3(finalRotation.eulerAngles.x,finalRotation.eulerAngles.y, finalRotation.eulerAngles.z);
            // Field of view moves a deltaTime fraction of the way to 65 each frame; from 60 at 60
            // frames per second it rises by about 0.08.
            camera.GetComponent<Camera>().fieldOfView = Mathf.Lerp(camera.GetComponent<Camera>().fieldOfView ,65f, Time.deltaTime);
            // During stoping, third person leaves the camera where it is, and only first person
            // keeps it on the head.
            if (isFirstCamera)
            {
                camera_transform.localPosition = head.transform.position + camera_offset;
            }
        }
    }

    /// <summary>
    /// Toggles between first and third person, doing nothing while stoping is set.
    /// </summary>
    public void changeCamera()
    {
        if (isFirstCamera && !col.stoping)
        {
            
            head.transform.localScale = new Vector3(1f, 1f, 1f);
            camera_offset = camera_offset_3rd;
            isFirstCamera = false;
            // The camera snaps to the third-person spot at once, and Update follows smoothly from
            // there.
            camera_transform.localPosition = head.transform.position + camera_offset;
        }
        else if (!col.stoping)
        {
            // Hides the head by scaling it to zero; Update's first-person snap places the camera
            // on the next frame.
            head.transform.localScale = new Vector3(0f, 0f, 0f);
            camera_offset = camera_offset_1st;
            isFirstCamera = true;
        }
    }


}
