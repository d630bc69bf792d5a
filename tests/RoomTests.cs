/*
 * Walks the player through room exits and checks what arrives in the target scene: the active
 * scene, the spawn position, the saved health and the one surviving music player. Each test
 * registers or loads small scenes built with Level and Exit, holds the horizontal axis to walk
 * into a trigger, then runs the engine for a fixed time before asserting. Arrival position comes
 * from the spawnpoint of the exit in the target scene whose ID matches the exit that was used.
 */
using System.Linq;
using BloodmoonSamurai;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class RoomTests : GameTest
    {
        [Fact]
        public void ExitLoadsTargetRoomAtSpawnpointOfMatchingExit()
        {
            AudioClip caveMusic = Scenes.Clip("CaveMusic", 60f);
            // Cave has two exits: ID 2 spawns at x 7 and ID 1 spawns at x -7, so the asserted x of
            // 7 shows the spawnpoint was chosen by matching ID.
            Engine.RegisterScene("Cave", () =>
            {
                Level(10f, "Test", 2, 7f);
                Exit(-10f, "Test", 1, -7f);
                GameObject change = Scenes.New("MusicChange");
                // Placed at the ID-2 spawnpoint (x 7, y 1), so the player is already inside this
                // trigger on arrival and the music change fires without further walking.
                change.transform.position = new Vector3(7f, 1f, 0f);
                change.AddComponent<BoxCollider2D>().isTrigger = true;
                change.AddComponent<ChangeMusicOnEnter>().Set("newMusic", caveMusic);
            });
            Load(() => Level(3f, "Cave", 2, 0f));
            MusicPlayer music = Find<MusicPlayer>();

            // The player starts at x 0 and the start scene's exit sits at x 3, so walking right
            // for this long reaches it.
            Hold("Horizontal", 1f, 0.6f);
            Engine.RunSeconds(1f);

            Assert.Equal("Cave", SceneManager.GetActiveScene().name);
            Assert.Equal(7f, Player.transform.position.x, 2);
            Assert.Equal("5", GameSaver.saveData["Player_CurrentHealth"]);
            // Cave is built with the same Essentials helper as the start scene, so these checks
            // require that only the pre-existing player survives the load.
            Assert.Same(music, Assert.Single(Object.FindObjectsOfType<MusicPlayer>()));
            Assert.Single(GameObject.FindGameObjectsWithTag("MusicPlayer"));
            Assert.Same(caveMusic, music.GetComponent<AudioSource>().clip);
        }

        [Fact]
        public void ExitToStartLeadsToSecondStartBossOnceReleased()
        {
            Engine.RegisterScene("SeccondStartBoss", () => Level(-10f, "Test", 1, 0f));
            Load(() =>
            {
                Level(3f, "Start", 0, 0f);
                GameObject release = Scenes.New("Release");
                // At x 1.5 the release trigger lies between the player at x 0 and the exit at x 3,
                // so it fires before the exit does.
                release.transform.position = new Vector3(1.5f, 1f, 0f);
                release.AddComponent<BoxCollider2D>().isTrigger = true;
                release.AddComponent<InteractOnPlayerEnter>().interactables = new Interactable[] { release.AddComponent<ReleaseBossSceneOnInteraction>() };
            });

            Hold("Horizontal", 1f, 0.6f);
            Engine.RunSeconds(1f);

            // The exit's target is "Start", so arriving here instead shows the release changed the
            // destination; the scene name is spelled as registered.
            Assert.Equal("SeccondStartBoss", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void RoomMakesMusicPlayerFadesItOutBeforeBossAndFadesMusicInAgain()
        {
            Engine.RegisterScene("Boss", () =>
            {
                Level(-3f, "Test", 1, 0f);
                Find<Room>().Set("isPreBossRoom", true);
            });
            Load(() =>
            {
                Level(3f, "Boss", 1, 0f);
                // Leaves only one tagged music player active in the start scene before the test
                // captures it.
                GameObject.FindGameObjectsWithTag("MusicPlayer").Last().SetActive(false);
            });
            AudioSource music = Find<MusicPlayer>().GetComponent<AudioSource>();
            Assert.True(music.isPlaying);

            Hold("Horizontal", 1f, 0.6f);
            Engine.RunSeconds(5f);
            // After the fade into the pre-boss room, the same source must be silent and cleared.
            Assert.Equal((0f, null), (music.volume, music.clip));

            // Walking left reaches the Boss scene's exit at x -3, which leads back to "Test".
            Hold("Horizontal", -1f, 0.6f);
            Engine.RunSeconds(1f);
            // One second in, the volume must be partway up, which shows a fade rather than a jump.
            Assert.InRange(music.volume, 0.1f, 0.9f);
            Engine.RunSeconds(2f);
            Assert.Equal((1f, true), (music.volume, music.isPlaying));
        }

        private static void Level(float p_ExitX, string p_To, int p_ExitID, float p_SpawnX)
        {
            // Ground is centred at y -0.5 with height 1, so its top is at y 0, and its width of 40
            // spans x -20 to 20.
            Scenes.Essentials(new Vector3(0f, 0.81f, 0f));
            Scenes.Solid("Ground", 0f, -0.5f, 40f, 1f);
            Exit(p_ExitX, p_To, p_ExitID, p_SpawnX);
        }

        private static void Exit(float p_X, string p_To, int p_ExitID, float p_SpawnX)
        {
            GameObject go = Scenes.New("Exit" + p_ExitID);
            go.transform.position = new Vector3(p_X, 1.5f, 0f);
            go.AddComponent<BoxCollider2D>().isTrigger = true;
            RoomExit exit = go.AddComponent<RoomExit>();
            exit.exitTo = p_To;
            exit.exitID = p_ExitID;
            // Half a second of fade keeps each transition well inside the one-second runs the
            // tests use.
            exit.fadeAnimTime = 0.5f;
            // The spawnpoint is its own object, so it can sit apart from the exit trigger.
            exit.spawnpoint = Scenes.New("Spawnpoint").transform;
            exit.spawnpoint.position = new Vector3(p_SpawnX, 1f, 0f);
        }
    }
}
