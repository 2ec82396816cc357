using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// MenuScene, build index 0: the main menu, its music and the persistent scene transition manager.
/// </summary>
public static class MenuScene
{
    public static void Create(GameAssets a)
    {
        var module = Common.EventSystem();
        Build.Camera();
        Transform canvas = Common.Canvas();

        var input = Build.Go("InputManager");
        input.AddComponent<UnityEngine.InputSystem.PlayerInput>().actions = module.actionsAsset;
        input.AddComponent<InputManager>();

        var transition = Build.Go("SceneTransitionManager");
        Build.Image("Wipe", transition.transform);
        transition.AddComponent<SceneTransitionManager>();

        var music = Build.Go("MenuMusic").AddComponent<AudioSource>();
        music.clip = a.MenuMusic;
        music.loop = true;
        music.playOnAwake = true;

        var buttons = Build.Ui("Buttons", canvas).transform;
        var transitioner = buttons.gameObject.AddComponent<SceneTransitioner>();
        var story = Common.Button("StoryButton", buttons, () => transitioner.LoadScene("SongSelectScene"), "Story");
        Common.Button("PlaylistButton", buttons, () => transitioner.LoadScene("PlaylistScene"), "Playlist").gameObject.At(0, -50);

        var start = Build.Go("OnStart");
        var select = start.AddComponent<SelectGameObject>();
        var onStart = start.AddComponent<OnStartEvent>();
        onStart.onStart.AddListener(a.Options.Initialize);
        onStart.onStart.AddListener(() => select.Select(story.gameObject));
    }
}
