/*
 * Builds the main menu scene from code. The event system, camera and canvas come first, then the
 * parallax background, input, a transition manager with its wipe image, looping menu music, the
 * animated main menu with six stacked buttons, and an OnStart object. The Story and Playlist
 * buttons load whole scenes through a SceneTransitioner, while Options, Soundtrack and Gallery
 * open submenus through MainMenu.LoadSubMenu. When the scene starts, the options asset is
 * initialized and the Story button takes the selection.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// MenuScene, build index 0: the main menu with its submenu animation, its music, the scrolling
/// background and the persistent scene transition manager.
/// </summary>
public static class MenuScene
{
    public static void Create(GameAssets a)
    {
        // The event system module is kept because its actions asset is reused by the PlayerInput
        // on the InputManager below.
        var module = Common.EventSystem();
        var camera = Build.Camera();
        Transform canvas = Common.Canvas();

        var background = Build.Go("Background");
        background.AddComponent<SpriteRenderer>().sprite = StubEngine.CreateSprite("MenuBackground", 20f, 10f);
        // The background is handed the camera built above and a parallaxEffect of 0.5.
        background.Add<BGController>(("cam", camera.gameObject), ("parallaxEffect", 0.5f));

        var input = Build.Go("InputManager");
        input.AddComponent<UnityEngine.InputSystem.PlayerInput>().actions = module.actionsAsset;
        input.AddComponent<InputManager>();

        var transition = Build.Go("SceneTransitionManager");
        // The Wipe image is created before SceneTransitionManager is added, so it is already a
        // child of that object when the component is attached.
        Build.Image("Wipe", transition.transform);
        transition.AddComponent<SceneTransitionManager>();

        var music = Build.Go("MenuMusic").AddComponent<AudioSource>();
        music.clip = a.MenuMusic;
        music.loop = true;
        music.playOnAwake = true;

        var menuGo = Build.Ui("MainMenu", canvas);
        // The Open and Close clips each last half a second and carry the OpenAnimationDone and
        // CloseAnimationDone events for the MainMenu component added next.
        Common.Animator(menuGo, GameAssets.Anim("Open", 0.5f, "OpenAnimationDone"), GameAssets.Anim("Close", 0.5f, "CloseAnimationDone"));
        var menu = menuGo.AddComponent<MainMenu>();
        menuGo.AddComponent<QuitGame>();

        var buttons = Build.Ui("Buttons", menuGo.transform).transform;
        var transitioner = buttons.gameObject.AddComponent<SceneTransitioner>();
        // Rows 0 to 5 place the buttons from 0 to 250 units down. The Story button is kept so the
        // start listener can select it.
        var story = MenuButton("StoryButton", buttons, 0, () => transitioner.LoadScene("SongSelectScene"), "Story");
        MenuButton("PlaylistButton", buttons, 1, () => transitioner.LoadScene("PlaylistScene"), "Playlist");
        MenuButton("OptionsButton", buttons, 2, () => menu.LoadSubMenu("OptionsScene"), "Options");
        MenuButton("SoundtrackButton", buttons, 3, () => menu.LoadSubMenu("SoundtrackScene"), "Soundtrack");
        MenuButton("GalleryButton", buttons, 4, () => menu.LoadSubMenu("GalleryScene"), "Gallery");
        // Quit is bound to the QuitGame component added to the same menu object above.
        MenuButton("QuitButton", buttons, 5, menuGo.GetComponent<QuitGame>().Quit, "Quit");

        var start = Build.Go("OnStart");
        var select = start.AddComponent<SelectGameObject>();
        var onStart = start.AddComponent<OnStartEvent>();
        // Listeners run in the order they are added, so the options asset is initialized before
        // the Story button is selected.
        onStart.onStart.AddListener(a.Options.Initialize);
        onStart.onStart.AddListener(() => select.Select(story.gameObject));
    }

    /// <summary>A menu button 50 units below the one before; selection keeps its look and is logged.</summary>
    private static Button MenuButton(string name, Transform parent, int row, UnityEngine.Events.UnityAction onClick, string label)
    {
        var button = Build.Button(name, parent, onClick, label);
        // The row times -50 gives the vertical offset, so row 3 sits at y -150.
        var go = button.gameObject.At(0, -50 * row);
        go.AddComponent<HoverToSelect>();
        go.AddComponent<ButtonTransparency>();
        var state = go.AddComponent<SelectableStateSetter>();
        var debug = go.AddComponent<DebugPrint>();
        // Selection keeps the button in its selected state, and deselection returns it to normal.
        go.AddComponent<OnSelectEvent>().OnObjectSelect.AddListener(state.KeepSelected);
        // This second listener goes on the same OnSelectEvent, fetched back with GetComponent, so
        // one selection both keeps the state and logs the label.
        go.GetComponent<OnSelectEvent>().OnObjectSelect.AddListener(() => debug.Print(label + " selected"));
        go.AddComponent<OnDeselectEvent>().OnObjectDeselect.AddListener(state.GoBackToNormal);
        return button;
    }
}
