/*
 * Runs an attack state. On entry it picks the current attack animation, plays the sound and
 * performs the attack. Each frame it moves horizontally scaled by attack.moveSpeedScale and picks
 * grounded or airborne vertical movement from the ground check. On exit it stops and resets the
 * attack, then moves on to the next attack animation.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    public class PlayerAttackSMB : SceneLinkedSMB<Player>
    {
        public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            monoBehaviour.GetCurrentAttackAnim();
            monoBehaviour.PlaySound(Player.SoundFile.attackSound);
            monoBehaviour.attack.Perform();
        }

        public override void OnSLStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            monoBehaviour.GroundedHorizontalMovement(true, monoBehaviour.attack.moveSpeedScale);

            if (monoBehaviour.CheckForGround())
            {
                monoBehaviour.GroundedVerticalMovement();
            }
            else
            {
                monoBehaviour.AirborneVerticalMovement();
            }
        }

        public override void OnSLStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            monoBehaviour.attack.Stop();
            monoBehaviour.attack.Reset();
            monoBehaviour.NextAttackAnim();
        }
    }
}
