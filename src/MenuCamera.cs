/*
 * Runs a menu scene where dragging turns the arena model and releasing settles it on a face. Start
 * centres a loading image, scaled from a 1920x1080 layout, and hides it after two seconds. Update
 * rotates the arena by horizontal drag, eases it to the nearest quarter turn on release, and
 * raycasts from the release point. A hit on startQuad while a face is lined up runs
 * buttonPushDown, which sinks the button, tints the quad green and loads the named scene behind
 * the loading image. blockButton gates presses while the image is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class MenuCamera : MonoBehaviour
{
	bool pressing;
	Transform button_startTransform;
	Vector3 button_start_Sposition;
	Vector3 button_start_Eposition;
	bool blockButton;
	GameObject arena;
	GameObject slideObject;
	Transform mytransform;
	Transform arena_transform;
	Transform slideObjectTransform;
	Vector3 toRotate_1;
	Vector3 startRaw;
	bool isPress;
	bool hasHit;


	Vector2 firstPressPos;
	Vector2 secondPressPos;
	Vector2 currentSwipe;
	/// <summary>
	/// The yaw the arena eases to while no press is held; set on release to 90, 180, 270 or 360.
	/// </summary>
	float targetRotationY;
	GameObject cameraObject;
	Camera camera;
	GameObject go;
	float speedLoadingImage;
	Vector3 targetScale;
	Vector3 endPositionRaw;
	Vector3 RightRawPosition;
	Vector3 buttonDelta;
	Vector3 goalPosition;

	// Use this for initialization
	void Start ()
	{
		speedLoadingImage=0.3f;
		blockButton=false;
		// Restores normal time so the timed coroutines and deltaTime-based easing run.
		Time.timeScale=1;
		isPress=false;
		mytransform=this.transform;
		toRotate_1=new Vector3(0,90,0);
		arena=GameObject.Find("HockeyArenaMobile");
		arena_transform=arena.transform;
		targetRotationY=0;
		cameraObject=GameObject.Find("Camera");
		camera=cameraObject.GetComponent<Camera>();
		startRaw=new Vector3(Screen.width/2,Screen.height/2,0);
		slideObject=GameObject.Find("LoadLevel_1");
		slideObjectTransform=slideObject.transform;
		slideObjectTransform.position=new Vector3(Screen.width/2,Screen.height/2,0);
		// Scales the image by the screen size relative to 1920x1080: on a 960x540 screen, a scale
		// of 1 becomes 0.5 on each axis.
		targetScale= new Vector3(slideObjectTransform.localScale.x*Screen.width/1920,
			slideObjectTransform.localScale.y*Screen.height/1080,0);
		slideObjectTransform.localScale=targetScale;
		endPositionRaw=new Vector3(-Screen.width/2,Screen.height/2,0);
		RightRawPosition=new Vector3(Screen.width*1.5f,Screen.height/2,0);
		StartCoroutine(hideRawSimpleC());
		button_startTransform=GameObject.Find("button_start").transform;
		button_start_Sposition=button_startTransform.position;
		button_start_Eposition=new Vector3(-0.005f,10.195f,-2.649f);
		buttonDelta=new Vector3(0,0.005f,0.181f);



	}

	// Update is called once per frame
	void Update ()
	{
		

		// & evaluates both sides; the press start is recorded only once until release.
		if(!isPress&Input.GetMouseButtonDown(0)){
			isPress=true;
			firstPressPos=new Vector2(Input.mousePosition.x,Input.mousePosition.y);

		}
		if(isPress){
			secondPressPos=new Vector2(Input.mousePosition.x,Input.mousePosition.y);
			// Horizontal drag is taken as a fraction of screen width times 240 degrees: moving 96
			// px on a 1920-px screen gives 0.05*240 = 12 degrees taken off the yaw.
			currentSwipe= new Vector2((secondPressPos.x-firstPressPos.x)/Screen.width,(secondPressPos.y-firstPressPos.y)/Screen.height);
			currentSwipe=currentSwipe*240;
			arena_transform.rotation=Quaternion.Euler(arena_transform.rotation.eulerAngles.x,
				arena_transform.rotation.eulerAngles.y-currentSwipe.x,arena_transform.rotation.eulerAngles.z);

			// Resetting the start point each frame makes every frame apply only the movement since
			// the previous one.
			firstPressPos=new Vector2(Input.mousePosition.x,Input.mousePosition.y);
			

		}

		if(!isPress){
			arena_transform.rotation=Quaternion.Slerp(arena_transform.rotation,
				Quaternion.Euler(arena_transform.eulerAngles.x,targetRotationY,arena_transform.eulerAngles.z),Time.deltaTime*4);
		}

		if(Input.GetMouseButtonUp(0)){
			isPress=false;
			// Snaps to the nearest quarter: a yaw of 100 picks 90 and 200 picks 180. A yaw of 320
			// falls through to the last branch and picks 360, the same orientation as 0.
			if(arena_transform.eulerAngles.y>=45&&arena_transform.eulerAngles.y<135){
				
				targetRotationY=90;
			}
			else if(arena_transform.eulerAngles.y>=135&&arena_transform.eulerAngles.y<225){
				
				targetRotationY=180;
			}
			else if(arena_transform.eulerAngles.y>=225&&arena_transform.eulerAngles.y<315){
				
				targetRotationY=270;
			}
			else if(arena_transform.eulerAngles.y>=270||arena_transform.eulerAngles.y<45){
				
				targetRotationY=360;
                }
			
			
			
			Ray ray = camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit= new RaycastHit();
			hasHit=Physics.Raycast(ray,out hit);
			if(!blockButton){
				
				// Accepts presses only within about 10 degrees of 0, 90, 180 or 270. eulerAngles.y
				// is never negative, so the front is taken on both sides of 0 as below 10 or above
				// 350.
				if(hasHit&(arena_transform.eulerAngles.y<280&arena_transform.eulerAngles.y>260||(arena_transform.eulerAngles.y<10||arena_transform.eulerAngles.y>350)||arena_transform.eulerAngles.y>80&arena_transform.eulerAngles.y<100||arena_transform.eulerAngles.y<190&arena_transform.eulerAngles.y>170)){
					
					go=hit.transform.gameObject;
					
					// Only an object whose name contains startQuad starts the push, and the target
					// scene name is fixed here.
					if(go.name.Contains("startQuad")){
						StartCoroutine(buttonPushDown(button_startTransform,button_start_Eposition,"Start_dribling_point_main"));
					}
					
				}
			}

			

		}



		
	}
	void rotateRight(){
		
		StartCoroutine(rotateRightC());
		
	}
	
	IEnumerator rotateRightC(){
		
		float targetY=arena_transform.eulerAngles.y+90;
		Quaternion targetRotation=Quaternion.Euler(arena_transform.eulerAngles.x
			,targetY
			,arena_transform.eulerAngles.z);
		// Slerps toward a quarter turn past the current yaw at deltaTime*2 per frame until
		// eulerAngles.y reaches targetY.
		while(arena_transform.eulerAngles.y<targetY){
			arena_transform.rotation=Quaternion.Slerp(arena_transform.rotation
				,targetRotation , Time.deltaTime*2);
			yield return new WaitForEndOfFrame();
		}
		
	}
	void rotateLeft(){
		StartCoroutine(rotateLeftC());
	}
	
	IEnumerator rotateLeftC(){
		
		// blockButton stays set for the whole run, so releases in Update start no button push.
		blockButton=true;
		float targetY=arena_transform.eulerAngles.y-90;
		Quaternion targetRotation=Quaternion.Euler(arena_transform.eulerAngles.x
			,targetY
			,arena_transform.eulerAngles.z);
		while(arena_transform.eulerAngles.y<targetY){
			
			arena_transform.rotation=Quaternion.Slerp(arena_transform.rotation
				,targetRotation , Time.deltaTime*2);
			yield return new WaitForEndOfFrame();
		}
		blockButton=false;
	}
	
	IEnumerator showRawSimpleC(string scene){

		// Shows the loading image again and waits one second before loading the scene.
		blockButton=true;
		slideObjectTransform.localScale=targetScale;
		yield return new WaitForSeconds(1f);
		SceneManager.LoadScene(scene);
			blockButton=false;
			
		
	}
	
	IEnumerator hideRawSimpleC(){

		// Keeps presses blocked while the loading image stays up for two seconds, then collapses
		// it to zero scale.
		blockButton=true;
		slideObjectTransform.localScale=targetScale;
		
		yield return new WaitForSeconds(2f);
		slideObjectTransform.localScale=Vector3.zero;

		blockButton=false;
		
		
	}

	IEnumerator buttonPushDown(Transform bt,Vector3 endPosition,string scene){
		GameObject startQuad=GameObject.Find("startQuad");
		Renderer startQuadRenderer=startQuad.GetComponent<Renderer>();
		// pressing is not cleared in this coroutine, so after the first push any later call
		// returns at once.
		if(pressing){
			yield break;
		}
		pressing=true;
		
		Vector3 startPosition=bt.localPosition;
		Vector3 _endPosition=startPosition+buttonDelta;
		// Eases the button toward its start plus buttonDelta until it is within 0.01 units
		// (squared, 0.0001), then snaps it exactly there.
		while((bt.localPosition-_endPosition).sqrMagnitude>0.0001f){
			     
			bt.localPosition=Vector3.SlerpUnclamped(bt.localPosition
				,_endPosition,Time.deltaTime*2);
			yield return new WaitForEndOfFrame();
		}
		bt.localPosition=_endPosition;
		// Tints the quad green, waits half a second, then hands over to showRawSimpleC for the
		// scene load.
		startQuadRenderer.material.color=Color.green;
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(showRawSimpleC(scene));
		
		
	}

	IEnumerator buttonPushUp(Transform bt,Vector3 endPosition){
		yield return new WaitForEndOfFrame();
	}
}
