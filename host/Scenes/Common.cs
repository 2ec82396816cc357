using UnityEngine;
using UnityEngine.Events;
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

    public static Button Button(string name, Transform parent, UnityAction onClick, string label = null)
    {
        var button = Build.Button(name, parent, null, label);
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>A hidden panel with Resume and Exit; exit goes to the menu, build index 0.</summary>
    public static PauseMenuManager PauseMenu(GameAssets a, Transform canvas, AudioSource pauseSound)
    {
        var go = Build.Go("PauseMenuManager");
        var panel = Build.Ui("PausePanel", canvas);
        Build.Text("Title", panel.transform, "Paused");
        var manager = go.Add<PauseMenuManager>(("pauseAction", InputActionReference.Create(a.InputReader.Controls.Pause)), ("pauseMenuPanel", panel),
            ("pauseSound", pauseSound), ("gameResetEvent", a.GameReset));
        var resume = Button("ResumeButton", panel.transform, manager.ResumeGame, "Resume");
        Button("ExitButton", panel.transform, () => manager.ExitToMenuButoon(0), "Exit to menu");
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
}
