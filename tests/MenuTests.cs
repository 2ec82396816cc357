/*
 * Plays the main menu and its submenus as a player would, with key presses, clicks and waits
 * through Play, then checks the loaded scenes, the focused button, the audio lines on screen and
 * the mixer's values. Options go through PlayerPrefs: a first Play supplies the prefs path, and a
 * second Play started on that path sees what the first stored, as after a restart.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The main menu and its submenus as a player uses them, and the options stored across a restart.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// From StoryButton, two down presses reach the third button (Story, Playlist, Options) and
    /// enter opens the options scene.
    /// </summary>
    private const string ToOptions = "press downArrow\nwait 0.1\npress downArrow\nwait 0.1\npress enter\nuntil OptionsScene\nwait 0.2";

    /// <summary>
    /// Loaded scene names, comma-joined, leaving out DontDestroyOnLoad so only menu scenes count.
    /// </summary>
    private static string Scenes => string.Join(",", StubEngine.LoadedScenes().Select(s => s.name).Where(n => n != "DontDestroyOnLoad"));

    /// <summary>
    /// Null when nothing is selected.
    /// </summary>
    private static string Selected => EventSystem.current.currentSelectedGameObject?.name;

    private static float Mixer(string parameter)
    {
        // Volume parameters here are in decibels, e.g. -6.02 for a slider value of 0.5.
        GameAssets.Current.Mixer.GetFloat(parameter, out float value);
        return value;
    }

    [Fact]
    public void MenuStartsWithStoredOptionsAndMusicAndTakesKeysAndMouse()
    {
        using var first = new Play();
        // Stored in the first run and read by the second.
        PlayerPrefs.SetFloat("Music_Volume", 0.5f);
        PlayerPrefs.SetInt("ControllerRumble", 0);
        var play = new Play(first.PrefsPath).Do("wait 0.1");

        // 0.5 becomes 20·log10(0.5) ≈ -6.02 dB in the mixer.
        Assert.Equal(-6.02f, Mixer("Music_Volume"), 2);
        Assert.False(GameAssets.Current.Options.ControllerRumbleOn);
        Assert.Contains("audio: MenuTheme volume 1 (MenuMusic)", play.Screen);
        Assert.Equal("StoryButton", Selected);
        play.Do("press downArrow");
        Assert.Equal("PlaylistButton", Selected);
        play.Do("click StoryButton\nuntil SongSelectScene");
        Assert.Equal("SongSelectScene", Scenes);
    }

    [Fact]
    public void SubmenuOpensOverTheMenuSwapsToTheNestedOneAndClosesOnCancel()
    {
        using var play = new Play();
        // Opening is delayed: after 0.3 s only MenuScene is loaded, then OptionsScene is added on
        // top of it, not in its place.
        play.Do("press downArrow\nwait 0.1\npress downArrow\nwait 0.1\npress enter\nwait 0.3");
        Assert.Equal("MenuScene", Scenes);
        play.Do("until OptionsScene\nwait 0.2");
        Assert.Equal("MenuScene,OptionsScene", Scenes);
        Assert.Equal("MusicSlider", Selected);

        // Controls replaces Options while the menu stays underneath, and escape goes back one
        // level.
        play.Do("click ControlsButton\nuntil ControlsScene\nwait 0.1");
        Assert.Equal("MenuScene,ControlsScene", Scenes);
        play.Do("press escape\nuntil OptionsScene\nwait 0.1");
        Assert.Equal("MenuScene,OptionsScene", Scenes);

        // A second escape closes the submenu and gives focus back to the button that opened it.
        play.Do("press escape\nwait 1");
        Assert.Equal("MenuScene", Scenes);
        Assert.Equal("OptionsButton", Selected);
    }

    [Fact]
    public void OptionsAreStoredAndShownAfterARestart()
    {
        using var first = new Play();
        // Two left presses lower music from 1 to 0.8 and one lowers SFX to 0.9; the three enters
        // turn rumble off and dim background and manual rush on.
        first.Do(ToOptions + "\npress leftArrow\nwait 0.1\npress leftArrow\npress downArrow\npress leftArrow\n" +
                 "press downArrow\npress enter\npress downArrow\npress enter\npress downArrow\npress enter\nwait 0.1");
        Slider music = Build.Get<Slider>(first.Find<OptionsMenu>(), "musicSlider");
        Assert.Equal(0.8f, music.value, 5);
        Assert.EndsWith($"\"{music.value}\"", first.Line("MusicSlider/Value"));
        // Mixer levels are 20·log10 of the slider: 0.8 gives -1.94 dB and 0.9 gives -0.92 dB.
        Assert.Equal(-1.94f, Mixer("Music_Volume"), 2);
        Assert.Equal(-0.92f, Mixer("SFX_Volume"), 2);
        // The stored key is musicVolume, while the mixer parameter is Music_Volume.
        Assert.Equal(music.value, PlayerPrefs.GetFloat("musicVolume"));
        Assert.Equal((0, 1, 1), (PlayerPrefs.GetInt("ControllerRumble"), PlayerPrefs.GetInt("DimBackground"), PlayerPrefs.GetInt("ManualRushMode")));

        // A new Play on the same prefs path stands for a restart, and the options screen shows the
        // stored values.
        var again = new Play(first.PrefsPath).Do(ToOptions);
        Assert.Equal(-1.94f, Mixer("Music_Volume"), 2);
        Assert.EndsWith("slider 0.8 of 1", again.Line("MusicSlider"));
        Assert.EndsWith("slider 0.9 of 1", again.Line("SFXSlider"));
        Assert.EndsWith("toggle off", again.Line("RumbleToggle"));
        Assert.EndsWith("toggle on", again.Line("DimBackgroundToggle"));
        Assert.EndsWith("toggle on", again.Line("ManualRushToggle"));
    }

    [Theory]
    [InlineData(1, "low 0.1 high 0.3")]
    [InlineData(0, "low 0 high 0")]
    public void RumbleOptionReachesThePadInASong(int rumble, string motors)
    {
        using var first = new Play();
        PlayerPrefs.SetInt("ControllerRumble", rumble);
        // A pad joins, story and song are chosen, and after the 5 s wait buttonWest hits the first
        // note, judged Perfect; the rumble option then decides whether the pad's motors run.
        var play = new Play(first.PrefsPath).Do("gamepad\nwait 0.5\npress enter\nuntil SongSelectScene\nwait 2.5\n" +
            "press enter\nwait 0.1\npress enter\nwait 0.1\npress enter\nuntil SampleScene\nwait 5\npress buttonWest");
        Assert.Contains("AccuracyIcon(Clone): sprite Perfect at (-6, -1)", play.Screen);
        Assert.Contains("pad motors: " + motors, play.Screen);
    }

    [Fact]
    public void ControlsPageShowsKeysThenPadButtonsOnceAPadConnects()
    {
        using var play = new Play();
        play.Do(ToOptions + "\nclick ControlsButton\nuntil ControlsScene\nwait 0.1");
        Assert.EndsWith("\"F\"", play.Line("BottomLane/KeyboardPrompt/Text"));
        Assert.EndsWith("\"-\"", play.Line("BottomLane/PadPrompt/Text"));
        play.Do("press upArrow\nwait 0.1\npress downArrow");
        Assert.Equal("BackButton", Selected);

        // Once a pad connects, the pad prompts change from "-" to sprite tags in the same text
        // fields.
        play.Do("gamepad");
        Assert.EndsWith("\"<sprite=\"PS_Symbols\" index=1 tint=1>\"", play.Line("BottomLane/PadPrompt/Text"));
        Assert.EndsWith("\"<sprite=\"PS_Symbols\" index=3 tint=1>\"", play.Line("Rush/PadPrompt/Text"));
        Assert.EndsWith("\"Options\"", play.Line("Pause/PadPrompt/Text"));
    }

    [Fact]
    public void SoundtrackGalleryPlaysTheSelectedSongAndResumesTheMenuMusicOnClose()
    {
        using var play = new Play();
        play.Do("click SoundtrackButton\nuntil SoundtrackScene\nwait 0.6");
        // Three songs are listed and the first plays at once on TrackSourceB.
        Assert.Equal(3, play.Screen.Count(l => l.Contains("SoundtrackSongButton(Clone)/Label")));
        Assert.EndsWith("\"The Lanes\"", play.Line("SoundtrackDisplay/Artist"));
        Assert.Equal(new[] { "audio: Sunrise Drive volume 1 (TrackSourceB)" }, play.Screen.Where(l => l.StartsWith("audio")));

        play.Do("press upArrow\nwait 0.2");
        Assert.EndsWith("\"Last Verse\"", play.Line("SoundtrackDisplay/SongName"));
        // 0.2 s after moving to another song only the old track is listed, fading below volume 1;
        // 1.5 s later the new one plays at full on the other source, TrackSourceA.
        Assert.Matches(@"^audio: Sunrise Drive volume 0\.\d+ \(TrackSourceB\)$", play.Screen.Single(l => l.StartsWith("audio")));
        play.Do("wait 1.5");
        Assert.Equal(new[] { "audio: Last Verse volume 1 (TrackSourceA)" }, play.Screen.Where(l => l.StartsWith("audio")));
        Assert.EndsWith("scrolled to 100", play.Line("ScrollView"));
        play.Do("click DownButton\nwait 0.1");
        Assert.EndsWith("\"Sunrise Drive\"", play.Line("SoundtrackDisplay/SongName"));

        // Closing with escape brings the menu theme back and leaves no gallery track playing.
        play.Do("press escape\nwait 1");
        Assert.Equal("MenuScene", Scenes);
        Assert.Equal(new[] { "audio: MenuTheme volume 1 (MenuMusic)" }, play.Screen.Where(l => l.StartsWith("audio")));

        // The Back button closes it in the middle of a fade: the fading track stops too.
        play.Do("click SoundtrackButton\nuntil SoundtrackScene\nwait 0.6\npress upArrow\nwait 0.1\nclick BackButton\nwait 0.1");
        Assert.Equal(new[] { "audio: MenuTheme volume 1 (MenuMusic)" }, play.Screen.Where(l => l.StartsWith("audio")));
    }

    [Fact]
    public void ArtGalleryShowsFourImagesAPageAndWrapsBothWays()
    {
        using var play = new Play();
        play.Do("click GalleryButton\nuntil GalleryScene\nwait 0.1");
        // Image names of the Slot lines, in screen order, e.g. "Art1,Art2,Art3,Art4".
        string Page() => string.Join(",", play.Screen.Where(l => l.Contains("/Slot")).Select(l => l.Split("image ")[1]));
        Assert.Equal("Art1,Art2,Art3,Art4", Page());
        // Ten images in pages of four: two next presses reach the third page, holding only Art9
        // and Art10, and one more wraps to the first; PreviousButton on the first wraps to the
        // last.
        play.Do("press enter\nwait 0.1\npress enter\nwait 0.1");
        Assert.Equal("Art9,Art10", Page());
        play.Do("press enter\nwait 0.1");
        Assert.Equal("Art1,Art2,Art3,Art4", Page());
        play.Do("click PreviousButton");
        Assert.Equal("Art9,Art10", Page());
    }

    [Fact]
    public void QuitButtonEndsTheRun()
    {
        using var play = new Play();
        play.Do("click QuitButton\nwait 1");
        // Quitting ends the runner and writes "application quit" to the output.
        Assert.True(play.Runner.Ended);
        Assert.Contains("application quit", play.Output.ToString());
    }
}
