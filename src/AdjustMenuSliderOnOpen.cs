/*
 * Each time the menu object is enabled, its volume sliders and full-screen toggle are set from the
 * audio mixer and current screen state, and the cursor is shown. The cursor is hidden again when
 * the object is disabled.
 */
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
        float sfxVolume;
        audioMixer.GetFloat("sfxVolume", out sfxVolume);
        // The slider takes the raw mixer parameter value, so the slider's range must match the
        // range of that exposed parameter.
        sfxSlider.value = sfxVolume;

        float musicVolume;
        audioMixer.GetFloat("musicVolume", out musicVolume);
        musicSlider.value = musicVolume;

        fullScreenToggle.isOn = Screen.fullScreen;

        Cursor.visible = true;
    }

    private void OnDisable() {
        Cursor.visible = false;
    }
}
