/*
 * Switches off any BoxCollider that enters this trigger and leaves other collider types untouched.
 */
using UnityEngine;

public class DisableBox : MonoBehaviour {

    void OnTriggerEnter (Collider other) {
        if (other.GetType () == typeof (BoxCollider)) {
            Debug.LogWarning ("DISABLE WORK");
            other.gameObject.GetComponent<BoxCollider> ().enabled = false;
        }
    }
}
