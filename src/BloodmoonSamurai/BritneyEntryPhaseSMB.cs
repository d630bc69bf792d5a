/*
 * Links a Britney animator state whose enter, update and exit callbacks are all empty, so this
 * state runs no behaviour of its own from here.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    public class BritneyEntryPhaseSMB : SceneLinkedSMB<Britney>
    {
        public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public override void OnSLStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public override void OnSLStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
