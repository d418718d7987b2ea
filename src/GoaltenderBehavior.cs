/*
 * Keeps a goaltender facing the object named puck until StaticValues.shootPressedOut is set, then
 * plays one save animation. While tracking, Update clamps yaw to 50–130 degrees and eases local z
 * toward the puck's mirrored z within ±0.3. Once the flag is set, showAnim starts once, waits 0.3
 * s and picks a trigger from StaticValues.fullDst.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using UnityEngine.UI;

public class GoaltenderBehavior : MonoBehaviour {
	
	private Quaternion targetRotation;
	private Transform puckT, iam;
	
	private StaticValues staticValues;
	
	private Animator animator;
	private string butterfly = "butterfly", midair_left_save = "midair_left_save", down_left_save = "down_left_save", right_save = "right_save";
	
	private bool alreadySave;
	
	void Start () {
		puckT = GameObject.Find("puck").transform;
		iam = transform;
		staticValues = GameObject.Find("StaticObject").GetComponent<StaticValues>();
		animator = GetComponent<Animator>();
	}
	
	
	void Update () {
		if(!staticValues.shootPressedOut)
		{
			targetRotation = Quaternion.LookRotation (puckT.position - iam.position);
			
			iam.eulerAngles = new Vector3(iam.eulerAngles.x, targetRotation.eulerAngles.y, targetRotation.eulerAngles.z);
			
			iam.localPosition = new Vector3(iam.localPosition.x, iam.localPosition.y, Mathf.Clamp(Mathf.Lerp(iam.localPosition.z, - puckT.position.z, Time.deltaTime/2), -0.3f, 0.3f));
			
			
			// eulerAngles.y reads from 0 to 360, so a yaw just left of 0 shows as about 359 and is
			// clamped to 130, not 50.
			if(iam.eulerAngles.y>130)
			{
				iam.eulerAngles = new Vector3(iam.eulerAngles.x, 130, iam.eulerAngles.z);
			}
			if(iam.eulerAngles.y<50)
			{
				iam.eulerAngles = new Vector3(iam.eulerAngles.x, 50, iam.eulerAngles.z);
			}
		}
		else
			if(!alreadySave)
			{
				alreadySave = true;
				StartCoroutine(showAnim());
			}
	}
	
	IEnumerator showAnim ()
	{
		yield return new WaitForSeconds(0.3f);
		Vector3 fullDst = staticValues.fullDst;
		// y above 3 picks right_save for negative z, else midair_left_save; otherwise z above 1
		// gives down_left_save and any other z gives butterfly.
		if(fullDst.y>3)
		{
			if(fullDst.z < 0)
			{
				animator.SetTrigger(right_save);
			}
			else
			{
				animator.SetTrigger(midair_left_save);
			}
		}
		else
			if(fullDst.z > 1)
			{
				animator.SetTrigger(down_left_save);
			}
			else
				if(fullDst.z < -1)
				{
					animator.SetTrigger(butterfly);
				}
				else
				{
					animator.SetTrigger(butterfly);
				}
		
		Debug.LogError("fullDst="+fullDst);
		
	}
	
	
}
