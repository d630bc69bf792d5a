using System.Collections;
using UnityEngine;

namespace BloodmoonSamurai
{
    public class PatrollerDashSMB : SceneLinkedSMB<Patroller>
    {
        private float dashTime;

        public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            dashTime = 0.0f;
            monoBehaviour.PlaySound(Patroller.Sound.dashSound);
        }

        public override void OnSLStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            dashTime += Time.deltaTime;

            monoBehaviour.CheckForGround();
            monoBehaviour.SetHorizontalMovement(monoBehaviour.GetFacing() * monoBehaviour.dash.dashSpeed);
            monoBehaviour.GroundedVerticalMovement();

            if (dashTime >= monoBehaviour.dash.dashDuration)
            {
                monoBehaviour.dash.Stop();
            }
        }

        public override void OnSLStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            monoBehaviour.dash.Stop();
            monoBehaviour.SetHorizontalMovement(0.0f);
            monoBehaviour.StartCoroutine(ResetAfterCooldown());
        }

        private IEnumerator ResetAfterCooldown()
        {
            yield return new WaitForSeconds(monoBehaviour.dash.dashCooldown);
            monoBehaviour.dash.Reset();
        }
    }
}
