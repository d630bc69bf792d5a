/*
 * Implements a one-shot door opened by an Animator "Open" trigger on the same object. When
 * saveInteraction is set, Interact records the opening in save data under a key from the object's
 * name. Start replays the opening for a door saved as open, but does so silently. The move sound
 * is played only on a live Interact and is skipped when isMuted is set.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    public class ActivateableDoor : Interactable
    {
        private bool interacted;
        [Tooltip("Should the interaction with this door be saved?")]
        public bool saveInteraction = true;

        #region Audio
        [Header("Audio")]
        [SerializeField]
        private AudioSource audioSource;
        public AudioClip moveSound;
        [SerializeField]
        private bool isMuted;
        #endregion Audio

        #region Monoehaviour
        private void Start()
        {
            ApplySavedData();
        }
        #endregion

        private string CreateObjectKey()
        {
            return Room.CreateKey("ActivatableDoor_" + name);
        }

        private void ApplySavedData()
        {
            string key = CreateObjectKey();

            if (GameSaver.saveData.ContainsKey(key))
            {
                interacted = System.Convert.ToBoolean(GameSaver.saveData[key]);

                if (interacted)
                {
                   // Opening here goes through OpenDoor directly rather than Interact, so a
                   // restored door makes no sound.
                   OpenDoor();
                }
            }
        }

        public override void Interact()
        {
            // Repeated calls are ignored once the door has opened.
            if (interacted)
                return;

            interacted = true;

            if (saveInteraction)
            {
                GameSaver.saveData[CreateObjectKey()] = interacted.ToString();
            }

            OpenDoor();

            PlaySound(Sound.moveSound);
        }

        private void OpenDoor()
        {
            GetComponent<Animator>().SetTrigger("Open");
        }

        #region AudioHandling

        public enum Sound
        {
            moveSound
        }

        public virtual void PlaySound(Sound sound)
        {
            if (isMuted)
                return;

            audioSource.loop = false;

            switch (sound)
            {
                case Sound.moveSound:
                    audioSource.PlayOneShot(moveSound);
                    break;
            }
        }

        #endregion AudioHandling
    }
}
