/*
 * Makes a collectible that disappears once the player touches it and stays gone across scene
 * loads. The picked-up flag is saved in GameSaver under a key that Room.CreateKey builds from the
 * object's name; it is read on Start and applied by deactivating the object. On pickup, the sound
 * and particle effect are moved off this object before it is deactivated, so they can keep
 * playing. Subclasses add effects by overriding PickUp.
 */
using UnityEngine;

namespace BloodmoonSamurai {
    public class Pickup : MonoBehaviour {

        private bool isPickedUp;
        public GameObject particleEffect;

        [Header("Audio")]
        [SerializeField]
        private AudioSource audioSource;
        public AudioClip collectSound;

        private void Start() {
            LoadState();
            ExecuteState();
        }

        private void OnTriggerEnter2D(Collider2D p_Collider) {
            // isPickedUp blocks a second pickup from another trigger contact before the object is
            // deactivated.
            if (!isPickedUp && p_Collider.CompareTag("Player")) {
                isPickedUp = true;

                // Sound and particles are started before ExecuteState deactivates this object,
                // because deactivating it also disables its children.
                ActivateAudio();
                PickUp();

                SaveState();
                ExecuteState();
            }
        }

        private void SaveState() {
            GameSaver.saveData[CreateObjectKey()] = isPickedUp + "";
        }

        private void LoadState() {
            if (GameSaver.saveData.ContainsKey(CreateObjectKey())) {
                isPickedUp = System.Convert.ToBoolean(GameSaver.saveData[CreateObjectKey()]);
            }
        }

        private void ExecuteState() {
            gameObject.SetActive(!isPickedUp);
        }

        private string CreateObjectKey() {
            // Pickups with the same name pass the same string to Room.CreateKey.
            return Room.CreateKey("Pickup_" + name);
        }

        protected virtual void PickUp() {
            ReparentParticleEffect();
            PlayParticleEffect();
        }

        private void ReparentParticleEffect() {
            if (particleEffect == null)
                return;

            // The effect is attached to the player at the player's position, so it follows the
            // player after this object is gone.
            particleEffect.gameObject.transform.SetParent(FindObjectOfType<Player>().transform);
            particleEffect.gameObject.transform.position = FindObjectOfType<Player>().transform.position;
        }

        private void PlayParticleEffect() {
            if (particleEffect != null)
                particleEffect.GetComponent<ParticleSystem>().Play();
        }

        private void ReparentAudioSource(Transform parent) {
            audioSource.gameObject.transform.SetParent(parent);
        }

        public enum Sound { collectSound }
        public virtual void PlaySound(Sound sound) {
            audioSource.loop = false;

            switch (sound) {
                case Sound.collectSound: audioSource.PlayOneShot(collectSound); break;
            }
        }

        private void ActivateAudio() {
            PlaySound(Sound.collectSound);
            // The audio source moves to this object's parent so the one-shot outlives
            // deactivation; with no parent it becomes a root object.
            ReparentAudioSource(transform.parent);
        }
    }   
}
