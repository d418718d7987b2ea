/*
 * Turns mouse swipes and taps into punches and handles the block and dodge buttons for the
 * player's boxer. Update records the press and release points, sorts the gesture into a State
 * value and passes it to shoot. shoot rolls a random enemy reaction, starts an animator trigger,
 * moves the positionController offsets and enables one fist collider. The shared block flag is the
 * single input lock: shoot sets it for 0.3 seconds, the block button holds it until release, and
 * dodge buttons hold it with the dodge flag marking ownership. While block is true, Update ignores
 * all mouse input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UIHealthAlchemy;

public class ShootController : MonoBehaviour
{
    private enum State
    {
        blockRight = 0,
        left = 1,
        appercutLeft = 2,
        right = 3,
        appercutRight = 4,
        blockLeft = 5
    }

    public MaterialHealhBar energy;
    private bool isPress = false;
    private Vector2 firstPressPos;
    private Vector2 secondPressPos;

    private bool isLeftSide;
    private bool isRightSide;
    private float screenN;
    private Animator animator;
    public BoxCollider left;
    public BoxCollider right;

    private Vector3 offsetMain;
    private Vector3 offsetLeftDirect;
    private Vector3 offsetRightJab;
    private Vector3 offsetLeftJab;
    private Vector3 offsetRightDirect;
    private Vector3 offsetMainRot;

    private Vector3 offsetRightDirectRot;
    private Vector3 offsetRightJabRot;

    /// <summary>
    /// Last gesture state sent to shoot, or -1 before any release; it is public so other components
    /// can read it.
    /// </summary>
    public int mainState = -1;
    public PositionController positionController;
    public EnemyShootController enemyShootController;

    private float newEnValue;
    private float newEnValueShoot;
    public float power;
    public Transform headMain;
    Vector3 headBlockOffsetLocal;
    Vector3 headBlockOffsetLocalDefault;

    public SphereCollider shootTrigger;
    public SphereCollider blockTrigger;
    public bool block = false;
    // Set while a dodge button holds the lock, so only its own release clears it.
    bool dodge = false;

    /// <summary>
    /// Builds every punch offset from the positionController offset read here, so later changes to
    /// that offset are not reflected in them. The direct offsets sit 0.15 back on z and the jabs
    /// 0.1 (right) and 0.2 (left) forward. The rotation offsets are absolute values, not added to
    /// offsetMainRot. The raised head position is 0.7 local units above its rest point.
    /// </summary>
    void Start()
    {
        offsetMain = positionController.offset;
        offsetMainRot = positionController.offsetRotation;
        headBlockOffsetLocalDefault = headMain.localPosition;
        headBlockOffsetLocal = headMain.localPosition + new Vector3(0, 0.7f, 0);

        offsetLeftDirect = offsetMain + new Vector3(0, 0, -0.15f);
        offsetRightDirect = offsetMain + new Vector3(0, 0, -0.15f);
        offsetRightJab = offsetMain + new Vector3(0, 0, 0.1f);
        offsetRightDirectRot = new Vector3(0.05f, 0, 0);
        offsetRightJabRot = new Vector3(0.15f, 0, 0);
        offsetLeftJab = offsetMain + new Vector3(0, 0, 0.2f);
        // Both fist colliders start off, and shoot turns on one at a time.
        left.enabled = false;
        right.enabled = false;
        animator = this.GetComponent<Animator>();
    }

    /// <summary>
    /// Holds the input lock for timeSec of scaled time, then clears it whatever set it in between.
    /// </summary>
    IEnumerator blockInput(float timeSec)
    {
        block = true;
        yield return new WaitForSeconds(timeSec);
        block = false;
    }


    /// <summary>
    /// Random.Range with int bounds returns 0 to 99, so only 51 to 99 pass, which is 49 chances in
    /// 100.
    /// </summary>
    private bool getChance()
    {
        if (Random.Range(0, 100) > 50)
        {
            return true;
        }
        return false;
    }

    // Update is called once per frame
    void Update()
    {
        if (block)
        {
            return;
        }

        // The isPress guard pairs each down with one up, so a release without a recorded press is
        // ignored.
        if (!isPress && Input.GetMouseButtonDown(0))
        {
            isPress = true;
            firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            print("Input.mousePosition.x " + Input.mousePosition.x);
            print("Input.mousePosition.y " + Input.mousePosition.y);
            Debug.Log("----------------------------------------- ");
        }

        if (isPress && Input.GetMouseButtonUp(0))
        {
            isPress = false;
            secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            int state = -1;
            // Horizontal swipes win over vertical ones. With a 1920-wide screen the threshold is
            // 1920 / 8 = 240 px in integer division, so a press at x 1200 released at x 900 moves
            // 300 px left and gives State.left.
            if (firstPressPos.x - secondPressPos.x > Screen.width / 8)
            {
                state = (int)State.left;
            }
            else if (secondPressPos.x - firstPressPos.x > Screen.width / 8)
            {
                state = (int)State.right;
            }
            else if (firstPressPos.x > Screen.width / 2)
            {
                state = (int)State.blockRight;
                if (firstPressPos.y - secondPressPos.y > Screen.height / 8)
                {
                    state = (int)State.appercutLeft;
                }
            }
            else
            {
                state = (int)State.blockLeft;
                if (firstPressPos.y - secondPressPos.y > Screen.height / 4)
                {
                    state = (int)State.appercutRight;
                }
            }

            Debug.Log("state =  " + state);
            mainState = state;

            shoot(state);
        }
    }

    void shoot(int state)
    {
        // The enemy blocks 49% of the time. Otherwise it dodges with another 49% chance, split
        // about evenly between back and down. In about 26% of punches it does nothing.
        if (getChance())
        {
            // A block of 1 to 2 seconds.
            enemyShootController.startBlockFor(Random.Range(1f, 2f));
        }
        else if (getChance())
        {
            if (getChance())
            {
                enemyShootController.dodgeBack();
            }
            else
            {
                enemyShootController.dodgeDown();
            }
        }

        switch (state)
        {
            // Each case sets the animator trigger, camera offset and rotation, and turns on the
            // collider of the fist that lands. Left stays off while right is on, so only one hand
            // can hit.
            case (int)State.blockRight:
                animator.SetTrigger("right_direct");
                positionController.offset = offsetRightDirect;
                positionController.offsetRotation = offsetRightDirectRot;
                left.enabled = false;
                right.enabled = true;
                break;
            case (int)State.left:
                animator.SetTrigger("jab_right");
                positionController.offset = offsetRightJab;
                positionController.offsetRotation = offsetRightJabRot;
                left.enabled = false;
                right.enabled = true;
                break;
            case (int)State.appercutLeft:
                animator.SetTrigger("appercot_right");
                positionController.offset = offsetMain;
                positionController.offsetRotation = offsetMainRot;
                left.enabled = false;
                right.enabled = true;
                break;
            case (int)State.right:
                animator.SetTrigger("jab_left");
                positionController.offset = offsetLeftJab;
                positionController.offsetRotation = offsetMainRot;
                left.enabled = true;
                right.enabled = false;
                break;
            case (int)State.appercutRight:
                animator.SetTrigger("appercot_left");
                positionController.offset = offsetLeftJab;
                positionController.offsetRotation = offsetRightJabRot;
                left.enabled = true;
                right.enabled = false;
                break;
            case (int)State.blockLeft:
                animator.SetTrigger("left_direct");
                positionController.offset = offsetLeftDirect;
                positionController.offsetRotation = offsetMainRot;
                left.enabled = true;
                right.enabled = false;
                break;
        }
        // Locks input for 0.3 seconds so a new swipe cannot restart the punch midway.
        StartCoroutine(blockInput(0.3f));
    }

    /// <summary>
    /// Plays the same triggers as shoot without the enemy reaction, offset moves or collider
    /// changes, then takes the same 0.3 second lock.
    /// </summary>
    void doodge(int state)
    {
        switch (state)
        {
            case (int)State.blockRight:
                animator.SetTrigger("right_direct");
                break;
            case (int)State.left:
                animator.SetTrigger("jab_right");
                break;
            case (int)State.appercutLeft:
                animator.SetTrigger("appercot_right");
                break;
            case (int)State.right:
                animator.SetTrigger("jab_left");
                break;
            case (int)State.appercutRight:
                animator.SetTrigger("appercot_left");
                break;
            case (int)State.blockLeft:
                animator.SetTrigger("left_direct");
                break;
        }
        StartCoroutine(blockInput(0.3f));
    }


    /// <summary>
    /// Refused while any punch or dodge lock is held. It swaps the hit trigger for the block
    /// trigger and raises the head until release.
    /// </summary>
    public void blockButtonStart()
    {
        if (block)
        {
            return;
        }
        Debug.Log("blockButtonStart");
        block = true;
        shootTrigger.enabled = false;
        blockTrigger.enabled = true;
        animator.SetBool("Block", true);
        headMain.localPosition = headBlockOffsetLocal;
    }

    /// <summary>
    /// A release whose start was refused changes nothing, so it cannot end a punch lock early.
    /// </summary>
    public void blockButtonEnd()
    {
        // Gated on the animator's Block bool rather than the block field, because a punch or dodge
        // lock also sets that field.
        if (!animator.GetBool("Block"))
        {
            return;
        }
        Debug.Log("blockButtonEnd");

        shootTrigger.enabled = true;
        blockTrigger.enabled = false;
        block = false;
        headMain.localPosition = headBlockOffsetLocalDefault;
        animator.SetBool("Block", false);
    }

    public void dodgeBackButtonStart()
    {
        // The dodge only starts when nothing holds the lock, and the dodge flag records that this
        // button took it.
        if (!block)
        {
            animator.SetTrigger("DodgeBack");
            block = true;
            dodge = true;
        }
    }

    public void dodgeBackButtonEnd()
    {
        // Clears the lock only if a dodge took it, so releasing after a refused start does not cut
        // short a punch lock.
        if (dodge)
        {
            block = false;
        }
        dodge = false;
    }

    public void dodgeDownButtonStart()
    {
        if (!block)
        {
            animator.SetTrigger("DodgeDown");
            block = true;
            dodge = true;
        }
    }

    public void dodgeDownButtonEnd()
    {
        if (dodge)
        {
            block = false;
        }
        dodge = false;
    }
}
