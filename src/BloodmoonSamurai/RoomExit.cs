/*
 * A trigger exit that runs the Exit coroutine when the player enters it or Interact is called. The
 * coroutine turns input off, makes the player invincible, saves stats and fades the HUD. After
 * waiting fadeAnimTime it restores input and vulnerability, stores exitID in Room and loads the
 * scene. The destination Room spawns the player at its RoomExit with the same exitID, so linked
 * exits must share an ID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BloodmoonSamurai {

    public class RoomExit : Interactable {

        [Tooltip("The spawnpoint when entering the room")]
        public Transform spawnpoint;
        public string exitTo;
        public int exitID;
        public bool spawnOnGround = true;

        [Tooltip("The animationtime of the fadein")]
        public float fadeAnimTime = 1f;

        public Vector3 GetSpawnpoint() {
            return spawnpoint.transform.position;
        }

        private void OnTriggerEnter2D(Collider2D p_Collider) {
            if (p_Collider.CompareTag("Player")) {
                Interact();
            }
        }

        public override void Interact() {
            StartCoroutine(Exit());
        }

        public IEnumerator Exit() {
            CustomInput.DisableInput();
            FindObjectOfType<PlayerHealth>().SetInvicibillity(true);
            FindObjectOfType<Player>().SaveStats();
            FindObjectOfType<HUD>().FadeIn(fadeAnimTime);
            // WaitForSeconds uses scaled time, so this wait follows Time.timeScale.
            yield return new WaitForSeconds(fadeAnimTime);
            FindObjectOfType<PlayerHealth>().SetInvicibillity(false);
            CustomInput.EnableInput();
            Room.SetExitID(exitID);
            LoadScene();
        }

        private void LoadScene() {
            // Exits to "Start" go to the alternate scene instead, once the saved flag converts to
            // true.
            if (GameSaver.saveData.ContainsKey("SecondStart_Enterable") && System.Convert.ToBoolean(GameSaver.saveData["SecondStart_Enterable"]) && exitTo == "Start") {
                SceneManager.LoadScene("SeccondStartBoss");
            } else {
                SceneManager.LoadScene(exitTo);
            }
        }
    }
}
