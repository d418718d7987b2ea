/*
 * Reacts to a box collider entering this trigger: plays a random sound, switches the paired offset
 * to offsetBlock and turns that collider off so it fires once.
 */
using UIHealthAlchemy;
using UnityEngine;

public class HitBlock : MonoBehaviour
{
    public Animator animator;
    public PositionController positionController;

    public Vector3 offsetBlock;

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetType() != typeof(BoxCollider))
        {
            return;
        }
        Debug.Log("BLOCK HIT");
        // The integer Range excludes 4, so one of the first four AudioSources plays.
        GetComponents<AudioSource>()[Random.Range(0, 4)].Play();

        positionController.offset = offsetBlock;

        other.gameObject.GetComponent<BoxCollider>().enabled = false;
    }

}
