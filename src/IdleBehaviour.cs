/*
 * Runs each time the animator enters this state and resets the player setup. It restores the fake
 * head's local position and the PositionController offsets, enables the head collider, and
 * disables the block collider and every BoxCollider under "t-pose". Scene objects are found by
 * name only on the first entry and are then cached.
 */
using UnityEngine;

public class IdleBehaviour : StateMachineBehaviour
{
    private BoxCollider[] colliders;
    private PositionController positionController;

    private Vector3 offsetMain;
    private Vector3 offsetMainRot;

    private SphereCollider headCollider;
    private SphereCollider blockCollider;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The offsets read on the first entry become the baseline that every later entry restores.
        if (positionController == null)
        {
            positionController = GameObject.Find("t-pose").GetComponentInChildren<PositionController>();
            offsetMain = positionController.offset;
            offsetMainRot = positionController.offsetRotation;
        }
        // This branch also caches fakeHead, so the reset below depends on it having run once.
        if (colliders == null)
        {
            fakeHead = GameObject.Find("FakeHeadPositionPlayer").transform;
            fakeHeadLocalPosition = fakeHead.localPosition;
            colliders = GameObject.Find("t-pose").GetComponentsInChildren<BoxCollider>();
            headCollider = GameObject.Find("HeadCollider").GetComponent<SphereCollider>();
            blockCollider = GameObject.Find("CapsuleForBlock").GetComponent<SphereCollider>();

        }


        fakeHead.localPosition = fakeHeadLocalPosition;
        
        positionController.offset = offsetMain;
        Debug.Log("IDLE_BEH="+positionController.offset);
        positionController.offsetRotation = offsetMainRot;

        headCollider.enabled = true;
        blockCollider.enabled = false;

        // The hit scripts react only to BoxCollider entries, so these stay off while this state is
        // entered.
        foreach (BoxCollider col in colliders)
        {
            col.enabled = false;
        }
    }
    Transform fakeHead;
    Vector3 fakeHeadLocalPosition;
}
