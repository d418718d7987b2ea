/*
 * Drives the enemy's punches and guard. Start derives a body offset for each punch from the
 * PositionController's starting offset, disables both fist colliders and starts genRandomShoot.
 * Every 1 to 4 seconds, unless blocking, that coroutine picks a punch state from 0 to 5 into
 * mainState. shoot fires that state's animator trigger, sets the matching offset and rotation and
 * enables the collider of the fist that throws the punch. The block methods swap shootTrigger for
 * blockTrigger, raise headMain and set the Block flag; startBlockFor holds a block for a given
 * time.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class EnemyShootController : MonoBehaviour {

    bool isPress;
    Vector2 firstPressPos;
    Vector2 secondPressPos;
    bool isLeftSide, isRightSide;
    float screenN;
    Animator animator;

    public int mainState = -1;

    public BoxCollider left, right;
    public Coroutine shooter;
    public float power;

    bool block;

    Vector3 headBlockOffsetLocal;
    Vector3 headBlockOffsetLocalDefault;
    public Transform headMain;
    public SphereCollider shootTrigger;
    public SphereCollider blockTrigger;

    public PositionController positionController;
    Vector3 offsetMain;
    Vector3 offsetLeftDirect;
    Vector3 offsetRightJab;
    Vector3 offsetLeftJab;
    Vector3 offsetRightDirect;

    Vector3 offsetMainRot;
    Vector3 offsetRightDirectRot;
    Vector3 offsetRightJabRot;

    void Start () {
        offsetMain = positionController.offset;
        offsetMainRot = positionController.offsetRotation;
        headBlockOffsetLocalDefault = headMain.localPosition;
        // The guard lifts headMain 0.7 units in local space; the default position is kept so it
        // can be restored.
        headBlockOffsetLocal = headMain.localPosition + new Vector3 (0f, 0.7f, 0f);
        // Direct punches pull the body 0.15 back on z, while jabs push it forward 0.1 (right) or
        // 0.2 (left); all are fixed offsets from the starting offset.
        offsetLeftDirect = offsetMain + new Vector3 (0, 0f, -0.15f);
        offsetRightDirect = offsetMain + new Vector3 (0, 0f, -0.15f);
        offsetRightJab = offsetMain + new Vector3 (0, 0f, 0.1f);
        offsetRightDirectRot = new Vector3 (0.05f, 0f, 0f);
        offsetRightJabRot = new Vector3 (0.15f, 0f, 0f);
        offsetLeftJab = offsetMain + new Vector3 (0, 0f, 0.2f);
        left.enabled = false;
        right.enabled = false;
        animator = GetComponent<Animator> ();
        shooter = StartCoroutine (genRandomShoot ());
    }

    IEnumerator genRandomShoot () {
        while (true) {
            yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 4f));
            if (!block) {
                // The int overload excludes its upper bound, so states run from 0 to 5, matching
                // every case of shoot.
                mainState = UnityEngine.Random.Range (0, 6);
                shoot (mainState);
            } 
        }
    }

    void shoot (int state) {
        // States 0 to 2 are right-hand punches and enable right; states 3 to 5 are left-hand and
        // enable left, so only the throwing fist's collider is on.
        switch (state) {
            case 0:
                animator.SetTrigger ("right_direct");
                positionController.offset = offsetRightDirect;
                positionController.offsetRotation = offsetRightDirectRot;
                left.enabled = false;
                right.enabled = true;
                break;
            case 1:
                animator.SetTrigger ("jab_right");
                positionController.offset = offsetRightJab;
                positionController.offsetRotation = offsetRightJabRot;
                left.enabled = false;
                right.enabled = true;
                break;
            case 2:
                animator.SetTrigger ("appercot_right");
                positionController.offset = offsetMain;
                positionController.offsetRotation = offsetMainRot;
                left.enabled = false;
                right.enabled = true;
                break;
            case 3:
                animator.SetTrigger ("jab_left");
                positionController.offset = offsetLeftJab;
                positionController.offsetRotation = offsetMainRot;
                left.enabled = true;
                right.enabled = false;
                break;
            case 4:
                animator.SetTrigger ("appercot_left");
                positionController.offset = offsetLeftJab;
                positionController.offsetRotation = offsetRightJabRot;
                left.enabled = true;
                right.enabled = false;
                break;
            case 5:
                animator.SetTrigger ("left_direct");
                positionController.offset = offsetLeftDirect;
                positionController.offsetRotation = offsetMainRot;
                left.enabled = true;
                right.enabled = false;
                break;
        }
    }

    public void startBlockFor (float time) {
        StartCoroutine (blockShoot (time));
    }

    IEnumerator blockShoot (float time) {
        // A call made while a block is already running does nothing, so the first block's timer
        // alone decides when it ends.
        if (block) {
            yield break;
        }
        blockButtonStart ();
        yield return new WaitForSeconds (time);
        blockButtonEnd ();
    }

    /// <summary>
    /// Also callable directly; while block is true, genRandomShoot skips its punches.
    /// </summary>
    public void blockButtonStart () {
        Debug.Log ("blockButtonStart");
        block = true;
        shootTrigger.enabled = false;
        blockTrigger.enabled = true;
        animator.SetBool ("Block", true);
        headMain.localPosition = headBlockOffsetLocal;
    }

    public void blockButtonEnd () {
        Debug.Log ("blockButtonEnd");
        shootTrigger.enabled = true;
        blockTrigger.enabled = false;
        block = false;
        headMain.localPosition = headBlockOffsetLocalDefault;
        animator.SetBool ("Block", false);
    }

    public void dodgeBack () {
        animator.SetTrigger ("DodgeBack");
    }

    public void dodgeDown () {
        animator.SetTrigger ("DodgeDown");
    }
}
