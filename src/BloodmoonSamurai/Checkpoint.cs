/*
 * Saves the game when the player presses Interact inside this trigger. Enter and exit show and
 * hide the input prompt. Update polls the button only while the player is flagged as being in
 * range. Interact records the spawn checkpoint, then the player's stats, and only then writes the
 * save, so the save contains both.
 */
using UnityEngine;

namespace BloodmoonSamurai
{
    public class Checkpoint : Interactable
    {
        public GameObject askForInputText;
        private bool playerInRange;

        private void Update()
        {
            if(!playerInRange)
                return;

            if (Input.GetButtonDown("Interact"))
                Interact();
        }

        private void OnTriggerStay2D(Collider2D p_Collider)
        {
            if (p_Collider.CompareTag("Player"))
                playerInRange = true;
        }

        private void OnTriggerEnter2D(Collider2D p_Collider)
        {
            if (p_Collider.CompareTag("Player"))
            {
                DisplayHUD(true);
            }
        }

        private void OnTriggerExit2D(Collider2D p_Collider)
        {
            if (p_Collider.CompareTag("Player"))
            {
                playerInRange = false;
                DisplayHUD(false);
            }
        }

        public override void Interact()
        {
            // The order matters: checkpoint and stats are stored in the save data before
            // GameSaver.SaveGame writes it.
            FindObjectOfType<PlayerSpawner>().SetCheckpoint();
            FindObjectOfType<Player>().SaveStats();
            GameSaver.SaveGame();
        }

        private void DisplayHUD(bool p_Active)
        {
            askForInputText.SetActive(p_Active);
        }
    }
}
