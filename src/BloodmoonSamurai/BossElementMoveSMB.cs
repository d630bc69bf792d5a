/*
 * Moves a boss element toward its target on every update of this animator state.
 */
using UnityEngine;
using BloodmoonSamurai;

namespace BloodmoonSamurai
{
    public class BossElementMoveSMB : SceneLinkedSMB<BossElement>
    {
        public override void OnSLStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            monoBehaviour.MoveToTarget();
        }
    }
}
