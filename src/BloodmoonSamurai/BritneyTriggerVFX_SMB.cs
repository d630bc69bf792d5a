/*
 * Attaches one particle effect instance to Britney and drives it from this animator state. The
 * effect is created once in OnStart, can start on entering or leaving the state, and can mirror
 * Britney's facing. With triggerOnEnter set, the effect is stopped on exit. With both triggers
 * set, exit plays and then at once stops the effect.
 */
using UnityEngine;
using BloodmoonSamurai;

namespace BloodmoonSamurai 
{
    public class BritneyTriggerVFX_SMB : SceneLinkedSMB<Britney>
    {
        [Tooltip("The particleprefab you want to emit")]
        public GameObject particlePrefab;
        [Tooltip("Offset from the charater this animator is bound to")]
        public Vector2 offset;
        [Tooltip("Plays the particle on entering this state. (The particle will stop emitting when leaving this state.)")]
        public bool triggerOnEnter;
        [Tooltip("Plays the particle on leaving this state. (The particle will NOT stop emitting when leaving this state. So be careful with looping particles)")]
        public bool triggerOnExit;
        [Tooltip("Should the facing of the particle be changed with the facing of the parent.")]
        public bool useFacing;

        /// <summary>
        /// The one instance owned by this state behaviour, reused on every entry instead of being
        /// recreated.
        /// </summary>
        GameObject particle;

        public override void OnStart(Animator animator)
        {
            // Created in OnStart, so it exists before any enter, update or exit callback uses it.
            particle = Instantiate(particlePrefab);

            // Parenting keeps the effect with Britney. Its world position is then set to Britney's
            // position plus the offset at spawn time.
            particle.transform.SetParent(monoBehaviour.transform);
            particle.transform.position = monoBehaviour.transform.position + (Vector3)offset;
        }

        public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (triggerOnEnter)
            {
                particle.GetComponent<ParticleSystem>().Play();
            }
        }

        public override void OnSLStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (useFacing)
            {
                Vector3 temp = particle.transform.localScale;
                // The x scale is set to the facing value, so a negative facing flips the effect.
                // This runs every frame of the state.
                temp.x = monoBehaviour.GetFacing();
                particle.transform.localScale = temp;
            }
        }

        public override void OnSLStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (triggerOnExit)
            {
                // Runs before the Stop below, so with both flags set the Play here is undone in
                // the same call.
                particle.GetComponent<ParticleSystem>().Play();
            }

            if (triggerOnEnter)
            {
                particle.GetComponent<ParticleSystem>().Stop();
            }
        }
    }
}
