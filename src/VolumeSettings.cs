/*
 * Applies the two slider values to the audio mixer as decibels and saves them in PlayerPrefs. On
 * Start, the slider defaults are stored when no music key exists yet; otherwise the saved values
 * are loaded back into the sliders and reapplied.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class VolumeSettings : MonoBehaviour
{
    public AudioMixer audioMixer;
    public Slider musicSlider;
    public Slider SFXSlider;


    private void Start()
    {
        // Only the music key is checked; both volumes are set or loaded together.
        if (!PlayerPrefs.HasKey("musicVolume"))
        {
            SetMusicVolume();
            SetSFXVolume();
        }
        else
        {
            LoadVolume();
        }
        
    }

    public void SetMusicVolume()
    {
        var volume = musicSlider.value;
        // Linear volume becomes decibels: 1 gives 0 dB, and 0.5 gives about -6 dB.
        audioMixer.SetFloat("Music", Mathf.Log10(volume) * 20);
        PlayerPrefs.SetFloat("musicVolume", volume);
    }
    
    public void SetSFXVolume()
    {
        var volume = SFXSlider.value;
        audioMixer.SetFloat("SFX", Mathf.Log10(volume) * 20);
        PlayerPrefs.SetFloat("SFXVolume", volume);
    }

    private void LoadVolume()
    {
        musicSlider.value = PlayerPrefs.GetFloat("musicVolume");
        SFXSlider.value = PlayerPrefs.GetFloat("SFXVolume");
        
        SetMusicVolume();
        SetSFXVolume();
    }
}
