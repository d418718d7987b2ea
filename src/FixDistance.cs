/*
 * After animation each frame, keeps both hands from passing the opponent's head along z. For the
 * object named "t-pose" a hand's z is capped at the head's z; for any other object it is raised to
 * at least that z. Only z changes.
 */
using UnityEngine;

public class FixDistance : MonoBehaviour {

    public Transform leftHand;
    public Transform opponentHead;
    public Transform rightHand;

    bool isPlayer;

    /// <summary>
    /// The name is checked only once here, so a later rename has no effect.
    /// </summary>
    void Start () {
        if (name.Equals ("t-pose")) {
            isPlayer = true;
        }
    }

    void LateUpdate () {
        if (isPlayer) {

            if (leftHand.position.z > opponentHead.position.z) {
                leftHand.position = new Vector3 (leftHand.position.x, leftHand.position.y, opponentHead.position.z);
            }
            if (rightHand.position.z > opponentHead.position.z) {
                rightHand.position = new Vector3 (rightHand.position.x, rightHand.position.y, opponentHead.position.z);
            }
        } else {
            if (leftHand.position.z < opponentHead.position.z) {
                leftHand.position = new Vector3 (leftHand.position.x, leftHand.position.y, opponentHead.position.z);
            }
            if (rightHand.position.z < opponentHead.position.z) {
                rightHand.position = new Vector3 (rightHand.position.x, rightHand.position.y, opponentHead.position.z);
            }
        }
    }
}
