/*
 * Spawns a boss element when Britney enters this phase and plays either the projectile or the
 * element spawn sound. Each frame it compares Britney's health with the health recorded on entry.
 * On a change it makes the element disappear and moves to the next phase.
 */
using UnityEngine;
using BloodmoonSamurai;

namespace BloodmoonSamurai
{
    public class BritneyPhase2SMB : SceneLinkedSMB<Britney>
    {
        public GameObject bossElement;
        public Vector3 pos;
        /// <summary>
        /// Health recorded on entry and compared on each update; set to -100 once the phase
        /// advances.
        /// </summary>
        int startingHealth;
        /// <summary>
        /// The element spawned by this entry, kept so it can be told to disappear.
        /// </summary>
        GameObject currBossElement;

        [SerializeField]
        [Tooltip("Turn this on if you dont want to have the normal projectile spawn sound played, but instead the spawn sound of the magical element")]
        bool playElementSoundInstead;

        public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            startingHealth = monoBehaviour.gameObject.GetComponent<CharacterHealth>().Health;
            // Spawned at the fixed position pos with no rotation.
            currBossElement = Instantiate(bossElement, pos, Quaternion.identity);

            if(!playElementSoundInstead) 
            {
                monoBehaviour.PlaySound(Britney.SoundFile.projectileSpawn);
            }
            else 
            {
                monoBehaviour.PlaySound(Britney.SoundFile.elementSpawn);
            }
        }

        public override void OnSLStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (monoBehaviour.CheckForHealthDiff(startingHealth))
            {
                // The element is told to disappear before the phase change, so it does not outlive
                // the phase.
                currBossElement.GetComponent<BossElement>().Disappear();
                monoBehaviour.NextPhase();
                // Replaces the entry health, so later updates compare against -100 rather than the
                // value recorded on entry.
                startingHealth = -100;
            }
        }
    }
}
