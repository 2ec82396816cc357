/*
 * Builds the options submenu on its own canvas. A panel shifted 400 to the right holds two volume
 * sliders, three toggles, and Controls and Back buttons, spaced 60 apart down the panel. The
 * submenu is given the music slider as its starting object; Back closes it and Controls loads the
 * controls submenu in its place. Each slider or toggle change goes to the options asset and, for
 * every control except manual rush, also to VolumeSettings or TogglesController.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// OptionsScene, a submenu over MainMenu: the music and SFX volume sliders with their labels, the
/// rumble, dim background and manual rush toggles, and the way to the controls page. The sliders and
/// toggles feed OptionsSO and their older twins, VolumeSettings and TogglesController.
/// </summary>
public static class OptionsScene
{
    public static void Create(GameAssets a)
    {
        Transform canvas = Common.Canvas("OptionsCanvas");
        var panel = Build.Ui("OptionsPanel", canvas).At(400, 0).transform;

        // Rows step by -60: music sits at 0 and SFX at -60, the toggles at -120, -180 and -240,
        // Controls at -300 and Back at -360.
        Slider music = VolumeSlider("MusicSlider", panel, 0);
        Slider sfx = VolumeSlider("SFXSlider", panel, -60);
        Toggle rumble = Toggle("RumbleToggle", panel, -120, "Controller rumble", true);
        Toggle dim = Toggle("DimBackgroundToggle", panel, -180, "Dim background", false);
        Toggle rush = Toggle("ManualRushToggle", panel, -240, "Manual rush", false);

        // Back is made with no click handler because the submenu that owns CloseButtonHit is only
        // created on the next lines.
        var back = Build.Button("BackButton", panel, null, "Back");
        back.gameObject.At(0, -360);
        MainSubMenu subMenu = Common.SubMenu("OptionsScene", canvas, music.gameObject);
        back.onClick.AddListener(subMenu.CloseButtonHit);
        var controls = Build.Button("ControlsButton", panel, () => subMenu.LoadAnotherSubMenu("ControlsScene"), "Controls");
        controls.gameObject.At(0, -300);
        // The controls are passed to Chain in their top-to-bottom order on the panel.
        Common.Chain(true, music, sfx, rumble, dim, rush, controls, back);

        var go = subMenu.gameObject;
        // OptionsMenu, VolumeSettings and TogglesController all sit on the submenu object and
        // share the same slider and toggle instances.
        go.Add<OptionsMenu>(("optionsSO", a.Options), ("musicSlider", music), ("sfxSlider", sfx),
            ("rumbleToggle", rumble), ("dimBGToggle", dim), ("manualRushToggle", rush));
        var volume = go.Add<VolumeSettings>(("audioMixer", a.Mixer), ("musicSlider", music), ("SFXSlider", sfx));
        var toggles = go.Add<TogglesController>(("vibrateToggle", rumble), ("dimToggle", dim));

        // Each slider listener ignores the float it receives and passes the slider itself, or
        // calls a method with no arguments. The options asset listener is added first, so it runs
        // before the older handler.
        music.onValueChanged.AddListener(_ => a.Options.SetMusicVolume(music));
        music.onValueChanged.AddListener(_ => volume.SetMusicVolume());
        sfx.onValueChanged.AddListener(_ => a.Options.SetSFXVolume(sfx));
        sfx.onValueChanged.AddListener(_ => volume.SetSFXVolume());
        // The toggles hand their bool straight to the options asset methods, while the older
        // TogglesController methods take no argument.
        rumble.onValueChanged.AddListener(a.Options.ToggleControllerRumble);
        rumble.onValueChanged.AddListener(_ => toggles.ToggleVibrate());
        dim.onValueChanged.AddListener(a.Options.ToggleDimBackground);
        dim.onValueChanged.AddListener(_ => toggles.ToggleDimmer());
        // Manual rush has no older twin, so only the options asset hears it.
        rush.onValueChanged.AddListener(a.Options.ToggleManualRushMode);
    }

    /// <summary>A 0..1 slider, at 1 in the scene, with a label showing its value.</summary>
    private static Slider VolumeSlider(string name, Transform panel, float y)
    {
        var slider = Build.Slider(name, panel, 0f, 1f);
        slider.value = 1f;
        slider.gameObject.At(0, y);
        // SliderValue gets the slider and a Value text created as the slider's child.
        slider.gameObject.Add<SliderValue>(("slider", slider), ("sliderText", Build.Text("Value", slider.transform)));
        return slider;
    }

    private static Toggle Toggle(string name, Transform panel, float y, string label, bool on)
    {
        var go = Build.Ui(name, panel).At(0, y);
        Build.Text("Label", go.transform, label);
        var toggle = go.AddComponent<Toggle>();
        // The on argument sets the starting state, and of the three toggles only rumble starts on.
        toggle.isOn = on;
        return toggle;
    }
}
