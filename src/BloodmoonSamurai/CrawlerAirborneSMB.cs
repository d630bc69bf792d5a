/*
 * While a crawler is airborne, each frame updates its facing, applies vertical movement and checks
 * for ground; entry and exit do nothing.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    public class CrawlerAirborneSMB : SceneLinkedSMB<Crawler>
    {
        public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public override void OnSLStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            monoBehaviour.UpdateFacing();
            monoBehaviour.AirborneVerticalMovement();
            // Checked after the vertical movement so the ground test uses this frame's result.
            monoBehaviour.CheckForGround();
        }

        public override void OnSLStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
