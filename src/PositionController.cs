/*
 * Each frame pulls this object and enemy toward a separation of offset and turns each to face the
 * other, with offsetRotation shifting the aim point.
 */
using UnityEngine;

public class PositionController : MonoBehaviour {
	public Transform enemy;
	private Transform iam;
	public Vector3 offset;
	public Vector3 offsetRotation;
	void Start()
	{
		iam = transform;
	}
	// Update is called once per frame
	void Update () {
		// Both objects ease toward each other's target, so iam minus enemy settles at offset.
		iam.position = Vector3.Lerp (iam.position, enemy.position + offset, Time.deltaTime * 2);
		enemy.position = Vector3.Lerp (enemy.position, iam.position - offset, Time.deltaTime * 2);

		Quaternion look = Quaternion.LookRotation (enemy.position + offsetRotation - iam.position);
		Quaternion lookE = Quaternion.LookRotation (iam.position - (enemy.position + offsetRotation));

		iam.rotation = Quaternion.Lerp (iam.rotation, look, Time.deltaTime * 5);
		enemy.rotation = Quaternion.Lerp (enemy.rotation, lookE, Time.deltaTime * 5);
	}
}
