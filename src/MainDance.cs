using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves this object forward a little every frame and lets the keys step it, and start short turns.
/// </summary>
public class MainDance : MonoBehaviour
{
	Transform mainTransform;
	public float speed;
	bool isSwiping;


	// Use this for initialization
	void Start ()
	{
		speed=0.01f;
		isSwiping=false;
		mainTransform=this.gameObject.transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The step is per frame, so the speed depends on frame rate; it is scaled by
		// Time.timeScale, so a pause holds the skater.
		mainTransform.Translate(0,0,speed*Time.timeScale);
	}

	/// <summary>
	/// OnGUI can run several times per frame. Each key acts on its key-down event only, so a press
	/// steps or turns once.
	/// </summary>
	void OnGUI(){
		Event e = Event.current;
		if (e.type==EventType.KeyDown&&e.keyCode+""=="W") {
			mainTransform.Translate(0,0,+0.1f);
		}

		if (e.type==EventType.KeyDown&&e.keyCode+""=="S") {
			mainTransform.Translate(0,0,-0.1f);
		}
		if (e.type==EventType.KeyDown&&e.keyCode+""=="A") {
			StartCoroutine(swipeLeft());
		}
		if (e.type==EventType.KeyDown&&e.keyCode+""=="D") {
			StartCoroutine(swipeRight());
		}
	}

	/// <summary>
	/// 10 steps of 0.5 degrees make a 5 degree turn; overlapping runs add up, and the first to
	/// finish clears isSwiping.
	/// </summary>
	IEnumerator swipeLeft(){
		isSwiping=true;
		for (int i=0; i<10; i++) {
			mainTransform.Rotate(0,-0.5f,0);
			yield return	new WaitForSeconds(0.01f);
		}
		isSwiping=false;
	}

	IEnumerator rideLeft(){
		isSwiping=true;
		for (int i=0; i<10; i++) {
			mainTransform.Translate(-0.1f,0,0);
			yield return	new WaitForSeconds(0.01f);
		}
		isSwiping=false;
	}
	IEnumerator rideRight(){
		isSwiping=true;
		for (int i=0; i<10; i++) {
			mainTransform.Translate(0.1f,0,0);
			yield return	new WaitForSeconds(0.01f);
		}
		isSwiping=false;
	}

	IEnumerator swipeRight(){
		isSwiping=true;
		for (int i=0; i<10; i++) {
			mainTransform.Rotate(0,0.5f,0);
			yield return	new WaitForSeconds(0.01f);
		}
		isSwiping=false;
	}
}
