/*
 * Maps each scene name to a closure that builds the scene from the single GameAssets instance.
 * Every load therefore makes new scene objects while the channels, songs and bosses stay shared.
 */
using UnityEngine;

/// <summary>
/// The game's scenes in build order; index 0 is the menu.
/// </summary>
public static class GameScenes
{
    public static void Register(GameAssets a)
    {
        StubEngine.RegisterScene("MenuScene", () => MenuScene.Create(a));
        // Song select and playlist come from one builder; only the story flag differs between
        // them.
        StubEngine.RegisterScene("SongSelectScene", () => SongSelectScene.Create(a, story: true));
        StubEngine.RegisterScene("PlaylistScene", () => SongSelectScene.Create(a, story: false));
        StubEngine.RegisterScene("SampleScene", () => SampleScene.Create(a));
        StubEngine.RegisterScene("ResultsScreen", () => ResultsScene.Create(a));
        StubEngine.RegisterScene("OptionsScene", () => OptionsScene.Create(a));
        StubEngine.RegisterScene("ControlsScene", () => ControlsScene.Create(a));
        StubEngine.RegisterScene("SoundtrackScene", () => SoundtrackScene.Create(a));
        StubEngine.RegisterScene("GalleryScene", () => GalleryScene.Create(a));
        // This scene name builds the interlude scene.
        StubEngine.RegisterScene("JalranoTestScene", () => InterludeScene.Create(a));
        StubEngine.RegisterScene("WinScene", () => WinScene.Create(a));
    }
}
