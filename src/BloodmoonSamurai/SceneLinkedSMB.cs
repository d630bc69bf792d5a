/*
 * Initialise hands one scene MonoBehaviour to every behaviour of this type on an animator and
 * calls OnStart on each. The sealed Unity callbacks forward to OnSL methods that subclasses
 * override. Initialise has to run before any linked state is entered, because until then
 * monoBehaviour is null and subclasses that use it would throw.
 */
using UnityEngine;
using UnityEngine.Animations;

namespace BloodmoonSamurai
{
    /// <summary>
    /// State machine behaviour that knows the MonoBehaviour of the character its animator belongs to
    /// </summary>
    public class SceneLinkedSMB<TMonoBehaviour> : SealedSMB where TMonoBehaviour : MonoBehaviour
    {
        protected TMonoBehaviour monoBehaviour;

        public static void Initialise(Animator animator, TMonoBehaviour monoBehaviour)
        {
            // GetBehaviours matches this exact closed generic type, so behaviours linked to a
            // different MonoBehaviour type are left untouched.
            foreach (SceneLinkedSMB<TMonoBehaviour> sceneLinkedSMB in animator.GetBehaviours<SceneLinkedSMB<TMonoBehaviour>>())
            {
                sceneLinkedSMB.monoBehaviour = monoBehaviour;
                sceneLinkedSMB.OnStart(animator);
            }
        }

        public virtual void OnStart(Animator animator) { }

        /// <summary>
        /// Being sealed, these entry points can't be overridden further. Each one calls the
        /// three-argument OnSL form first and then the form with the controller, so a subclass may
        /// override either form.
        /// </summary>
        public sealed override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller)
        {
            OnSLStateEnter(animator, stateInfo, layerIndex);
            OnSLStateEnter(animator, stateInfo, layerIndex, controller);
        }

        public sealed override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller)
        {
            OnSLStateUpdate(animator, stateInfo, layerIndex);
            OnSLStateUpdate(animator, stateInfo, layerIndex, controller);
        }

        public sealed override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller)
        {
            OnSLStateExit(animator, stateInfo, layerIndex);
            OnSLStateExit(animator, stateInfo, layerIndex, controller);
        }

        public virtual void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

        public virtual void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller) { }

        public virtual void OnSLStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

        public virtual void OnSLStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller) { }

        public virtual void OnSLStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

        public virtual void OnSLStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller) { }
    }
}
