/*
 * Drives stoneplates through Interact input and the Monologbox. A plain plate toggles its text box
 * and invitation. The level-loading plate heals the player and asks a yes/no question. "No"
 * returns control in place; "yes" saves health, fades, and loads the plate's scene with boss
 * music.
 */
using BloodmoonSamurai;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class StoneplateTests : GameTest
    {
        [Fact]
        public void StoneplateInvitesAndInteractOpensAndClosesItsText()
        {
            Load("Tutorial");
            Stoneplate plate = Find<Stoneplate>();
            Monologbox box = Find<Monologbox>();
            Hold("Horizontal", 1f, 0.7f);
            Assert.True(plate.interactInvitation.activeSelf);
            Tap("Interact");
            // Opening the box must also hide the invitation and show this plate's text in the box.
            Assert.Equal((true, plate.text, true, false), (box.textBackground.activeSelf, box.textbox.text, BoxOpen(), plate.interactInvitation.activeSelf));
            Assert.Equal("Read", plate.GetComponent<AudioSource>().lastOneShot.name);

            Tap("Interact");
            // The player is still in range, so the invitation reappears once the box closes.
            Assert.Equal((false, true), (BoxOpen(), plate.interactInvitation.activeSelf));
            Tap("Interact");
            // Interact is pressed again before walking away; after leaving, the box must be closed
            // and the invitation hidden.
            Hold("Horizontal", -1f, 1f);
            Assert.Equal((false, false), (BoxOpen(), plate.interactInvitation.activeSelf));
        }

        [Fact]
        public void LoadLevelStoneplateHealsAsksClosesOnNoAndLoadsItsSceneOnYes()
        {
            // Health starts below the maximum of 5 so the heal on interaction can be observed.
            GameSaver.saveData["Player_CurrentHealth"] = "2";
            AudioClip bossMusic = Scenes.Clip("Boss", 90f);
            Load(() =>
            {
                Scenes.Essentials(new Vector3(0f, 0.81f, 0f));
                Scenes.Solid("Ground", 0f, -0.5f, 30f, 1f);
                // The plate sits at x 0, under the player's start, so Interact works without
                // walking; the type name is used as declared.
                Scenes.Stoneplate<LoadLeveltStoneplate>("Gate", new Vector3(0f, 1f, 0f), "Enter?").Set("bossMusic", bossMusic).sceneToLoad = "Tutorial";
            });
            Monologbox box = Find<Monologbox>();

            Tap("Interact");
            // While the prompt is up, player control must be off and health already restored to 5.
            Assert.Equal((true, 5, false), (box.prompt.activeSelf, Player.GetComponent<PlayerHealth>().Health, CustomInput.CanControl()));

            box.PromptedWithYes(false);
            Engine.RunSeconds(1.5f);
            Assert.Equal((false, false, true, "Test"), (box.prompt.activeSelf, BoxOpen(), CustomInput.CanControl(), SceneManager.GetActiveScene().name));

            Tap("Interact");
            box.PromptedWithYes(true);
            Engine.RunFrames(2);
            // Within two frames of "yes", the healed health is written to saveData and the HUD
            // fade-in is triggered, before the scene changes.
            Assert.Equal(("5", true), (GameSaver.saveData["Player_CurrentHealth"], Find<HUD>().fadeAC.IsTriggerSet("FadeIn")));
            Engine.RunSeconds(1f);
            AudioSource music = Find<MusicPlayer>().GetComponent<AudioSource>();
            Assert.Equal(("Tutorial", bossMusic, true, true), (SceneManager.GetActiveScene().name, music.clip, music.loop, music.isPlaying));
        }

        private static bool BoxOpen()
        {
            // Whether the box is open is read from its Animator flag, not from the background
            // object.
            return Find<Monologbox>().GetComponent<Animator>().GetBool("isBoxActive");
        }
    }
}
