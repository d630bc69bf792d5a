/*
 * Tracks where the player reappears, using a per-object spawnpoint and a static checkpoint
 * position and scene that outlive scene loads. Respawn fades out, heals, saves stats and reloads
 * the checkpoint scene. The static respawning flag then tells the next Start to wait until the end
 * of the frame and place the player at the checkpoint. SpawnAtCheckpoint loads the saved scene
 * from the menu and flags Player.ApplyStats to spawn there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


namespace BloodmoonSamurai
{
    public class PlayerSpawner : MonoBehaviour
    {
        public Vector3 Spawnpoint { get; private set; }
        /// <summary>
        /// Static, so a checkpoint set before a scene load is still there for the spawner in the
        /// newly loaded scene.
        /// </summary>
        static Vector3 checkpointPos;
        static string checkpointScene = null;

        // Used to reset static
        private static bool respawning;

        public float fadeAnimTime = 1;

        void Start()
        {
            // Set by Respawn before the reload and cleared here, so only the first Start after a
            // respawn takes this path.
            if (respawning)
            {
                respawning = false;
                StartCoroutine(LateRespawn());
            }
            else
            {
                SetNewSpawnpoint();   // If no checkpoint was reached it is set to the players initial position
                // Null only until a checkpoint exists, so the first scene's starting position
                // becomes the checkpoint.
                if (checkpointScene == null)
                    SetCheckpoint();
            }
        }

        IEnumerator LateRespawn()
        {
            // Waiting until the end of the frame lets other objects' Start methods run before the
            // player is placed.
            yield return new WaitForEndOfFrame();
            SetNewSpawnpoint(checkpointPos);
            GetComponent<Player>().Spawn();
        }

        public void Spawn(bool p_SpawnOnGround = true)
        {
            Vector3 spawnPos = Spawnpoint;

            if(p_SpawnOnGround)
            {
                // A mid-air spawnpoint is dropped onto the ground below it; if no ground is found
                // within range, the position becomes the origin.
                spawnPos = GetComponent<PlayerCharacter2D>().GetGroundedPosition(Spawnpoint);            // Gets position below the spawnpoint where the player is grounded
            }

            GetComponent<Player>().Teleport(spawnPos);          // Teleports player to spawnpoint

            // transform.position is read after Teleport, so the camera jumps to where the player
            // now is.
            FindObjectOfType<MainCamera>().Teleport(transform.position);         // Teleports the camera after the player has moved
        }

        public void Respawn()
        {
            respawning = true;
            StartCoroutine(InternalRespawn());
        }

        public static void SpawnAtCheckpoint()
        {
            if(GameSaver.saveData.ContainsKey(Player.CreateKey("CheckpointScene")))
            {
                checkpointScene = GameSaver.saveData[Player.CreateKey("CheckpointScene")];
                Player.isLoadingFromMenu = true;
                SceneManager.LoadScene(checkpointScene);
            }
            else
            {
                // With no saved checkpoint scene, the game starts in the Tutorial scene.
                SceneManager.LoadScene("Tutorial");
            }
        }

        IEnumerator InternalRespawn()
        {
            CustomInput.DisableInput();
            FindObjectOfType<HUD>().FadeIn(fadeAnimTime);
            yield return new WaitForSeconds(fadeAnimTime);
            GetComponent<PlayerHealth>().HealAll();
            // Healing and saving before the reload means the next scene's Player and PlayerHealth
            // read full health and the current skills from the save data.
            GetComponent<Player>().SaveStats();
            CustomInput.EnableInput();
            SceneManager.LoadScene(checkpointScene);
        }

        public void SetNewSpawnpoint()
        {
            Spawnpoint = transform.position;
        }

        public void SetNewSpawnpoint(Vector3 p_NewSpawnpoint)
        {
            Spawnpoint = p_NewSpawnpoint;
        }

        public void SetCheckpoint()
        {
            SetNewSpawnpoint();
            checkpointPos = transform.position;
            checkpointScene = SceneManager.GetActiveScene().name;
        }

        public void SetCheckpoint(Vector3 p_Pos, string p_SceneName)
        {
            checkpointPos = p_Pos;
            checkpointScene = p_SceneName;
        }

        public Vector3 GetCheckpointPos()
        {
            return checkpointPos;
        }

        public string GetCheckpointScene()
        {
            return checkpointScene;
        }

        public static bool IsRespawning()
        {
            return respawning;
        }
    }
}
