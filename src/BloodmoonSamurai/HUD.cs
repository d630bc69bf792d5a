/*
 * Drives the screen-fade animator and the in-game pause menu. The Cancel button toggles the menu;
 * if the quit confirmation is open, it closes the confirmation and returns to the menu instead.
 * Opening the menu disables player control and freezes time with timeScale 0. Closing restores
 * both, but only if no dropdown list was open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BloodmoonSamurai {
    public class HUD : MonoBehaviour {

        public Animator fadeAC;
        [SerializeField]
        private GameObject ingameMenu;
        [SerializeField]
        private GameObject quitConfirmation;
        [SerializeField]
        private ButtonLogic btnLogic;

        protected readonly int hashHitflashPara = Animator.StringToHash("Hitflash");
        protected readonly int hashFadeOutPara = Animator.StringToHash("FadeOut");
        protected readonly int hashFadeInPara = Animator.StringToHash("FadeIn");

        public void FadeIn(float p_FadeTime) {
            fadeAC.SetTrigger(hashFadeInPara);
            // Animator speed is the inverse of the fade time, so a 0.5 s fade plays at double
            // speed; the speed stays in effect for later fades and hitflashes.
            fadeAC.speed = 1f / p_FadeTime;
        }

        public void FadeOut() {
            fadeAC.SetTrigger(hashFadeOutPara);
        }

        public void Hitflash() {
            fadeAC.SetTrigger(hashHitflashPara);
        }

        private void Update() {
            if (Input.GetButtonDown("Cancel")) {
                if (quitConfirmation.activeInHierarchy) {
                    quitConfirmation.SetActive(false);
                    // The button logic is pointed back at the menu screen before the menu is
                    // enabled again.
                    btnLogic.SetNextScreen(ingameMenu);
                    EnableMenu();
                } else {
                    if (!ingameMenu.activeSelf) {
                        EnableMenu();
                    } else {
                        DisableMenu();
                    }
                }
            }
        }

        public void EnableMenu() {
            ingameMenu.SetActive(true);
            btnLogic.AutoselectElement();
            CustomInput.DisableInput();
            Time.timeScale = 0;
            btnLogic.AutoselectElement();
        }

        public void DisableMenu() {
            bool activeDropdown = false;
            foreach (var dropdownGO in ingameMenu.GetComponentsInChildren<Dropdown>()) {
                // An open Dropdown adds its list as its last child named "Dropdown List". If any
                // list was open, this press only closes the lists and the menu stays up.
                activeDropdown |= dropdownGO.transform.GetChild(dropdownGO.transform.childCount - 1).name == "Dropdown List";
                dropdownGO.Hide();
            }

            if (!activeDropdown) {
                ingameMenu.SetActive(false);
                CustomInput.EnableInput();
                Time.timeScale = 1;
            }
        }
    }
}
