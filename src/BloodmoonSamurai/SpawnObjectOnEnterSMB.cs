/*
 * On entering its animator state, spawns a configured prefab at a fixed world position and Z
 * rotation, plays one of two spawn sounds through the static Britney instance, and can schedule
 * the spawned object for destruction.
 */
using UnityEngine;

namespace BloodmoonSamurai {
    public class SpawnObjectOnEnterSMB : SceneLinkedSMB<Britney> {

        public GameObject obj;
        public Vector3 spawnPos = Vector3.zero;
        public float rotation = 0f;
        public bool useDestroyAfterSeconds = false;
        public float destroyAfterSeconds = 10;
        [SerializeField, Tooltip("Turn this on if you dont want to have the normal projectile spawn sound played, but instead the spawn sound of the magical element")]
        private bool playElementSoundInstead;

        public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            // spawnPos is a world position, not an offset from the animated object.
            GameObject spawnnedObj = Instantiate(obj, spawnPos, Quaternion.Euler(0, 0, rotation));

            if (!playElementSoundInstead) {
                Britney.bossInstance.PlaySound(Britney.SoundFile.projectileSpawn);
            } else {
                Britney.bossInstance.PlaySound(Britney.SoundFile.elementSpawn);
            }

            if (useDestroyAfterSeconds) {
                // The delayed Destroy removes the object after destroyAfterSeconds (10 by
                // default), even if the state was already left.
                Destroy(spawnnedObj, destroyAfterSeconds);
            }
        }

        public override void OnSLStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            base.OnSLStateExit(animator, stateInfo, layerIndex);
        }
    }
}
