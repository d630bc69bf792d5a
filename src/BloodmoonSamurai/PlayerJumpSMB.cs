/*
 * Plays the jump sound on entering the jump state, then each frame updates facing, horizontal
 * movement and the jump's own update, and stops the jump on exit. Unlike the air-jump state, it
 * sets no vertical speed on entry.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    public class PlayerJumpSMB : SceneLinkedSMB<Player>
    {
        public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            monoBehaviour.PlaySound(Player.SoundFile.jumpSound);
        }

        public override void OnSLStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            monoBehaviour.UpdateFacing();
            monoBehaviour.GroundedHorizontalMovement(true);
            monoBehaviour.jump.UpdateJump();
        }

        public override void OnSLStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            monoBehaviour.jump.Stop();
        }
    }
}
