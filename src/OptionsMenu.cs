/*
 * Sets the music and SFX sliders and the rumble, dim-background and manual-rush toggles from the
 * stored options asset once, at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsMenu : MonoBehaviour
{
    [Header("Options")]
    [SerializeField] private OptionsSO optionsSO;
    
    [Header("Components")]
    [SerializeField] private Slider musicSlider;
    [SerializeField] private Slider sfxSlider;
    [SerializeField] private Toggle rumbleToggle;
    [SerializeField] private Toggle dimBGToggle;
    [SerializeField] private Toggle manualRushToggle;

    private void Start()
    {
        InitializeOptionsMenu();
    }

    private void InitializeOptionsMenu()
    {
        // These lines only read the asset; nothing in this class writes values back.
        musicSlider.value = optionsSO.GetMusicVolume();
        sfxSlider.value = optionsSO.GetSFXVolume();
        rumbleToggle.isOn = optionsSO.ControllerRumbleOn;
        dimBGToggle.isOn = optionsSO.DimBackgroundOn;
        manualRushToggle.isOn = optionsSO.ManualRushMode;
    }
}
