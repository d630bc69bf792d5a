/*
 * Plays the hit and death sounds when an air patrol enemy enters its death state, holds it still
 * while the state runs, and deactivates its GameObject once the state is left.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    public class AirPatrolDeadSMB : SceneLinkedSMB<AirPatrol>
    {
        public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // The current sound is paused first, so a looping walk or aggro sound does not keep
            // running under the death sounds.
            monoBehaviour.PauseSound();
            monoBehaviour.PlayBaseSound(AirPatrol.BaseSound.hitSound);
            monoBehaviour.PlayBaseSound(AirPatrol.BaseSound.deathSound);

        }

        public override void OnSLStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Zeroed on every update, not just on entry, so no movement set elsewhere can move the
            // dying enemy.
            monoBehaviour.SetVerticalMovement(0.0f);
            monoBehaviour.SetHorizontalMovement(0.0f);
        }

        public override void OnSLStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Deactivates rather than destroys, so the object stays in the scene and can be
            // re-enabled later.
            monoBehaviour.gameObject.SetActive(false);
        }
    }
}
