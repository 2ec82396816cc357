using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;
using UnityEngine.UI;

/// <summary>
/// Pieces that several scenes hold: the event system, the canvas, the pause menu and persistent
/// listeners as a scene file stores them.
/// </summary>
public static class Common
{
    /// <summary>The scene's event system with its input module, whose UI actions PlayerInput shares.</summary>
    public static InputSystemUIInputModule EventSystem()
    {
        var go = Build.Go("EventSystem");
        go.AddComponent<EventSystem>();
        return go.AddComponent<InputSystemUIInputModule>();
    }

    public static Transform Canvas(string name = "Canvas") => Build.Ui(name).transform;

    /// <summary>A hidden panel with Resume and Exit; exit goes to the menu, build index 0.</summary>
    public static PauseMenuManager PauseMenu(GameAssets a, Transform canvas, AudioSource pauseSound)
    {
        var go = Build.Go("PauseMenuManager");
        var panel = Build.Ui("PausePanel", canvas);
        Build.Text("Title", panel.transform, "Paused");
        var manager = go.Add<PauseMenuManager>(("pauseAction", InputActionReference.Create(a.InputReader.Controls.Pause)), ("pauseMenuPanel", panel),
            ("pauseSound", pauseSound), ("gameResetEvent", a.GameReset));
        var resume = Build.Button("ResumeButton", panel.transform, manager.ResumeGame, "Resume");
        Build.Button("ExitButton", panel.transform, () => manager.ExitToMenuButoon(0), "Exit to menu");
        Build.Set(manager, "firstSelectedButton", resume.gameObject);
        return manager;
    }

    /// <summary>An Animator whose states are the given clips; one named "default" plays on enable.</summary>
    public static Animator Animator(GameObject go, params AnimationClip[] clips)
    {
        var animator = go.AddComponent<Animator>();
        AnimationClip defaultClip = System.Array.Find(clips, c => c.name == "default");
        animator.runtimeAnimatorController = StubEngine.CreateAnimatorController(go.name, defaultClip, clips);
        return animator;
    }

    /// <summary>
    /// A submenu scene's root: MainSubMenu (with its CloseNormal clip) and a start event selecting first, if given.
    /// Submenus load over MenuScene and use its event system.
    /// </summary>
    public static MainSubMenu SubMenu(string sceneName, Transform canvas, GameObject first, bool nested = false)
    {
        var go = Build.Ui(sceneName + "Menu", canvas);
        Animator(go, GameAssets.Anim("CloseNormal", 0.5f, "LoadAnimationDone"));
        var subMenu = go.Add<MainSubMenu>(("sceneName", sceneName), ("isNestedSubmenu", nested));
        if (first == null) return subMenu;
        var select = go.AddComponent<SelectGameObject>();
        go.AddComponent<OnStartEvent>().onStart.AddListener(() => select.Select(first));
        return subMenu;
    }

    /// <summary>Explicit navigation along the row or column, so keys stay inside the submenu.</summary>
    public static void Chain(bool vertical, params Selectable[] items)
    {
        for (int i = 0; i < items.Length; i++)
        {
            var nav = new Navigation { mode = Navigation.Mode.Explicit };
            Selectable before = i > 0 ? items[i - 1] : null, after = i < items.Length - 1 ? items[i + 1] : null;
            if (vertical) { nav.selectOnUp = before; nav.selectOnDown = after; }
            else { nav.selectOnLeft = before; nav.selectOnRight = after; }
            items[i].navigation = nav;
        }
    }
}
