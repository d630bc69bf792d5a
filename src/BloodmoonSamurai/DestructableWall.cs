/*
 * Handles a breakable wall whose hit points live on a separate DestructableWallHealth hitbox.
 * Awake copies health into the hitbox's maximum. That hitbox calls Damage on each hit and Break
 * when its health reaches zero. Damage plays feedback only. Break moves the audio source and
 * destroy particles to the parent so they outlive the wall, plays them, stores the destroyed state
 * and deactivates the wall. Start deactivates a wall already saved as destroyed.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    public class DestructableWall : MonoBehaviour
    {
        /// <summary>
        /// The wall's starting hit points; on a hit they are only used through the hitbox's
        /// maximum, not changed here.
        /// </summary>
        public int health = 5;
        public Animator wallAC;
        public DestructableWallHealth wallHitbox;
        public ParticleSystem[] damageParticles;
        public ParticleSystem[] destroyParticles;

        private readonly int hashDamagePara = Animator.StringToHash("Damage");

        #region Audio
        [Header("Audio")]
        [SerializeField]
        private AudioSource audioSource;
        public AudioClip damageSound;
        public AudioClip breakSound;
        #endregion Audio

        #region Monobehaviour
        private void Awake()
        {
            // Set in Awake so the hitbox has its maximum before any Start runs or any hit can
            // land.
            wallHitbox.SetMaxHealth(health);
        }

        private void Start()
        {
            ApplySavedData();
        }
        #endregion

        private string CreateObjectKey()
        {
            return Room.CreateKey("DestructableWall_" + name);
        }

        private void ApplySavedData()
        {
            string key = CreateObjectKey();

            // Both conditions are needed: the key must exist and its stored value must parse as
            // true.
            if (GameSaver.saveData.ContainsKey(key) && System.Convert.ToBoolean(GameSaver.saveData[key]))
            {
                gameObject.SetActive(false);
            }
        }

        public void Damage()
        {
            PlaySound(Sound.damageSound);

            wallAC.SetTrigger(hashDamagePara);

            TriggerParticles(damageParticles);
        }

        public void Break()
        {
            PlaySound(Sound.breakSound);

            // Audio and particles are moved to the parent before the wall is deactivated, so the
            // break effects keep playing.
            ReparentAudioSource(transform.parent);

            ReparentParticles(destroyParticles, transform.parent);

            TriggerParticles(destroyParticles);

            // The wall is stored as destroyed before it is deactivated; Start reads this key on
            // later loads.
            GameSaver.saveData[CreateObjectKey()] = true.ToString();

            gameObject.SetActive(false);
        }

        private void ReparentAudioSource(Transform parent)
        {
            audioSource.gameObject.transform.SetParent(parent);
        }

        private void ReparentParticles(ParticleSystem[] p_Particles, Transform newParent)
        {
            foreach(var particle in p_Particles)
            {
                particle.transform.SetParent(newParent);
            }
        }

        private void TriggerParticles(ParticleSystem[] p_Particles)
        {
            foreach(var particle in p_Particles)
            {
                particle.Play();
            }
        }

        #region AudioHandling

        public enum Sound
        {
            damageSound,
            breakSound
        }

        public virtual void PlaySound(Sound sound)
        {
            audioSource.loop = false;

            switch (sound)
            {
                case Sound.damageSound:
                    audioSource.PlayOneShot(damageSound);
                    break;

                case Sound.breakSound:
                    audioSource.PlayOneShot(breakSound);
                    break;
            }
        }

        #endregion AudioHandling
    }
}
