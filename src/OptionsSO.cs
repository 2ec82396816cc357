/*
 * Loads, applies and saves the player's two audio volumes and three on/off settings through
 * PlayerPrefs. Initialize pushes saved volumes into the mixer and fills the toggle fields; the Set
 * and Toggle methods change the live value and store it at once. Each volume uses one string as
 * both mixer parameter and PlayerPrefs key.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "OptionsSO", menuName = "Scriptable Objects/OptionsSO")]
public class OptionsSO : ScriptableObject
{
    #region Values

    [SerializeField] private AudioMixer audioMixer;

    // Toggles
    private bool controllerRumbleOn;
    private bool dimBackgroundOn;
    private bool manualRushMode;

    // Constants
    private const string MIXER_MUSIC = "Music_Volume";
    private const string MIXER_SFX = "SFX_Volume";
    private const string TOGGLE_RUMBLE = "ControllerRumble";
    private const string TOGGLE_DIMBG = "DimBackground";
    private const string TOGGLE_MANUALRUSH = "ManualRushMode";
    
    #endregion
    
    #region Getters
    
    public bool ControllerRumbleOn => controllerRumbleOn;
    public bool DimBackgroundOn => dimBackgroundOn;
    public bool ManualRushMode => manualRushMode;
    
    #endregion
    
    
    public void Initialize()
    {
        // Music and SFX Volumes
        float volMusic = PlayerPrefs.GetFloat(MIXER_MUSIC, 1.0f);
        float volSFX = PlayerPrefs.GetFloat(MIXER_SFX, 1.0f);

        // Slider values from 0 to 1 become decibels as 20 × log10: 1 gives 0 dB, 0.5 about −6 dB,
        // and anything at or below 0.0001 is held at −80 dB.
        audioMixer.SetFloat(MIXER_MUSIC, Mathf.Log10(Mathf.Max(volMusic, 0.0001f)) * 20);
        audioMixer.SetFloat(MIXER_SFX, Mathf.Log10(Mathf.Max(volSFX, 0.0001f)) * 20);

        // Toggles
        controllerRumbleOn = PlayerPrefs.GetInt(TOGGLE_RUMBLE, 1) == 1;
        dimBackgroundOn = PlayerPrefs.GetInt(TOGGLE_DIMBG, 0) == 1;
        manualRushMode = PlayerPrefs.GetInt(TOGGLE_MANUALRUSH, 0) == 1;
    }

    public void SetMusicVolume(Slider slider)
    {
        float value = Mathf.Max(slider.value, 0.0001f);
        audioMixer.SetFloat(MIXER_MUSIC, Mathf.Log10(value) * 20);
        // The raw slider value is stored, not the clamped one, so GetMusicVolume returns 0 after
        // the slider is set to 0.
        PlayerPrefs.SetFloat(MIXER_MUSIC, slider.value);
    }
    
    public float GetMusicVolume()
    {
        return PlayerPrefs.GetFloat(MIXER_MUSIC, 1.0f);
    }
    
    public void SetSFXVolume(Slider slider)
    {
        float value = Mathf.Max(slider.value, 0.0001f);
        audioMixer.SetFloat(MIXER_SFX, Mathf.Log10(value) * 20);
        PlayerPrefs.SetFloat(MIXER_SFX, slider.value);
    }
    
    public float GetSFXVolume()
    {
        return PlayerPrefs.GetFloat(MIXER_SFX, 1.0f);
    }

    public void ToggleControllerRumble(bool value)
    {
        controllerRumbleOn = value;
        
        PlayerPrefs.SetInt(TOGGLE_RUMBLE, value ? 1 : 0);
    }
    
    public void ToggleDimBackground(bool value)
    {
        dimBackgroundOn = value;
        
        PlayerPrefs.SetInt(TOGGLE_DIMBG, value ? 1 : 0);
    }

    public void ToggleManualRushMode(bool value)
    {
        manualRushMode = value;

        PlayerPrefs.SetInt(TOGGLE_MANUALRUSH, value ? 1 : 0);
    }
}
