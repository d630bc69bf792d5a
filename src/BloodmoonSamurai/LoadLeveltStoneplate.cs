/*
 * Adds a yes/no prompt to a Stoneplate that can send the player to another scene. Opening the text
 * locks input, shows the prompt, heals the player fully and starts a coroutine that waits for an
 * answer. After the answer the text is closed and input returns. A yes saves the player's stats,
 * fades the HUD over fadeAnimTime and loads sceneToLoad with the boss music set to loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BloodmoonSamurai
{
    public class LoadLeveltStoneplate : Stoneplate
    {
        public string sceneToLoad;

        [SerializeField]
        private AudioClip bossMusic;

        public float fadeAnimTime = 1f;

        protected override void OpenText()
        {
            base.OpenText();

            // Input stays disabled until CloseText runs after the prompt is answered.
            CustomInput.DisableInput();

            FindObjectOfType<Monologbox>().ShowPrompt();

            FindObjectOfType<PlayerHealth>().HealAll();

            StartCoroutine(WaitForDecision());
        }

        protected override void CloseText(bool p_SwitchInteractInvitation = true)
        {
            base.CloseText(p_SwitchInteractInvitation);

            CustomInput.EnableInput();
            FindObjectOfType<Monologbox>().HidePrompt();
        }

        private IEnumerator WaitForDecision()
        {
            Monologbox box = FindObjectOfType<Monologbox>();

            yield return new WaitUntil(() => box.PromptAnswered);

            // The text is closed for either answer, so input is restored even when the player
            // declines.
            CloseText();

            if (box.GetPromptAnswer())
            {
                StartCoroutine(LoadLevel());
            }
        }

        private IEnumerator LoadLevel()
        {
            FindObjectOfType<Player>().SaveStats();

            // Input is locked during the fade, then unlocked just before the new scene loads.
            CustomInput.DisableInput();
            FindObjectOfType<HUD>().FadeIn(fadeAnimTime);

            // WaitForSeconds uses scaled time, so this wait lasts longer if timeScale is below 1.
            yield return new WaitForSeconds(fadeAnimTime);

            CustomInput.EnableInput();

            SceneManager.LoadScene(sceneToLoad);
            // LoadScene completes on the next frame, so the MusicPlayer found here is still the
            // one from the current scene.
            FindObjectOfType<MusicPlayer>().ChangeMusic(bossMusic);
            FindObjectOfType<MusicPlayer>().GetComponent<AudioSource>().loop = true;
        }
    }
}
