using UnityEngine;

public class PlayHitPuck : MonoBehaviour {
	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.name.Contains("puck")) {
			// Below 2 units/s the hit plays quietly; a faster hit plays at full volume.
			if (collision.gameObject.GetComponent<Rigidbody> ().velocity.magnitude < 2) {
				GetComponent<AudioSource> ().volume = 0.1f;
			} else {
				GetComponent<AudioSource> ().volume = 1f;
			}
			GetComponent<AudioSource> ().Play();
		}
	}
}
