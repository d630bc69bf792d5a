/*
 * Loads the MainMenu scene when the Cancel button is pressed; LoadMenu is public so other code can
 * trigger the same load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using BloodmoonSamurai;

public class Sequence : MonoBehaviour {

    private void Update() {
        if (Input.GetButtonDown("Cancel")) {
            LoadMenu();
        }
    }

    public void LoadMenu() {
        SceneManager.LoadScene("MainMenu");
    }
}
