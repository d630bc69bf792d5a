/*
 * On entering the dead state it asks the player's PlayerSpawner component to respawn. While the
 * state lasts it holds horizontal speed at 0 and keeps applying airborne vertical movement and the
 * ground check.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    public class PlayerDeadSMB : SceneLinkedSMB<Player>
    {
        public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            monoBehaviour.GetComponent<PlayerSpawner>().Respawn();
        }

        public override void OnSLStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            monoBehaviour.SetHorizontalMovement(0.0f);
            monoBehaviour.AirborneVerticalMovement();
            monoBehaviour.CheckForGround();
        }
    }
}
