/*
 * Base for animator state behaviours that stops subclasses from overriding the three basic state
 * callbacks, which are sealed as empty methods.
 */
using UnityEngine;

namespace BloodmoonSamurai {
    public abstract class SealedSMB : StateMachineBehaviour {

        public sealed override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

        public sealed override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

        public sealed override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
