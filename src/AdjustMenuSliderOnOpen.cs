using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class AdjustMenuSliderOnOpen : MonoBehaviour {
    [SerializeField]
    private Slider sfxSlider;
    [SerializeField]
    private Slider musicSlider;
    [SerializeField]
    private Toggle fullScreenToggle;
    [SerializeField]
    private Dropdown qualityDropdown;
    [SerializeField]
    private Dropdown resolutionDropdown;
    [SerializeField]
    private AudioMixer audioMixer;

    private void OnEnable() {
        float val;
        audioMixer.GetFloat("sfxVolume", out val);
        sfxSlider.value = val;

        float val2;
        audioMixer.GetFloat("musicVolume", out val2);
        musicSlider.value = val2;

        fullScreenToggle.isOn = Screen.fullScreen;

        Cursor.visible = true;
    }

    private void OnDisable() {
        Cursor.visible = false;
    }
}
