/*
 * Pause tests drive the in-level pause menu with Cancel taps: opening and closing pause, an open
 * dropdown and the quit confirmation, returning to the main menu, and Cancel during a cut scene.
 * Assertions read time scale, whether control is allowed, the active scene, music state and the
 * selected button.
 */
using BloodmoonSamurai;
using Example;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class PauseTests : GameTest
    {
        [Fact]
        public void CancelPausesAndMainMenuButtonLeavesTheLevel()
        {
            Load("Tutorial");
            // The HUD's second child is the pause menu.
            GameObject menu = Find<HUD>().transform.GetChild(1).gameObject;
            // Captured before leaving the level so the music state can still be checked
            // afterwards.
            AudioSource music = Find<MusicPlayer>().GetComponent<AudioSource>();

            // Frames still run while time scale is 0, so a second tap can close the menu.
            Tap("Cancel");
            Assert.True(menu.activeSelf);
            Assert.Equal((0f, false), (Time.timeScale, CustomInput.CanControl()));
            Tap("Cancel");
            Assert.False(menu.activeSelf);
            Assert.Equal((1f, true), (Time.timeScale, CustomInput.CanControl()));

            Tap("Cancel");
            Find<HUD>().GetComponent<ButtonLogic>().GoToMainMenu();
            // Five seconds give the scene change time to finish.
            Engine.RunSeconds(5f);

            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Equal(1f, Time.timeScale);
            // Leaving is expected to fade the music to zero volume and stop it.
            Assert.Equal(0f, music.volume);
            Assert.False(music.isPlaying);
        }

        [Fact]
        public void OpenDropdownKeepsMenuOpenAndCancelLeavesQuitConfirmation()
        {
            Load("Tutorial");
            ButtonLogic buttons = Find<HUD>().GetComponent<ButtonLogic>();
            // The third child is the quit confirmation.
            GameObject menu = buttons.currentScreen, quit = buttons.transform.GetChild(2).gameObject;
            Tap("Cancel");

            // With the dropdown open, the first Cancel must only close the dropdown and leave the
            // menu open.
            menu.GetComponentsInChildren<Dropdown>()[0].Show();
            Tap("Cancel");
            Assert.True(menu.activeSelf);
            Tap("Cancel");
            Assert.False(menu.activeSelf);

            Tap("Cancel");
            buttons.SetNextScreen(quit);
            buttons.ActivateScreen();
            Tap("Cancel");
            // Cancel on the quit confirmation returns to the pause menu, still paused, with
            // ResumeButton selected.
            Assert.Equal((true, false), (menu.activeSelf, quit.activeSelf));
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("ResumeButton", Find<EventSystem>().currentSelectedGameObject.name);
        }

        [Fact]
        public void CancelInCutSceneLoadsMainMenuKeepingOneGame()
        {
            Load(() =>
            {
                Scenes.New("Game").AddComponent<Game>();
                Scenes.New("Sequence").AddComponent<Sequence>();
            });
            Game game = Find<Game>();

            Tap("Cancel");

            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            // The same Game instance must survive the scene change, with no second copy.
            Assert.Same(game, Assert.Single(Object.FindObjectsOfType<Game>()));
        }
    }
}
