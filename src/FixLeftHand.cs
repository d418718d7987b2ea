/*
 * Once any collider enters its trigger, pins this object 0.15 ahead on z of that collider's object
 * every late update, until any trigger exit.
 */
using UnityEngine;

public class FixLeftHand : MonoBehaviour {

    bool needFix;
    Transform elem;
    Transform iam;

    Vector3 offset;

    void Start () {
        iam = transform;
        offset = new Vector3 (0f, 0f, 0.15f);
    }

    void LateUpdate () {
        if (needFix) {
            iam.position = elem.position + offset;
        }
    }

    void OnTriggerEnter (Collider other) {
        elem = other.transform;
        needFix = true;
    }

    void OnTriggerExit (Collider other) {
        needFix = false;
    }
}
