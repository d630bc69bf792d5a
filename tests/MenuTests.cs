/*
 * Menu tests load the main menu scene and drive its ButtonLogic directly: filling resolutions and
 * writing audio, quality, screen and quit settings, switching to the settings panel, and deleting
 * saves. Assertions read the mixer, Screen, QualitySettings, the cursor, the event system's
 * selected object and the save folder prepared by GameTest.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MenuTests : GameTest
    {
        [Fact]
        public void MainMenuFillsResolutionsAndWritesSettings()
        {
            Load("MainMenu");
            ButtonLogic menu = Find<ButtonLogic>();

            // Each option's text must be width "x" height, in the same order as
            // Screen.resolutions.
            Assert.Equal(Screen.resolutions.Select(r => r.width + "x" + r.height), menu.resolutionDropdown.options.Select(o => o.text));
            Assert.Equal(2, menu.resolutionDropdown.value);
            Assert.Equal("LoadGameButton", Find<EventSystem>().currentSelectedGameObject.name);

            menu.AdjustSfxVolume(-30f);
            menu.AdjustMusicVolume(-5f);
            menu.SetQualityLevel(2);
            menu.SetFullScreen(false);
            // Index 0 is expected to give a width of 1280, and SetFullScreen(false) to leave the
            // screen windowed.
            menu.SetResolution(0);
            menu.audioMixer.GetFloat("sfxVolume", out float sfx);
            menu.audioMixer.GetFloat("musicVolume", out float music);
            Assert.Equal((-30f, -5f), (sfx, music));
            Assert.Equal(2, QualitySettings.GetQualityLevel());
            Assert.Equal((1280, false), (Screen.currentResolution.width, Screen.fullScreen));

            menu.Quit();
            // Quit only sets the engine's flag; the test process keeps running.
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void SettingsPanelShowsMixerAndCursorWhileOpen()
        {
            Load("MainMenu");
            ButtonLogic menu = Find<ButtonLogic>();
            GameObject main = menu.currentScreen;
            // The settings panel is found by name among the siblings of the current screen.
            GameObject settings = Child(main.transform.parent, "SettingsPanel");
            // Hidden first so that the panel showing it can be observed.
            Cursor.visible = false;

            // SetNextScreen only records the target; ActivateScreen performs the switch.
            menu.SetNextScreen(settings);
            menu.ActivateScreen();

            Assert.False(main.activeSelf);
            Assert.True(Cursor.visible);
            Assert.Equal("BackButton", Find<EventSystem>().currentSelectedGameObject.name);
            // The first two sliders are expected to show the mixer's sfx and music values as -10
            // and -20.
            Assert.Equal(-10f, settings.GetComponentsInChildren<Slider>()[0].value);
            Assert.Equal(-20f, settings.GetComponentsInChildren<Slider>()[1].value);
            Assert.True(settings.GetComponentsInChildren<Toggle>()[0].isOn);

            // Deactivating the panel by hand must hide the cursor again.
            settings.SetActive(false);
            Assert.False(Cursor.visible);
        }

        [Fact]
        public void DeleteSaveFilesRemovesTheSave()
        {
            GameSaver.saveData["Player_Dash"] = "True";
            // Writes the save file to saveFolder, since GameTest points the save path there.
            GameSaver.SaveGame();
            Load("MainMenu");

            Find<ButtonLogic>().DeleteSaveFiles();

            Assert.False(File.Exists(Path.Combine(saveFolder, "playerStats.dat")));
            Assert.Empty(GameSaver.saveData);

            GameSaver.saveData["Tutorial_Pickup_DashPickup"] = "True";
            // A second delete with no file on disk must still clear the in-memory map.
            Find<ButtonLogic>().DeleteSaveFiles();
            Assert.Empty(GameSaver.saveData);
        }

        private static GameObject Child(Transform p_Parent, string p_Name)
        {
            // Searches direct children only and returns the first match, or null when none
            // matches.
            for (int i = 0; i < p_Parent.childCount; i++)
            {
                if (p_Parent.GetChild(i).name == p_Name)
                    return p_Parent.GetChild(i).gameObject;
            }
            return null;
        }
    }
}
