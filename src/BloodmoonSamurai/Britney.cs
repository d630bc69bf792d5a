/*
 * Boss driven by animator bools, one per BossPhase, which SwitchPhase turns on or off. NextPhase
 * advances a stored current phase one step, and CheckForHealthDiff tells callers whether enough
 * damage has been taken since a given health value. Knockback is ignored. On death it kills any
 * BossElementXY and every projectile, then a coroutine saves the player's stats, fades the HUD and
 * loads the Outro scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BloodmoonSamurai
{
    [RequireComponent(typeof(Character2D))]
    public class Britney : Entity
    {
        /// <summary>
        /// Static handle set in Awake; if several bosses wake, the last one is kept.
        /// </summary>
        public static Britney bossInstance;

        /// <summary>
        /// Values run 1 to 6 in declaration order, which NextPhase relies on.
        /// </summary>
        public enum BossPhase
        {
            first = 1,
            second,
            secondOne,
            secondTwo,
            secondThree,
            secondFour
        }

        [Header("Audio")]
        public AudioSource bossAudioSource;
        public AudioClip projectileSpawn;
        public AudioClip elementSpawn;
        public AudioClip teleportSound;

        [Tooltip("'Health difference until phase change' - The difference of health until the boss changes to the next phase.")]
        public int healthDiffTilChange = 5;

        protected readonly int hashPhase1Para = Animator.StringToHash("Phase1");

        protected readonly int hashPhase2Para = Animator.StringToHash("Phase2");

        protected readonly int hashPhase2_1Para = Animator.StringToHash("Phase2_1");

        protected readonly int hashPhase2_2Para = Animator.StringToHash("Phase2_2");

        protected readonly int hashPhase2_3Para = Animator.StringToHash("Phase2_3");

        protected readonly int hashPhase2_4Para = Animator.StringToHash("Phase2_4");

        /// <summary>
        /// Starts at second, so the first NextPhase call turns on Phase2_1.
        /// </summary>
        private BossPhase currentPhase = BossPhase.second;

        private void Awake()
        {
            char2D = GetComponent<Character2D>();

            bossInstance = this;
        }

        private void Start()
        {
            SceneLinkedSMB<Britney>.Initialise(entityAC, this);
        }

        private void FixedUpdate()
        {
            char2D.Move(moveVector * Time.deltaTime);
        }


        public override void ApplyKnockback(Transform p_ApplierTransform)
        {
        }

        public override void ApplyKnockback(Transform p_ApplierTransform, float p_Amplifier)
        {
        }

        public void StartRandomPhase()
        {
            // Random.Range with ints excludes the upper bound, so the +1 makes the result first or
            // second, never a sub-phase.
            SwitchPhase((BossPhase)Random.Range((int)BossPhase.first, (int)BossPhase.second + 1));
        }

        public void StopAllPhases()
        {
            SwitchPhase(BossPhase.first, false);
            SwitchPhase(BossPhase.second, false);
            SwitchPhase(BossPhase.secondOne, false);
            SwitchPhase(BossPhase.secondTwo, false);
            SwitchPhase(BossPhase.secondThree, false);
            SwitchPhase(BossPhase.secondFour, false);
        }

        public bool CheckForHealthDiff(int p_StartingHealth)
        {
            // Needs a CharacterHealth on this object; starting health 20, current 15 and
            // healthDiffTilChange 5 give 20 - 15 = 5 >= 5, so true.
            return p_StartingHealth - GetComponent<CharacterHealth>().Health >= healthDiffTilChange;
        }

        public void SwitchPhase(BossPhase p_PhaseNmbr, bool p_SwitchOn = true)
        {

            switch (p_PhaseNmbr)
            {
                case BossPhase.first:

                    entityAC.SetBool(hashPhase1Para, p_SwitchOn);

                    break;
                case BossPhase.second:

                    entityAC.SetBool(hashPhase2Para, p_SwitchOn);

                    break;
                case BossPhase.secondOne:

                    entityAC.SetBool(hashPhase2_1Para, p_SwitchOn);

                    break;
                case BossPhase.secondTwo:

                    entityAC.SetBool(hashPhase2_2Para, p_SwitchOn);

                    break;

                case BossPhase.secondThree:

                    entityAC.SetBool(hashPhase2_3Para, p_SwitchOn);

                    break;

                case BossPhase.secondFour:

                    entityAC.SetBool(hashPhase2_4Para, p_SwitchOn);

                    break;
                // Reached by any value outside the enum, such as NextPhase stepping past
                // secondFour to 7.
                default:

                    Debug.LogWarning("No phase was triggered");

                    break;
            }
        }

        public void NextPhase()
        {
            // Enum arithmetic has no upper bound, and the previous phase's bool stays set.
            currentPhase = currentPhase + 1;

            SwitchPhase(currentPhase);
        }

        public override void Die(bool useHitlag = true)
        {
            base.Die(useHitlag);

            StartCoroutine(LoadLevel());

            BossElementXY elementXY = FindObjectOfType<BossElementXY>();
            if (elementXY != null)
                elementXY.Die();

            foreach (Projectile proj in FindObjectsOfType<Projectile>())
            {
                proj.Die();
            }
	    }

        private IEnumerator LoadLevel()
        {
            // WaitForSeconds uses scaled time, so this sequence pauses while the time scale is
            // zero.
            yield return new WaitForSeconds(4f);

            FindObjectOfType<Player>().SaveStats();
            CustomInput.DisableInput();
            FindObjectOfType<HUD>().FadeIn(1f);

            yield return new WaitForSeconds(1f);

            // Input is re-enabled before the load, so the next scene starts with it on.
            CustomInput.EnableInput();
            SceneManager.LoadScene("Outro");

            MusicPlayer musicPlayer = FindObjectOfType<MusicPlayer>();
            // The fade runs on the MusicPlayer, whose singleton is kept across scene loads, so it
            // can continue after Outro loads.
            musicPlayer.StartCoroutine(musicPlayer.FadeOutMusic(1));
        }

        public enum SoundFile
        {
            projectileSpawn = 0,
            elementSpawn,
            teleportSound,
        }

        /// <summary>
        /// Each SoundFile value maps to one clip played once on bossAudioSource.
        /// </summary>
        public void PlaySound(Britney.SoundFile file)
        {
            bossAudioSource.loop = false;

            switch (file)
            {
                case Britney.SoundFile.projectileSpawn:

                    bossAudioSource.PlayOneShot(projectileSpawn);

                    break;

                case Britney.SoundFile.elementSpawn:

                    bossAudioSource.PlayOneShot(elementSpawn);

                    break;

                case Britney.SoundFile.teleportSound:

                    bossAudioSource.PlayOneShot(teleportSound);

                    break;
            }
        }
    }
}
