/*
 * Applies enemy hits to the player. A box collider entering the trigger reads the enemy's current
 * attack state and power, restores the default offsets, plays a random sound and drains the health
 * bar through a coroutine. When health would reach zero, the player locks into death: positioning
 * stops, the camera rotation is set, the enemy's shooter coroutine is stopped, uiBox.lose() is
 * called and later hits are ignored. Start must run before the first hit so the defaults are
 * captured.
 */
using System.Collections;
using UIHealthAlchemy;
using UnityEngine;

public class HitPlayer : MonoBehaviour
{
    public UIBox uiBox;
    public Animator animator;
    public EnemyShootController shootController;
    public PositionController positionController;
    /// <summary>
    /// Captured in Start so that each hit can undo offsets changed elsewhere, such as the block
    /// offset that HitBlock sets.
    /// </summary>
    private Vector3 defaultOffset;
    private Vector3 defaultOffsetRot;
    Coroutine smooth;
    float smoothTarget;
    public MaterialHealhBar materialHealhPlayer;

    public CameraTargetBox camera;

    bool isDeath;

    private void Start()
    {
        defaultOffset = positionController.offset;
        defaultOffsetRot = positionController.offsetRotation;
    }

    /// <summary>
    /// Any running animation is stopped first, so only one coroutine writes Value; smoothTarget
    /// keeps where it drains to.
    /// </summary>
    private void setNewValue(float val)
    {
        if (smooth != null)
        {
            StopCoroutine(smooth);
        }
        smoothTarget = val;
        smooth = StartCoroutine(change(val));
    }
    IEnumerator change(float newValue)
    {
        // Each frame closes a fixed share of the gap, about 6.7% at 60 fps (4/60), and stops
        // within 0.01 of the target; the line after the loop snaps to the exact value. If the
        // target is above the bar, the loop never runs and the bar jumps straight there.
        while (materialHealhPlayer.Value > newValue + 0.01f)
        {
            materialHealhPlayer.Value =
                Mathf.Lerp(materialHealhPlayer.Value, newValue, Time.deltaTime * 4);
            yield return new WaitForEndOfFrame();
        }
        materialHealhPlayer.Value = newValue;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (isDeath)
        {
            return;
        }

        if (other.GetType() != typeof(BoxCollider))
        {
            return;
        }

        other.gameObject.GetComponent<BoxCollider>().enabled = false;

        Debug.Log("TRIGGER " + shootController.mainState);
        // The state is copied before it is reset to -1, because the switch below needs the attack
        // that landed.
        int typeHit = shootController.mainState;

        shootController.mainState = -1;

        positionController.offset = defaultOffset;
        positionController.offsetRotation = defaultOffsetRot;

        // The integer Range picks 0 to 4, so five AudioSources are expected on this object.
        GetComponents<AudioSource>()[UnityEngine.Random.Range(0, 5)].Play();

        float power = shootController.power;

        // A hit during a drain takes its power from where that drain ends, not from the bar.
        float newVal = (smooth != null ? smoothTarget : materialHealhPlayer.Value) - power;

        if (newVal <= 0)
        {
            // A value of 100 selects the death trigger in the switch below.
            typeHit = 100;
            isDeath = true;
            setNewValue(0);
            positionController.enabled = false;
            camera.setMainPlayerRotation();
            StopCoroutine(shootController.shooter);
            uiBox.lose();

        }
        else
        {
            setNewValue(newVal);

        }



        // States 0 to 5 map to hit animations; -1 or any other value fires no trigger.
        switch (typeHit)
        {
            case 0:// direct_hit
                animator.SetTrigger("direct_hit");
                break;
            case 1:
                animator.SetTrigger("right_hit");
                break;
            case 2:
                animator.SetTrigger("appercot_hit");
                break;
            case 3:
                animator.SetTrigger("left_hit");
                break;
            case 4:
                animator.SetTrigger("appercot_hit");
                break;
            case 5:
                animator.SetTrigger("direct_hit");
                break;
            case 100: //death
                animator.SetTrigger("death");
                break;
        }
    }
}
