/*
 * Destroys the Animator's GameObject when the linked animation state is entered.
 */
using UnityEngine;
using UnityEngine.Animations;

namespace BloodmoonSamurai
{
    public class DestroyOnEnterSMB : SceneLinkedSMB<Entity>
    {
        public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller)
        {
            // Destroys the whole GameObject that holds the Animator, not just this behaviour.
            Destroy(animator.gameObject);
        }
    }
}
