/*
 * A heal pickup that waits, then homes in on the player and heals on contact. Awake caches the
 * Player's transform and starts a Stopwatch, and FixedUpdate starts moving once the stopwatch
 * passes waitTime. On touching the Player tag it heals, plays the collect sound, moves its
 * AudioSource to its own parent and deactivates itself.
 */
using UnityEngine;
using System.Diagnostics;

namespace BloodmoonSamurai {
    public class Healpack : MonoBehaviour {
        private Transform player;

        [Header("Audio")]
        [SerializeField]
        private AudioSource audioSource;
        public AudioClip collectSound;
        public enum Sound {
            collectSound
        }

        public int healAmount = 1;

        [Tooltip("The time the healpack waits before flying towards the player")]
        public float waitTime = 2f;
        public float speed = 5f;

        /// <summary>
        /// A Stopwatch measures real time, so the wait is not affected by Time.timeScale.
        /// </summary>
        private Stopwatch timer = new Stopwatch();


        private void Awake() {
            player = FindObjectOfType<Player>().transform;
            timer.Start();
        }

        private void OnTriggerEnter2D(Collider2D p_Collider) {
            if (p_Collider.CompareTag("Player")) {
                p_Collider.GetComponent<PlayerHealth>().Heal(healAmount);
                PlaySound(Sound.collectSound);
                // A deactivated object stops its audio, so the AudioSource is moved out first and
                // the one-shot keeps playing.
                ReparentAudioSource(transform.parent);
                gameObject.SetActive(false);
            }
        }

        private void ReparentAudioSource(Transform parent) {
            audioSource.gameObject.transform.SetParent(parent);
        }

        private void FixedUpdate() {
            // waitTime is in seconds, so the default 2 becomes 2000 ms. Stopping the stopwatch
            // freezes ElapsedMilliseconds above that threshold, so the check stays true and the
            // healpack keeps homing on every step.
            if (timer.ElapsedMilliseconds >= waitTime * 1000) {
                MoveTo(player.position);
                if (timer.IsRunning) { timer.Stop(); }
            }
        }

        private void MoveTo(Vector3 destination) {
            Vector3 direction = (destination - transform.position).normalized;
            // Heads for the player's current position at speed units per second, which is 5 by
            // default.
            transform.position += direction * speed * Time.deltaTime;
        }

        #region AudioControl

        public virtual void PlaySound(Sound sound) {
            audioSource.loop = false;
            switch (sound) {
            case Sound.collectSound:
                audioSource.PlayOneShot(collectSound);
                break;
            default:
                break;
            }
        }

        #endregion
    }
}
