/*
 * Per-scene setup: it places the player at the entry that matches the exit they left through,
 * restores input and time, and manages the music. Its static fields carry state across scene
 * loads. A RoomExit sets lastExitID before loading, and each Room's Awake refreshes sceneName for
 * CreateKey.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BloodmoonSamurai {
    public class Room : MonoBehaviour {

        static string sceneName;
        static int lastExitID = 0;

        [SerializeField]
        bool isPreBossRoom = false;

        [SerializeField]
        AudioClip defaultMusic;

        [SerializeField]
        GameObject altMusicPlayer;

        private void Awake() {
            sceneName = SceneManager.GetActiveScene().name;
        }

        private void Start() {
            // Makes sure a MusicPlayer exists before the lookup below.
            if (FindObjectOfType<MusicPlayer>() == null) {
                Instantiate(altMusicPlayer);
            }

            MusicPlayer musicPlayer = FindObjectOfType<MusicPlayer>();
            Enter();
            Time.timeScale = 1f;
            Cursor.visible = false;
            CustomInput.EnableInput();
            // Pre-boss rooms fade the music out over 2 seconds. Other rooms start defaultMusic
            // only when nothing is playing, so the music carries on across rooms.
            if (isPreBossRoom) {
                musicPlayer.StartCoroutine(musicPlayer.FadeOutMusic(2f));
            } else if (!musicPlayer.GetComponent<AudioSource>().isPlaying) {
                musicPlayer.ChangeMusic(defaultMusic);
            }
        }

        public static void SetExitID(int p_ExitID) {
            lastExitID = p_ExitID;
        }
        void Enter() {
            // Spawns the player at every RoomExit whose exitID matches; if none matches, the
            // player is not spawned here.
            foreach (var item in FindObjectsOfType<RoomExit>()) {
                if (item.exitID == lastExitID) {
                    FindObjectOfType<PlayerSpawner>().SetNewSpawnpoint(item.GetSpawnpoint());
                    FindObjectOfType<PlayerSpawner>().Spawn(item.spawnOnGround);
                }
            }
        }

        public static string CreateKey(string p_ObjectAndID) {
            // Prefixes keys with the current scene, so scene A and "X_1" give "A_X_1", and objects
            // in different scenes keep separate save entries.
            return sceneName + "_" + p_ObjectAndID;
        }
    }
}
