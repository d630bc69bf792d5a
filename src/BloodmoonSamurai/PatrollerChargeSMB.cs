using UnityEngine;

namespace BloodmoonSamurai
{
    public class PatrollerChargeSMB : SceneLinkedSMB<Patroller>
    {
        public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            monoBehaviour.PauseSound();
            monoBehaviour.PlaySound(Patroller.Sound.chargeSound);
            monoBehaviour.SetHorizontalMovement(0.0f);
        }

        public override void OnSLStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            monoBehaviour.CheckForGround();
            monoBehaviour.GroundedVerticalMovement();
        }
    }
}
