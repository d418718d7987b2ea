/*
 * Turns this object toward the object named puck each frame, covering a Time.deltaTime share of
 * the remaining turn so it eases in.
 */
using UnityEngine;

using UnityEngine.UI;

public class GoalCameraRotation : MonoBehaviour {

	private Quaternion targetRotation;
	private Transform puckT, iam;
	
	void Start () {
		iam = transform;
		puckT = GameObject.Find("puck").transform;
	}
	
	
	void Update () {

		targetRotation = Quaternion.LookRotation (puckT.position - iam.position);
		iam.rotation = Quaternion.Lerp(iam.rotation, targetRotation, Time.deltaTime);
	}


}
