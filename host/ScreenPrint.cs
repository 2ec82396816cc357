/*
 * Turns the current state of the loaded scenes into text lines. Snap writes a heading with the
 * time and the scene names, then every line from Lines indented by two spaces. Lines walks every
 * game object, skips inactive ones, and adds a line for each visible component, named by the
 * object's slash-separated path. It then adds the selected object, the playing audio, the pause
 * state, the mixer volumes and the gamepad motors. Numbers are printed with at most two decimals
 * in invariant culture, so the output does not depend on the machine's locale.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Prints what a player would see and hear: one line for each active object that shows something,
/// the selected UI object, the playing audio, the mixer and the pad's motors.
/// </summary>
public static class ScreenPrint
{
    public static void Snap(TextWriter output, double now)
    {
        // The heading joins the loaded scene names with commas, giving, for example, [1.5s] ---
        // screen (MenuScene, OptionsScene) ---.
        output.WriteLine($"[{F(now)}s] --- screen ({string.Join(", ", StubEngine.LoadedScenes().Select(s => s.name))}) ---");
        foreach (string line in Lines()) output.WriteLine("  " + line);
    }

    public static List<string> Lines()
    {
        var lines = new List<string>();
        foreach (GameObject go in StubEngine.AllGameObjects())
        {
            if (!go.activeInHierarchy) continue;
            string path = Path(go.transform);

            // Newlines are escaped so each text stays on one line, and alpha is added only when it
            // is below 1.
            if (go.TryGetComponent(out TextMeshProUGUI text) && text.enabled && !string.IsNullOrEmpty(text.text))
                lines.Add($"{path}: \"{text.text.Replace("\n", "\\n")}\"" + (text.alpha < 1f ? $" alpha {F(text.alpha)}" : ""));
            // Fill is shown only when it is below 1, so a full image prints just its sprite name.
            if (go.TryGetComponent(out Image image) && image.enabled && image.sprite != null)
                lines.Add($"{path}: image {image.sprite.name}" + (image.fillAmount < 1f ? $" fill {F(image.fillAmount)}" : ""));
            // A second line is added when the image's material has a _FillAmount property, read
            // from the material rather than from the Image.
            if (go.TryGetComponent(out image) && image.enabled && image.material.HasFloat(FillAmount))
                lines.Add($"{path}: fill {F(image.material.GetFloat(FillAmount))}");
            if (go.TryGetComponent(out Animator animator) && animator.isActiveAndEnabled)
                for (int layer = 0; layer < 2; layer++)
                    if (animator.GetCurrentAnimatorStateInfo(layer).normalizedTime < 1f && animator.GetCurrentAnimatorClipInfo(layer).Length > 0)
                        lines.Add($"{path}: animation {animator.GetCurrentAnimatorClipInfo(layer)[0].clip.name}");
            if (go.TryGetComponent(out SpriteRenderer sprite) && sprite.enabled && sprite.sprite != null)
                lines.Add($"{path}: sprite {sprite.sprite.name} at ({F(go.transform.position.x)}, {F(go.transform.position.y)})");
            if (go.TryGetComponent(out Slider slider))
                lines.Add($"{path}: slider {F(slider.value)} of {F(slider.maxValue)}");
            if (go.TryGetComponent(out Toggle toggle))
                lines.Add($"{path}: toggle {(toggle.isOn ? "on" : "off")}");
            if (go.TryGetComponent(out ScrollRect scroll) && scroll.content != null)
                lines.Add($"{path}: scrolled to {F(scroll.content.anchoredPosition.y)}");
        }

        // With no current event system, the selection prints as none.
        GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
        lines.Add("selected: " + (selected != null ? Path(selected.transform) : "none"));
        foreach (var (source, clip, volume) in StubEngine.PlayingAudio())
            lines.Add($"audio: {clip.name} volume {F(volume)} ({source.name})");
        if (AudioListener.pause) lines.Add("audio paused");

        var mixer = GameAssets.Current.Mixer;
        // Both mixer parameters are read by name and printed as decibels.
        mixer.GetFloat("Music_Volume", out float music);
        mixer.GetFloat("SFX_Volume", out float sfx);
        lines.Add($"mixer: Music_Volume {F(music)} dB, SFX_Volume {F(sfx)} dB");
        // Motor speeds are listed only when a gamepad is present.
        if (Gamepad.current != null)
        {
            var (low, high) = StubEngine.GamepadMotors;
            lines.Add($"pad motors: low {F(low)} high {F(high)}");
        }
        return lines;
    }

    private static readonly int FillAmount = Shader.PropertyToID("_FillAmount");

    /// <summary>
    /// Recurses up to the root, so a Label under a Button under a Canvas gives Canvas/Button/Label.
    /// </summary>
    public static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    /// <summary>
    /// The 0.## format drops trailing zeros: 0.5 prints 0.5, 2 prints 2, and 1.234 prints 1.23.
    /// </summary>
    private static string F(double value) => value.ToString("0.##", CultureInfo.InvariantCulture);
}
