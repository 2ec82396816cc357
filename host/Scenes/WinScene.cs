using UnityEngine;

/// <summary>
/// WinScene, after the last level's interlude: a message and a button that resets the game and goes
/// back to the menu.
/// </summary>
public static class WinScene
{
    public static void Create(GameAssets a)
    {
        Common.EventSystem();
        Build.Camera();
        Transform canvas = Common.Canvas();

        Build.Text("Message", canvas, "You beat every boss!");
        var transitioner = canvas.gameObject.AddComponent<SceneTransitioner>();
        var button = Build.Button("MenuButton", canvas, a.GameReset.RaiseEvent, "Back to menu");
        button.onClick.AddListener(() => transitioner.LoadScene("MenuScene"));

        var start = Build.Go("OnStart");
        var select = start.AddComponent<SelectGameObject>();
        start.AddComponent<OnStartEvent>().onStart.AddListener(() => select.Select(button.gameObject));
    }
}
