/*
 * Drives the air-jump state. On entry it plays the air-jump sound and sets vertical speed to the
 * ground jump's jumpSpeed. Each frame it updates facing, horizontal movement and the air jump's
 * own update, and it stops the air jump on exit.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    public class PlayerAirjumpSMB : SceneLinkedSMB<Player>
    {
        public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            monoBehaviour.PlaySound(Player.SoundFile.airJumpSound);
            monoBehaviour.SetVerticalMovement(monoBehaviour.jump.jumpSpeed);
        }

        public override void OnSLStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            monoBehaviour.UpdateFacing();
            monoBehaviour.GroundedHorizontalMovement(true);
            monoBehaviour.airjump.UpdateAirjump();
        }

        public override void OnSLStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            monoBehaviour.airjump.Stop();
        }
    }
}
