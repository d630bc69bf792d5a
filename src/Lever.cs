/*
 * Base lever whose Switch plays a one-shot click; subclasses call base.Switch to keep that sound.
 */
using UnityEngine;
using BloodmoonSamurai;

    public class Lever : MonoBehaviour
    {
        #region Audio
        [SerializeField]
        private AudioSource audioSource;
        [SerializeField]
        private AudioClip switchSound;
        #endregion Audio


        public virtual void Switch()
        {
            audioSource.PlayOneShot(switchSound);
        }
    }
