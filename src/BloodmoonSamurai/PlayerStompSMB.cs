/*
 * In the stomp state the player stops horizontally on entry, then is set to fall at stomp.speed
 * every frame. Once the ground check succeeds, it sets off the stomp splash and stops the stomp.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    public class PlayerStompSMB : SceneLinkedSMB<Player>
    {
        public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            monoBehaviour.PlaySound(Player.SoundFile.stompSound);
            monoBehaviour.SetHorizontalMovement(0.0f);
        }

        public override void OnSLStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            monoBehaviour.SetVerticalMovement(-monoBehaviour.stomp.speed);

            if (monoBehaviour.CheckForGround())
            {
                monoBehaviour.stomp.ActivateStompSplash();
                monoBehaviour.stomp.Stop();
            }
        }
    }
}
