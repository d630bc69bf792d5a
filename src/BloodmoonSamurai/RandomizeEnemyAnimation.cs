/*
 * Starts a randomized animation on each listed enemy the first time the player stays in this
 * trigger; the first 0.1 seconds after Start are ignored.
 */
using UnityEngine;

namespace BloodmoonSamurai {
    public class RandomizeEnemyAnimation : MonoBehaviour {

        bool isTriggered = true;

        public Enemy[] enemies;

        private void Start() {
            // The method is called by name, so renaming SetTrigger2True breaks the delay.
            Invoke("SetTrigger2True", 0.1f);
        }

        private void SetTrigger2True() {
            isTriggered = false;
        }

        private void OnTriggerStay2D(Collider2D p_Collider) {
            if (isTriggered) {
                return;
                }

            if (p_Collider.CompareTag("Player")) {
                // The flag is never cleared again, so this instance starts the enemies only once.
                isTriggered = true;
                foreach (var item in enemies) {
                    item.StartAnimationRandomized();
                }
            }
        }
    }
}
