/*
 * While the knockback animator state runs, the patroller falls under airborne gravity on every
 * state update.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    public class PatrollerKnockbackSMB : SceneLinkedSMB<Patroller>
    {
        // Sets the enemy airborne
        public override void OnSLStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            monoBehaviour.AirborneVerticalMovement();
        }
    }
}
