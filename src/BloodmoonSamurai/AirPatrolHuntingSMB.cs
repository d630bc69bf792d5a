/*
 * Chases the player while this animator state is active and ends the chase by calling
 * StopHuntingPlayer. The chase ends once the total distance travelled reaches a limit, the enemy
 * stops moving, or the player is dead. The distance total and the knockback flag are set on the
 * enemy itself and read here.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    public class AirPatrolHuntingSMB : SceneLinkedSMB<AirPatrol>
    {
        public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Resets the distance total so each chase gets a fresh limit.
            monoBehaviour.ElapsedFollowDistance = 0.0f;
            
            // No aggro sound when the state was entered because of a knockback; OnSLStateExit
            // clears the flag.
            if(!monoBehaviour.wasKnockbacked)
            {
                monoBehaviour.PlaySound(AirPatrol.Sound.aggroSound);
            }
        }

        public override void OnSLStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            monoBehaviour.UpdateFacing();
            monoBehaviour.Hunt();

            // Adds the distance moved since the previous position. With maxFollowDistance 10 and
            // 0.2 units per frame, the chase ends after 50 frames.
            monoBehaviour.ElapsedFollowDistance += Mathf.Abs( (monoBehaviour.transform.position - monoBehaviour.GetOldPos()).magnitude );

            if (monoBehaviour.ElapsedFollowDistance >= monoBehaviour.maxFollowDistance || monoBehaviour.IsStandingStill() || !monoBehaviour.IsPlayerAlive())
            { 
                monoBehaviour.StopHuntingPlayer();
            }
        }

        public override void OnSLStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnSLStateExit(animator, stateInfo, layerIndex);

            // Cleared on exit so that the next hunt started without a knockback plays the aggro
            // sound again.
            monoBehaviour.wasKnockbacked = false;
        }
    }
}
