/*
 * Binds the settings and pause menu UI to engine settings, scene loading and save deletion. Start
 * fills the resolution dropdown from the display's supported resolutions and selects the entry
 * that matches the current screen size. It may also focus the first menu element. Menu buttons
 * call the public methods: ActivateScreen swaps the shown panel for the one passed earlier to
 * SetNextScreen, and the slider, toggle and dropdown callbacks write straight into the AudioMixer,
 * QualitySettings and Screen. The static resolutions array is shared across instances and is the
 * table that SetResolution indexes into.
 */
using BloodmoonSamurai;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Audio;

public class ButtonLogic : MonoBehaviour
{
    /// <summary>
    /// Must expose the parameters "sfxVolume" and "musicVolume" that the volume callbacks write to.
    /// </summary>
    public AudioMixer audioMixer;
    /// <summary>
    /// Filled in Start in the same order as the dropdown options, so a dropdown index is also an
    /// index into this array.
    /// </summary>
    public static Resolution[] resolutions;
    public Dropdown resolutionDropdown;

    public EventSystem eventSystem;
    public GameObject selectedObject;
    public GameObject nextScreen = null;
    public GameObject currentScreen = null;

    private bool buttonSelected;

    private int currentResolutionIndex;

    private void Start()
    {
        if (selectedObject.activeInHierarchy)
        {
            // Autoselection only runs when the element to focus is active in the hierarchy.
            AutoselectElement();
        }

        resolutions = Screen.resolutions;
        resolutionDropdown.ClearOptions();

        List<string> options = new List<string>();

        for (int i = 0; i < resolutions.Length; i++)
        {
            string option = resolutions[i].width + "x" + resolutions[i].height;
            options.Add(option);

            // Sizes that appear more than once (for example 1920x1080 at several refresh rates)
            // overwrite the index each time, so the last matching entry is the one selected.
            if (resolutions[i].width == Screen.currentResolution.width &&
                resolutions[i].height == Screen.currentResolution.height)
            {
                currentResolutionIndex = i;
            }
        }

        resolutionDropdown.AddOptions(options);
        resolutionDropdown.value = currentResolutionIndex;
        resolutionDropdown.RefreshShownValue();
    }

    public void DeleteSaveFiles()
    {
        GameSaver.DeleteSavegame();
    }

    public void GoToMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
        FindObjectOfType<MusicPlayer>().StartCoroutine(FindObjectOfType<MusicPlayer>().FadeOutMusic(2f));
        // timeScale is global and survives scene loads, so normal speed is restored here.
        Time.timeScale = 1f;
    }

    public void SetNextScreen(GameObject screen)
    {
        this.nextScreen = screen;
    }

    public void ActivateScreen()
    {
        // currentScreen must be set before the first call, and SetNextScreen must have run, or
        // these lines dereference null.
        currentScreen.SetActive(false);
        nextScreen.SetActive(true);
        // Recording the new panel here is what lets the next ActivateScreen call hide it.
        this.currentScreen = nextScreen;
        AutoselectElement();

        Cursor.visible = true;
    }

    public void LoadGame()
    {
        PlayerSpawner.SpawnAtCheckpoint();
    }

        public void Quit()
        {
            Application.Quit();
        }

        public void AdjustSfxVolume(float sfxVolume)
        {
            // The slider value is passed through unchanged, so the slider range must match the
            // range the mixer parameter expects.
            audioMixer.SetFloat("sfxVolume", sfxVolume);
        }

        public void AdjustMusicVolume(float musicVolume)
        {
            audioMixer.SetFloat("musicVolume", musicVolume);
        }

        public void SetQualityLevel(int qualityLevel)
        {
            QualitySettings.SetQualityLevel(qualityLevel);
        }

        public void SetFullScreen(bool isFullscreen)
        {
            Screen.fullScreen = isFullscreen;
        }

        public void SetResolution(int resolutionIndex)
        {
            Resolution resolution = resolutions[resolutionIndex];
            // The current fullscreen flag is kept, so changing resolution never toggles the window
            // mode.
            Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
        }

        public void AutoselectElement()
        {
            // FindGameObjectsWithTag returns only active objects, so at least one active element
            // with this tag is required; the last one found is focused.
            if (!eventSystem.alreadySelecting)
                eventSystem.SetSelectedGameObject(GameObject.FindGameObjectsWithTag("FirstMenuScreenElement")[GameObject.FindGameObjectsWithTag("FirstMenuScreenElement").Length-1]);
        } 
}
