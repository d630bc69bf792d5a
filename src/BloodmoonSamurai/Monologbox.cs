/*
 * Shows monologue text in a box whose animation is driven by an isBoxActive bool, and runs a
 * yes/no prompt. ShowPrompt clears PromptAnswered; PromptedWithYes sets it and stores the answer,
 * which GetPromptAnswer then returns. The text background starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BloodmoonSamurai {
    public class Monologbox : MonoBehaviour {
        public GameObject textBackground;
        public Text textbox;

        public bool PromptAnswered { get; private set; }
        public GameObject prompt;
        private bool lastPromptAnswer;
        public Button buttonToFocusOn;

        public float playbackSpeed = 1;

        protected readonly int hashIsBoxActivePara = Animator.StringToHash("isBoxActive");

        private void Awake() {
            textBackground.SetActive(false);
        }

        public void ShowText(string text) {
            textbox.text = text;
            textBackground.SetActive(true);

            GetComponent<Animator>().speed = playbackSpeed;
            GetComponent<Animator>().SetBool(hashIsBoxActivePara, true);
        }

        public void HideText() {
            GetComponent<Animator>().speed = playbackSpeed;
            // Hiding only clears the animator flag and leaves textBackground active.
            GetComponent<Animator>().SetBool(hashIsBoxActivePara, false);
        }

        public void ShowPrompt() {
            PromptAnswered = false;
            prompt.SetActive(true);
            // The focus button is selected so the prompt can be answered without a mouse.
            buttonToFocusOn.Select();
        }

        public void HidePrompt() {
            prompt.SetActive(false);
        }

        public void PromptedWithYes(bool yesWasClicked) {
            PromptAnswered = true;
            lastPromptAnswer = yesWasClicked;
        }

        public bool GetPromptAnswer() {
            // Returns false before any prompt has been answered.
            return lastPromptAnswer;
        }
    }
}
