using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// ControlsScene, reached from OptionsScene as a nested submenu: the keyboard and pad bindings of the
/// lane, rush and pause actions. Going back swaps OptionsScene in again.
/// </summary>
public static class ControlsScene
{
    public static void Create(GameAssets a)
    {
        Transform canvas = Common.Canvas("ControlsCanvas");
        var panel = Build.Ui("ControlsPanel", canvas).At(400, 0).transform;

        var controls = a.InputReader.Controls;
        Row(panel, "BottomLane", "Bottom lane", controls.BottomLaneHit, 0);
        Row(panel, "TopLane", "Top lane", controls.TopLaneHit, -60);
        Row(panel, "Rush", "Rush", controls.ActivateRush, -120);
        Row(panel, "Pause", "Pause", controls.Pause, -180);

        var back = Build.Button("BackButton", panel, null, "Back");
        back.gameObject.At(0, -300);
        Common.Chain(true, back);
        MainSubMenu subMenu = Common.SubMenu("ControlsScene", canvas, back.gameObject, nested: true);
        back.onClick.AddListener(subMenu.CloseButtonHit);
        subMenu.OnNestedFinalBack.AddListener(() => subMenu.LoadAnotherSubMenu("OptionsScene"));
    }

    /// <summary>The action's name, then its keyboard prompt and its pad prompt ("-" until a pad is there).</summary>
    private static void Row(Transform panel, string name, string label, InputAction action, float y)
    {
        var row = Build.Ui(name, panel).At(0, y).transform;
        Build.Text("Label", row, label);
        foreach (bool keyboard in new[] { true, false })
        {
            var prompt = Build.Ui(keyboard ? "KeyboardPrompt" : "PadPrompt", row);
            prompt.Add<ButtonPrompt>(("action", InputActionReference.Create(action)), ("isKeyboard", keyboard),
                ("promptTextBox", Build.Text("Text", prompt.transform, "-")));
        }
    }
}
