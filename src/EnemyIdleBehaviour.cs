/*
 * On entering its animator state, switches off every BoxCollider found under the object named
 * "Enemy".
 */
using UnityEngine;

public class EnemyIdleBehaviour : StateMachineBehaviour {

    BoxCollider[] colliders;
    PositionController positionController;
    Vector3 offsetMain;
    Vector3 offsetMainRot;

    public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // The lookups by name run only on the first entry, and their results stay cached for later
        // entries.
        if (positionController == null) {
            positionController = GameObject.Find("t-pose").GetComponentInChildren<PositionController>();          
            offsetMain = positionController.offset;
            offsetMainRot = positionController.offsetRotation;
        }
        if (colliders == null) {
            colliders = GameObject.Find ("Enemy").GetComponentsInChildren<BoxCollider>();
        }
        foreach (var collider in colliders) {
            collider.enabled = false;
        }
    }
}
