/*
 * Checks the main menu's LoadGame: with a save it resumes the saved scene at the checkpoint, and
 * without one it starts the Tutorial scene at x 0.
 */
using BloodmoonSamurai;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class ContinueTests : GameTest
    {
        [Fact]
        public void LoadGameContinuesAtTheSavedCheckpoint()
        {
            Load(() =>
            {
                Scenes.Essentials(new Vector3(0f, 0.81f, 0f));
                Scenes.Solid("Ground", 0f, -0.5f, 40f, 1f);
                Scenes.Pickup<PickupSkill>("DashPickup", new Vector3(3f, 0.75f, 0f)).mySkill = PickupSkill.Skill.Dash;
                Scenes.Checkpoint("Checkpoint", new Vector3(6f, 1.5f, 0f));
            });
            // Walks right over the dash pickup toward the checkpoint at x 6; savedX is the
            // position when Interact is tapped there.
            Hold("Horizontal", 1f, 1f);
            Engine.RunSeconds(0.5f);
            Tap("Interact");
            float savedX = Player.transform.position.x;
            Tap("Cancel");
            Find<HUD>().GetComponent<ButtonLogic>().GoToMainMenu();
            Engine.RunFrames(2);
            // Clearing the in-memory data and reloading it means the resumed state must come from
            // the stored save.
            GameSaver.saveData.Clear();
            GameSaver.LoadData();

            Find<ButtonLogic>().LoadGame();
            Engine.RunFrames(2);

            Assert.Equal("Test", SceneManager.GetActiveScene().name);
            Assert.Equal(savedX, Player.transform.position.x, 2);
            Assert.True(Player.dash.CanUse);
            // After the menu, LoadGame must also restore normal time, control and a hidden cursor.
            Assert.Equal((1f, true, false), (Time.timeScale, CustomInput.CanControl(), Cursor.visible));
        }

        [Fact]
        public void LoadGameWithoutSaveStartsTheTutorial()
        {
            Load("MainMenu");

            Find<ButtonLogic>().LoadGame();
            Engine.RunFrames(2);

            Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
            Assert.Equal(0f, Player.transform.position.x, 2);
        }
    }
}
