/*
 * Drives the character's hands and feet through the animator's IK callback while airborne. Start
 * looks up the stick, puck, camera and head by name, caches the stick's Rigidbody, and places this
 * object at the right-foot target plus an offset, tilted 30 degrees about x. Each OnAnimatorIK
 * call pins both hands and both feet to the LH/RH/LF/RF transforms at weight ikWeight and bends
 * the feet according to the stick's z velocity. Update is empty, so all per-frame work happens in
 * the IK callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IKHandleAir : MonoBehaviour
{
    ColDetection col;
    private bool cameraFocus = true;

    public bool isFirstCamera = true;


    /// <summary>
    /// Shared by all eight position and rotation weights set in OnAnimatorIK; 0 leaves the animated
    /// pose and 1 makes each goal follow its target fully.
    /// </summary>
    public float ikWeight = 1;
    int cameraPosition;
    

    Animator anim;
    GameObject head;
    GameObject camera;
    GameObject hockeystick;

    Vector3 my_offset;
    Vector3 camera_offset_1st;
    Vector3 camera_offset_3rd;
    Vector3 camera_offset_rotation;
    Vector3 camera_offset;
    Vector3 camera_offset_targetDetection;

    Vector3 stickOffset3d;
    Vector3 stickOffset1st;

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

    Dribling_main dr;

    Quaternion targetRotation;
    Quaternion finalRotation;

    Transform puckTransform;

    void Start()
    {
        
        
        
        cameraPosition = 0;

        x = y = z = w = 0;

        camera_offset_rotation = new Vector3(-2,0,0);
        
        hockeystick = GameObject.Find("hockeystick");
        puckTransform = GameObject.Find("puck").transform;
        hockeystickTransform = hockeystick.transform;
        dr = hockeystick.GetComponent<Dribling_main>();
        stickRigidBody = hockeystick.GetComponent<Rigidbody>();


        camera = GameObject.Find("Camera");
        camera_transform = camera.transform;

        my_offset = new Vector3(0,0.7f, - 0.3f);
        stickOffset3d = new Vector3(0,1f, 0);
        stickOffset1st = new Vector3(0, 0.5f, 0);

        camera_offset_1st = new Vector3(0, 0.5f, 0);
        camera_offset_3rd = new Vector3(0.5f, 1.5f, 0);
        

        my_transform = this.gameObject.transform;

        head = GameObject.Find("Bip001 Head_0");

        head_transform = head.transform;

        anim = GetComponent<Animator>();

        // With RF at local (1,0,0) and my_offset (0,0.7,-0.3), this object lands at (1,0.7,-0.3)
        // before the 30 degree tilt about x.
        my_transform.localPosition = RF.localPosition + my_offset;
        my_transform.Rotate(30,0,0);
        // In the air there is no floor to cast a ray at, so the feet tilt from the identity.
        forRay = Quaternion.identity;

    }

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


        // Hands follow the LH and RH transforms' world positions each IK pass, so moving those
        // transforms moves the hands.
        anim.SetIKPosition (AvatarIKGoal.RightHand, RH.position);
        anim.SetIKPosition (AvatarIKGoal.LeftHand, LH.position);

        
        anim.SetIKRotation (AvatarIKGoal.LeftHand, new Quaternion(-262.9f, -219.5f, 817.6f,124.8f));
        anim.SetIKRotation (AvatarIKGoal.RightHand, new Quaternion(-8.5f, 24.09f, -4.8f,-33.9f));


        // Tilts the leading foot by the stick's z speed: moving +z bends the left foot, otherwise
        // the right, from forRay.
        if(stickRigidBody.velocity.z > 0)
        {
            // Worked example with forRay at identity and stick velocity z = 2: the left foot gets
            // (0.18, 0, -0.18, 0.9) and the right foot gets (0, 0, 0, 1.1).
            anim.SetIKRotation (AvatarIKGoal.LeftFoot, new Quaternion(forRay.x + Mathf.Abs(stickRigidBody.velocity.z) * 0.09f,forRay.y ,forRay.z - Mathf.Abs(stickRigidBody.velocity.z) * 0.09f,forRay.w - stickRigidBody.velocity.z * 0.05f));
            anim.SetIKRotation (AvatarIKGoal.RightFoot, new Quaternion(forRay.x ,forRay.y ,forRay.z,forRay.w + stickRigidBody.velocity.z * 0.05f));
        }
        else
        {
            // This branch also covers zero velocity, where both feet receive forRay unchanged. At
            // z = -2 the left foot's w becomes 0.9 and the right foot gets (-0.18, 0, 0.18, 1.1),
            // mirroring the +z case.
            anim.SetIKRotation (AvatarIKGoal.LeftFoot, new Quaternion(forRay.x ,forRay.y ,forRay.z,forRay.w + stickRigidBody.velocity.z * 0.05f));
            anim.SetIKRotation (AvatarIKGoal.RightFoot, new Quaternion(forRay.x - Mathf.Abs(stickRigidBody.velocity.z) * 0.09f,forRay.y ,forRay.z + Mathf.Abs(stickRigidBody.velocity.z) * 0.09f,forRay.w - stickRigidBody.velocity.z * 0.05f));
        }

        // Foot positions come from LF and RF each pass, independent of which foot was tilted
        // above.
        anim.SetIKPosition (AvatarIKGoal.RightFoot, RF.position);
        anim.SetIKPosition (AvatarIKGoal.LeftFoot, LF.position);
    }

    IEnumerator startPosition()
    {
        yield return new WaitForSeconds(0);
    }

    void Update()
    {
        
    }
}
