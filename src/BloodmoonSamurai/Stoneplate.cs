/*
 * A readable plate: while the player stands in its trigger, the Interact button toggles its text
 * in the scene's Monologbox. Entering and leaving the trigger switch input polling and the
 * interact invitation, and Update polls only while the player is inside. Opening plays a one-shot
 * sound and fires the Read animator trigger, while closing fires Close. Leaving the trigger closes
 * the text without bringing the invitation back. OpenText and CloseText are virtual so subclasses
 * can extend them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BloodmoonSamurai {
    public class Stoneplate : MonoBehaviour {

        [TextArea]
        public string text;

        public GameObject interactInvitation;
        public GameObject panelObject;
        public Text panelText;
        public Canvas canvas;

        [SerializeField]
        private AudioSource audioSource;
        [SerializeField]
        private AudioClip interactSound;

        public bool canOpenText = true;

        private bool checkForInput = false;
        private bool isTextOpen;

        private void Awake() {
            panelText.text = text;
            // Sets the canvas to identity rotation in world space, so the panel stays upright
            // however the plate is rotated.
            canvas.transform.rotation = Quaternion.identity;
        }

        private void OnTriggerEnter2D(Collider2D p_Collider) {
            if (p_Collider.CompareTag("Player")) {
                checkForInput = true;
                SwitchInteractablity(true);
            }
        }

        private void OnTriggerExit2D(Collider2D p_Collider) {
            if (p_Collider.CompareTag("Player")) {
                checkForInput = false;
                SwitchInteractablity(false);
                // Passing false keeps the invitation hidden once the player has left.
                CloseText(false);
            }
        }

        private void Update() {
            if (checkForInput) {
                CheckForInput();
            }
        }

        private void CheckForInput() {
            // canOpenText blocks closing as well as opening.
            if (canOpenText && Input.GetButtonDown("Interact")) {
                if (!isTextOpen) {
                    OpenText();
                } else CloseText();
            }
        }

        private void PlayAudio() {
            // Does nothing while a sound is already playing, so quick presses don't stack, and
            // does nothing when no clip is set.
            if (!audioSource.isPlaying && interactSound != null) {
                audioSource.PlayOneShot(interactSound);
            }
        }

        protected virtual void OpenText() {
            isTextOpen = true;
            PlayAudio();

            // The invitation stays hidden while the text is open; CloseText brings it back by
            // default.
            SwitchInteractablity(false);

            FindObjectOfType<Monologbox>().ShowText(text);

            GetComponent<Animator>().SetTrigger("Read");
        }

        protected virtual void CloseText(bool p_SwitchInteractInvitation = true) {
            isTextOpen = false;

            SwitchInteractablity(p_SwitchInteractInvitation);

            FindObjectOfType<Monologbox>().HideText();

            GetComponent<Animator>().SetTrigger("Close");
        }

        private void SwitchInteractablity(bool p_Interactable) {
            interactInvitation.SetActive(p_Interactable);
        }
    }
}
