/*
 * Takes hits on the enemy and drains its health bar. A BoxCollider entering the trigger counts as
 * one hit: it is switched off, the punch state is read from shootController and reset to -1, the
 * body offsets are restored and a random hit sound plays. The shot's power is taken off the health
 * target. At zero or below the enemy dies, later hits are ignored and the win is shown; otherwise
 * setNewValue animates the bar down. The saved state then picks the hit animation.
 */
using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine;
using UIHealthAlchemy;

public class EnemyMain : MonoBehaviour {

    public UIBox uiBox;
    public Animator animator;
    public ShootController shootController;
    public EnemyShootController enemyShootController;

    public
    Transform handToFixLeft;
    Vector3 defaultOffset;
    Vector3 defaultOffsetRot;

    public CameraTargetBox camera;

    Coroutine smooth;
    float smoothTarget;
    public MaterialHealhBar materialHealhPlayer;

    bool isDeath;

    public PositionController positionController;

    void Start () {
        defaultOffset = positionController.offset;
        defaultOffsetRot = positionController.offsetRotation;
    }

    /// <summary>
    /// Stops any running drain so only one coroutine drives the bar; smoothTarget keeps where it
    /// drains to.
    /// </summary>
    void setNewValue (float val) {
        if (smooth != null) {
            StopCoroutine (smooth);
        }
        smoothTarget = val;
        smooth = StartCoroutine (change (val));
    }

    IEnumerator change (float newValue) {
        // Eases the bar toward newValue by 4·deltaTime of the gap each frame and snaps once within
        // 0.01; a target at or above the current value skips the loop and snaps at once.
        while (materialHealhPlayer.Value > newValue + 0.01f) {
            materialHealhPlayer.Value = Mathf.Lerp (materialHealhPlayer.Value, newValue, Time.deltaTime * 4f);
            yield return new WaitForEndOfFrame ();
        }
        materialHealhPlayer.Value = newValue;
    }

    void OnTriggerEnter (Collider other) {
        if (isDeath) {
            return;
        }
        if (other.GetType () != typeof (BoxCollider)) {
            return;
        }
        other.gameObject.GetComponent<BoxCollider> ().enabled = false;
        Debug.Log ("TRIGGER " + shootController.mainState);
        var state = shootController.mainState;
        shootController.mainState = -1;
        positionController.offset = defaultOffset;
        positionController.offsetRotation = defaultOffsetRot;
        // Picks index 0 to 4, so at least five AudioSources are needed.
        GetComponents<AudioSource> () [UnityEngine.Random.Range (0, 5)].Play ();
        var power = shootController.power;
        // A hit during a drain takes its power from where that drain ends, not from the bar.
        var targetVal = (smooth != null ? smoothTarget : materialHealhPlayer.Value) - power;
        // Example: with the bar heading to 0.3 and power 0.35 the target is −0.05, so this hit
        // kills.
        if (targetVal <= 0f) {
            state = 100;
            isDeath = true;
            shootController.block = true;
            setNewValue (0);
            positionController.enabled = false;
            camera.setMainPlayerRotation ();
            uiBox.win ();
        } else {
            setNewValue (targetVal);
        }
        // States 0 and 5 play direct_hit, 2 and 4 appercot_hit, 1 right_hit, 3 left_hit and 100
        // death; -1 or any other value plays nothing.
        switch (state) {
            default:
                break;
            case 0:
                animator.SetTrigger ("direct_hit");
                break;
            case 2:
                animator.SetTrigger ("appercot_hit");
                break;
            case 4:
                animator.SetTrigger ("appercot_hit");
                break;
            case 5:
                animator.SetTrigger ("direct_hit");
                break;
            case 1:
                animator.SetTrigger ("right_hit");
                break;
            case 3:
                animator.SetTrigger ("left_hit");
                break;
            case 100:
                animator.SetTrigger ("death");
                break;
        }

    }
}
