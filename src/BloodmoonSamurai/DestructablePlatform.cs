/*
 * Implements a platform that breaks only when the player's stomp has been used. Once broken, it
 * stays broken across reloads. Interact marks the platform and writes that to save data under a
 * key built from the object's name. It then spawns the break particles and plays the break sound.
 * Next it moves the AudioSource out to the parent, deactivates itself and briefly slows the game
 * through the player's Hitlag. Start reads the same key and deactivates an already broken platform
 * before it is seen. Player collisions play a walk-over sound unless the source is already
 * playing.
 */
using UnityEngine;

    namespace BloodmoonSamurai
    {
        public class DestructablePlatform : Interactable
        {
            public GameObject[] particles;

            /// <summary>
            /// Guards Interact so the break sequence runs at most once per platform.
            /// </summary>
            private bool interacted;

            #region Audio
            [Header("Audio")]
            [SerializeField]
            private AudioSource audioSource;
            public AudioClip walkOverSound;
            public AudioClip breakSound;

            /// <summary>
            /// Passed to Hitlag.Pause, and a value of 0.1 with 0.05 is the default pause.
            /// </summary>
            public float hitlagTime = 0.1f;
            public float hitlagScale = 0.05f;
            #endregion Audio

            #region Monobehaviour
            private void Start()
            {
                ApplySavedData();
            }
            #endregion Monobehaviour

            public override void Interact()
            {
                if (interacted)
                    return;

                // A plain touch is ignored: the platform breaks only while Player.stomp reports
                // Used.
                if (!CheckIsPlayerStomping())
                    return;

                interacted = true;
                GameSaver.saveData[CreateObjectKey()] = interacted.ToString();

                InstanceParticles();
                PlaySound(Sound.breakSound);
                // The source is moved out before DisableSelf, because sound on an inactive object
                // stops; otherwise the break sound would be cut off.
                ReparentAudioSource(transform.parent);
                DisableSelf();
                StartHitlag();
            }

            private void OnCollisionEnter2D(Collision2D collision)
            {
                if (collision.gameObject.CompareTag("Player"))
                {
                    // Skipping while the source is playing keeps repeated landings from stacking
                    // the walk-over sound.
                    if (!audioSource.isPlaying)
                    {
                        PlaySound(Sound.walkOverSound);
                    }
                }
            }

            private string CreateObjectKey()
            {
                // The key contains only the object's name, so two platforms with the same name
                // build the same string before Room.CreateKey.
                return Room.CreateKey("DestructablePlatform_" + name);
            }

            private void ApplySavedData()
            {
                string key = CreateObjectKey();

                if (GameSaver.saveData.ContainsKey(key))
                {
                    interacted = System.Convert.ToBoolean(GameSaver.saveData[key]);

                    if (interacted)
                    {
                        DisableSelf();
                    }
                }
            }

            private void StartHitlag()
            {
                Hitlag hitlag = FindObjectOfType<Player>().GetComponent<Hitlag>();
                // Hitlag is optional on the player; without it the break happens with no pause.
                if (hitlag == null)
                    return;

                hitlag.Pause(hitlagTime, hitlagScale);
            }

            private bool CheckIsPlayerStomping()
            {
                return FindObjectOfType<Player>().stomp.Used;
            }

            private void InstanceParticles()
            {
                foreach (var particle in particles)
                {
                    // Instances are created at the root, not under this object, so they keep
                    // running after the platform is deactivated.
                    GameObject instance = Instantiate(particle);
                    instance.transform.position = transform.position;
                }
            }

            private void ReparentAudioSource(Transform parent)
            {
                audioSource.gameObject.transform.SetParent(parent);
            }

            private void ReparentParticles(ParticleSystem[] p_Particles, Transform newParent)
            {
                foreach (var particle in p_Particles)
                {
                    particle.transform.SetParent(newParent);
                }
            }

            private void DisableSelf()
            {
                gameObject.SetActive(false);
            }

            #region AudioHandling

            public enum Sound
            {
                walkOverSound,
                breakSound
            }

            public virtual void PlaySound(Sound sound)
            {
                // Looping is cleared before every one-shot request.
                audioSource.loop = false;

                switch (sound)
                {
                    case Sound.breakSound:
                        audioSource.PlayOneShot(breakSound);
                        break;

                    case Sound.walkOverSound:
                        audioSource.PlayOneShot(walkOverSound);
                        break;
                }
            }

            #endregion AudioHandling
        }
    }
