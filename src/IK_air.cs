using UnityEngine;

public class IK_air : MonoBehaviour
{
    private Animator anim;
    // Will be used to attach to the right and left hands
    public Transform LH;
    /// <summary>
    /// RH and LH must both be assigned, since every IK pass reads them.
    /// </summary>
    public Transform RH;
    // Will specify the resulting position of the transform in comparison to the
    // original position
    public float ikWeight = 1.0f;
    // Start is called before the first frame update
    void Start()
    {
        //Instantiating the parameters
        anim = GetComponent<Animator>();
    }
    // Called by the Animator when the IK pass runs
    private void OnAnimatorIK()
    {
        // Here, for bot the hands the positional weight and the rotational
        // weight has been set to ikWeight
        anim.SetIKPositionWeight(AvatarIKGoal.LeftHand, ikWeight);
        // Weight runs from 0 to 1: 0 keeps the animated pose, 1 puts the hand on its target, and
        // 0.5 goes halfway.
        anim.SetIKPositionWeight(AvatarIKGoal.RightHand, ikWeight);
        anim.SetIKRotationWeight(AvatarIKGoal.LeftHand, ikWeight);
        anim.SetIKRotationWeight(AvatarIKGoal.RightHand, ikWeight);
        // Finally the position of the IK transform will be set to the
        // left and the right hands
        anim.SetIKPosition(AvatarIKGoal.RightHand, RH.position);
        anim.SetIKPosition(AvatarIKGoal.LeftHand, LH.position);
        // The rotation of each hand follows its target transform
        anim.SetIKRotation(AvatarIKGoal.LeftHand, LH.rotation);
        anim.SetIKRotation(AvatarIKGoal.RightHand, RH.rotation);
    }
    // Update is called once per frame
    void Update()
    {
       
    }
}
