/*
 * Checks what reaches persistent storage. The checkpoint saves only when Interact is pressed while
 * its prompt is showing. A killed enemy is remembered for the scene it died in.
 */
using System.IO;
using BloodmoonSamurai;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SaveTests : GameTest
    {
        [Fact]
        public void CheckpointWritesCheckpointAndStatsToTheSaveFile()
        {
            LoadFlat(() => Scenes.Checkpoint("Checkpoint", new Vector3(4f, 1.5f, 0f)));
            Hold("Horizontal", 1f, 0.7f);
            Engine.RunSeconds(0.2f);
            Assert.True(Find<Checkpoint>().askForInputText.activeSelf);

            Tap("Interact");
            // Clearing the in-memory dictionary before LoadData makes the following asserts read
            // values from disk, not leftovers.
            GameSaver.saveData.Clear();
            GameSaver.LoadData();

            Assert.Equal("Test", GameSaver.saveData["Player_CheckpointScene"]);
            Assert.Equal(Player.transform.position.x.ToString(), GameSaver.saveData["Player_CheckpointPosX"]);
            Assert.Equal("5", GameSaver.saveData["Player_MaxHealth"]);
        }

        [Fact]
        public void CheckpointIgnoresInteractOutsideAndHidesPromptOnExit()
        {
            LoadFlat(() => Scenes.Checkpoint("Checkpoint", new Vector3(4f, 1.5f, 0f)));
            Tap("Interact");
            Hold("Horizontal", 1f, 0.7f);
            // Walking back left leaves the checkpoint zone, so the second Interact happens outside
            // it.
            Hold("Horizontal", -1f, 1f);
            Tap("Interact");

            Assert.False(Find<Checkpoint>().askForInputText.activeSelf);
            // Neither Interact, outside the zone before and after the visit, may create the stats
            // file.
            Assert.False(File.Exists(Path.Combine(saveFolder, "playerStats.dat")));
        }

        [Fact]
        public void KilledEnemyStaysDeadOnReloadOfItsOwnSceneOnly()
        {
            // Health is 1 and the crawler stands at x 1.4, next to the player, so a single attack
            // kills it.
            LoadFlat(() => Scenes.Crawler("Crawler", new Vector3(1.4f, 0.51f, 0f)).GetComponent<CharacterHealth>().maxHealth = 1);
            Tap("Attack");
            Engine.RunSeconds(1f);

            Load("Test");
            Assert.Null(Find<Crawler>());
            // Tutorial has its own crawler, which must still spawn.
            Load("Tutorial");
            Assert.NotNull(Find<Crawler>());
        }
    }
}
