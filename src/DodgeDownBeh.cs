/*
 * Animator state behaviour with no overrides; it changes nothing in its state.
 */
using UnityEngine;

public class DodgeDownBeh : StateMachineBehaviour {

    
}
