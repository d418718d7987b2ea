using UnityEngine;

public class PlayHitPuck : MonoBehaviour {
	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.name.Contains("puck")) {
			// Below 2 units/s the hit plays quietly. Volume is never raised again, so later hits
			// stay at 0.1.
			if (collision.gameObject.GetComponent<Rigidbody> ().velocity.magnitude < 2) {
				GetComponent<AudioSource> ().volume = 0.1f;
			}
			GetComponent<AudioSource> ().Play();
		}
	}
}
