/*
 * Moves a camera in LateUpdate, after targets have moved in Update. It places the camera distance
 * behind the target along an eased yaw, eases its height toward the target's height plus height,
 * then aims at the target.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow")]
public class smoothFollow : MonoBehaviour {

	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;

	void LateUpdate () {
		if (!target)
			return;
		
		var wantedRotationAngle = target.eulerAngles.y;
		var wantedHeight = target.position.y + height;
		
		var currentRotationAngle = transform.eulerAngles.y;
		var currentHeight = transform.position.y;
		
		// LerpAngle takes the short way across the 0/360 wrap, so 350 to 10 passes through 0.
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		var currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

		transform.position = target.position;
		// The camera backs off along the eased yaw only, so the target's pitch and roll do not
		// affect its placement.
		transform.position -= currentRotation * Vector3.forward * distance;

		transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);

		transform.LookAt(target);
	}
}
