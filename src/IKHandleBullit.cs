/*
 * Drives a skater's limbs and the follow camera each frame. Start looks up scene objects by name,
 * places the body above the RF target, and opens in first-person view with the head collapsed to
 * zero scale. Unity calls OnAnimatorIK after the animation pass: the hands follow the LH and RH
 * transforms, and the feet are pinned to LF and RF with rotations built from boot targets. Update
 * moves the camera in one of three modes chosen by isFirstCamera and col.stoping. changeCamera
 * toggles between the first two modes, and both methods share camera_offset, the head scale and
 * the field of view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IKHandleBullit : MonoBehaviour {
	private ColDetection col;
	
	private int cameraPosition;

	private Animator anim;
	private GameObject head;
	private GameObject camera;
	private GameObject hockeystick;
	public Vector3 my_offset;
	public Vector3 camera_offset_1st;
	public Vector3 camera_offset_3rd;
	public Vector3 camera_offset_rotation;
	public Vector3 camera_offset;
	public Vector3 camera_offset_targetDetection;
	public Vector3 stickOffset3d;
	public Vector3 stickOffset1st;
	public Transform my_transform;
	public Transform camera_transform;
	public Transform head_transform;
	public Transform hockeystickTransform;
	private Quaternion rotate;

	public Transform LH;
	public Transform RH;
	public Transform LF;
	public Transform RF;

	public float x;
	public float y;
	public float z;
	public float w;

	Quaternion forRay;
	Quaternion forLH;
	Quaternion rotationLF;
	Quaternion rotationRF;

	Rigidbody stickRigidBody;

	Dribling_mainBullit dr;
	Quaternion targetRotation;
	Quaternion finalRotation;

	public bool stay=true;
	bool isGoalKeeper;
	Transform puckTransform;
	/// <summary>
	/// Selects the camera mode in Update and changeCamera; Start sets it true.
	/// </summary>
	public bool isFirstCamera=true;
	CnControls.SimpleJoystick rightJoy;
	float tempXAngle;
	float tempRYAngle;
	/// <summary>
	/// One weight for the position and rotation of all four IK goals; 0 leaves the animated pose
	/// alone and 1 pins the limbs fully to their targets.
	/// </summary>
	public float ikWeight=1f;
	float maxXLeft=-517.1f;
	float alterAngle;
	Quaternion rotationBoots;
	Transform bootsTransform;
	Transform bootsTargetTransform;
	float angleBootLeft;
	float angleBootRight;

	public float startX=-262.9f;
	public float startY=-219.5f;
	public float startZ=817.6f;
	public float startW=124.8f;

	public float startRX=-8.5f;
	public float startRY= 24.09f;
	public float startRZ=-4.8f;
	public float startRW =-33.9f;

	public bool poraLeftRotate;
	public bool poraRightRotate;

	float leftRotate;
	float rightRotate;


	Camera cameraComponent;

	public float lx;
	public float ly;
	public float lz;
	public float lw;

	/// <summary>
	/// Added directly to the raw components of rotationBoots to build the right-foot rotation in
	/// OnAnimatorIK; Start zeroes them.
	/// </summary>
	public float rx;
	public float ry;
	public float rz;
	public float rw;

	Transform targetLeftBoot;

	Transform goal2;

    void Start () {

	isGoalKeeper=false;
		// A goalkeeper is recognised only by "Goal" appearing in the object's name.
		if(name.Contains("Goal")){
			isGoalKeeper=true;
		}
		cameraPosition=0;
		
	
		x=y=z=w=0;

		x=-262.9f;
		y=-219.5f;
		z=817.6f;
		w=124.8f;
	lx=ly=lz=lw=rx=ry=rz=rw=0;
	camera_offset_rotation=new Vector3(-2,0,0);
		hockeystick=GameObject.Find ("hockeystick");
	puckTransform=GameObject.Find ("puck").transform;
		hockeystickTransform=hockeystick.transform;
		dr=hockeystick.GetComponent<Dribling_mainBullit>();
		stickRigidBody=hockeystick.GetComponent<Rigidbody>	();
	
		camera =GameObject.Find("Camera");
		camera_transform=camera.transform;
		cameraComponent=camera.GetComponent<Camera>();
		my_offset = new Vector3(0f, 1f, -0.3f);
		stickOffset3d=new Vector3(-1,0.1f,0);
		stickOffset1st=new Vector3(0,0.5f,0);
		camera_offset_1st=new Vector3(0f, 0.3f, 0f);
		camera_offset_3rd=new Vector3(3f, 2f, 0f);
		my_transform = this.gameObject.transform;
       	 head = GameObject.Find("Bip001 Head_0");
		goal2=GameObject.Find("Goal2").transform;
       	 head_transform = head.transform;
        	
     
       anim = GetComponent<Animator>();

			// The body is placed at the right-foot target plus my_offset (one unit up, 0.3 back)
			// and then tilted 30 degrees about X.
			my_transform.position = RF.position + my_offset;
		my_transform.Rotate(30,0,0);
		rotationLF=Quaternion.LookRotation (GameObject.Find("BootsTargetLF").transform.position-GameObject.Find("Foots").transform.position);
		rotationRF= Quaternion.LookRotation (GameObject.Find("BootsTargetRF").transform.position-GameObject.Find("Foots").transform.position);

		rotationBoots=Quaternion.LookRotation (GameObject.Find("BootsTarget").transform.position-GameObject.Find("Foots").transform.position);
		bootsTransform=GameObject.Find("Foots").transform;
		bootsTargetTransform=GameObject.Find("BootsTarget").transform;
		rotationBoots=Quaternion.LookRotation (bootsTargetTransform.position-bootsTransform.position);
		targetLeftBoot=GameObject.Find("targetLeftBoot").transform;


		// Records the body height after that placement, so the dribbling component receives the
		// adjusted Y.
		dr.tposeStartY=my_transform.position.y;

		camera_offset=camera_offset_1st;
		cameraComponent.fieldOfView=75;
		col=GameObject.Find("puck").GetComponent<ColDetection>();


		// camera_offset was just set to the first-person offset, so this branch always takes the
		// first-person case at start.
		if(camera_offset==camera_offset_1st){
			head.transform.localScale=new Vector3(0,0,0);
			isFirstCamera=true;
		}
		else{
			head.transform.localScale=new Vector3(1,1,1);
			isFirstCamera=false;
		}

		camera_offset_targetDetection=new Vector3(camera_transform.position.x-3,camera_transform.position.y-3,camera_transform.position.z);
		
		rightJoy=GameObject.Find("JoystickRight").GetComponent<CnControls.SimpleJoystick>();
		tempXAngle=startX;

    }

	/// <summary>
	/// Runs after the Animator's pass each frame; the targets set here override the animated limbs
	/// in proportion to ikWeight.
	/// </summary>
	void OnAnimatorIK() {
		anim.SetIKPositionWeight(AvatarIKGoal.LeftHand, ikWeight);
		anim.SetIKPositionWeight(AvatarIKGoal.RightHand, ikWeight);
		anim.SetIKPositionWeight(AvatarIKGoal.LeftFoot, ikWeight);
		anim.SetIKPositionWeight(AvatarIKGoal.RightFoot, ikWeight);


		anim.SetIKRotationWeight (AvatarIKGoal.LeftHand, ikWeight);
		anim.SetIKRotationWeight (AvatarIKGoal.RightHand, ikWeight);
		anim.SetIKRotationWeight (AvatarIKGoal.RightFoot, ikWeight);
		anim.SetIKRotationWeight (AvatarIKGoal.LeftFoot, ikWeight);
		anim.SetIKPosition (AvatarIKGoal.RightHand, RH.position);	
		anim.SetIKPosition (AvatarIKGoal.LeftHand, LH.position);
		anim.SetIKRotation (AvatarIKGoal.LeftHand, LH.rotation);
		anim.SetIKRotation (AvatarIKGoal.RightHand, RH.rotation);


		// Recomputed on every call so it follows BootsTarget as the feet move.
		rotationBoots=Quaternion.LookRotation (bootsTargetTransform.position-bootsTransform.position);
		leftRotate= rotationBoots.x;
		rightRotate=leftRotate;
		// Eases the two boot angles toward the target's y component. When moving, the offsets are
		// -0.22 and +0.22; when stay is true, they are +0.2 and -0.2 with the signs swapped. At 60
		// fps the factor deltaTime*10 closes about a sixth of the gap each frame.
		if(!stay){
			angleBootLeft=Mathf.Lerp(angleBootLeft,rotationBoots.y-0.22f,Time.deltaTime*10);
			angleBootRight=Mathf.Lerp(angleBootRight,rotationBoots.y+0.22f,Time.deltaTime*10);
		}
		else{
			angleBootLeft=Mathf.Lerp(angleBootLeft,rotationBoots.y+0.2f,Time.deltaTime*10);
			angleBootRight=Mathf.Lerp(angleBootRight,rotationBoots.y-0.2f,Time.deltaTime*10);
		}


		// The left foot aims at targetLeftBoot. The right foot takes rotationBoots with rx..rw
		// added to its raw components, so zero offsets give the boots' direction unchanged.
		anim.SetIKRotation (AvatarIKGoal.LeftFoot, Quaternion.LookRotation(targetLeftBoot.position-  LF.position));
		anim.SetIKRotation (AvatarIKGoal.RightFoot, new Quaternion( rotationBoots.x+rx
			,rotationBoots.y+ry
			, rotationBoots.z+rz
			, rotationBoots.w+rw));

		anim.SetIKPosition (AvatarIKGoal.RightFoot, RF.position );	
		anim.SetIKPosition (AvatarIKGoal.LeftFoot,LF.position);

    }

	IEnumerator startPosition(){
		yield return new WaitForSeconds(0);
	}
    

	void Update () {
		// First-person mode pins the camera to the head and turns it toward a point 0.5 above the
		// puck, closing deltaTime*3 of the gap each frame.
		if(isFirstCamera&&!col.stoping){
			
		camera_transform.position = head.transform.position + camera_offset;
		targetRotation=Quaternion.LookRotation(puckTransform.position+stickOffset1st-camera_transform.position);
		finalRotation=Quaternion.Lerp(camera_transform.localRotation,targetRotation,Time.deltaTime*3);

		// Yaw and roll lean with the body's speed. Velocity (0,0,5) has sqrMagnitude 25, so yaw
		// gains min(2.5,2)*1 = 2 degrees and roll loses min(1.5,2)*1 = 1.5. sqrMagnitude is never
		// negative, so only the upper clamp at 2 can apply.
		camera_transform.eulerAngles=new Vector3 (finalRotation.eulerAngles.x
		,finalRotation.eulerAngles.y+Mathf.Clamp(dr.mainBodyRigidBody.velocity.sqrMagnitude*0.1f,-2,2)*dr.mainBodyRigidBody.velocity.normalized.z
			,finalRotation.eulerAngles.z-Mathf.Clamp(dr.mainBodyRigidBody.velocity.sqrMagnitude*0.06f,-2,2)*dr.mainBodyRigidBody.velocity.normalized.z);
		}
		else if(!col.stoping){
			// Third-person mode eases the camera toward head plus offset instead of snapping it
			// there. It aims at a point offset from the stick and turns more slowly than
			// first-person.
			camera_transform.position = Vector3.Lerp(camera_transform.position,head.transform.position + camera_offset,Time.deltaTime*10);
			targetRotation=Quaternion.LookRotation(hockeystickTransform.position+stickOffset3d-camera_transform.position);
			finalRotation=Quaternion.Lerp(camera_transform.localRotation,targetRotation,Time.deltaTime);
			camera_transform.eulerAngles=new Vector3 (finalRotation.eulerAngles.x
				,finalRotation.eulerAngles.y+Mathf.Clamp(dr.mainBodyRigidBody.velocity.sqrMagnitude*0.05f,-2,2)*dr.mainBodyRigidBody.velocity.normalized.z
				,finalRotation.eulerAngles.z-Mathf.Clamp(dr.mainBodyRigidBody.velocity.sqrMagnitude*0.06f,-2,2)*dr.mainBodyRigidBody.velocity.normalized.z);
		}
		else {
			// While col.stoping is set, both other modes are skipped: the camera turns very slowly
			// toward the detection target and the field of view eases toward 65.
			targetRotation=Quaternion.LookRotation(col.detectionTargetTransform.position-camera_transform.position);
			finalRotation=Quaternion.Lerp(camera_transform.localRotation,targetRotation,Time.deltaTime/10);
			camera_transform.eulerAngles=new Vector3 (finalRotation.eulerAngles.x
				,finalRotation.eulerAngles.y
				,finalRotation.eulerAngles.z);
			camera.GetComponent<Camera>().fieldOfView=Mathf.Lerp(camera.GetComponent<Camera>().fieldOfView, 65,Time.deltaTime);
			// Only the first-person view stays attached to the head here; the third-person camera
			// holds its place.
			if(isFirstCamera){
				camera_transform.position=head.transform.position+camera_offset;
			}
		}
    }

	/// <summary>
	/// Toggles between the two views, and does nothing while col.stoping is set.
	/// </summary>
	public void changeCamera(){
		if(isFirstCamera&&!col.stoping){
			head.transform.localScale=new Vector3(1,1,1);
			camera_offset=camera_offset_3rd;
			cameraComponent.fieldOfView=50;
			isFirstCamera=false;
			// The third-person position is snapped at once because Update only eases it
			// afterwards. First-person needs no snap, since Update pins it to the head every
			// frame.
			camera_transform.position = head.transform.position + camera_offset;
		}
		else if(!col.stoping){
			head.transform.localScale=new Vector3(0,0,0);
			camera_offset=camera_offset_1st;
			cameraComponent.fieldOfView=75;
			isFirstCamera=true;
		}
	}
}
