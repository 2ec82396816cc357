/*
 * Owns the simulated clock and the ended flag. Start resets StubEngine, hooks up its log and scene
 * events, builds the assets, registers the scenes and loads scene 0. Run passes each script line
 * to Exec, and input commands step one frame so the game sees the input. Wait and until step many
 * frames. Frame advances the engine by one sixtieth of a second and marks the run ended when a
 * quit is requested.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the engine's part: registers the game's scenes, steps frames at 60 per simulated second
/// and carries out a player's script, one command a line.
/// </summary>
public class Runner
{
    /// <summary>
    /// About 0.01667 seconds per frame.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    private readonly TextWriter output;

    public Runner(TextWriter output)
    {
        this.output = output;
    }

    /// <summary>Simulated seconds since the start.</summary>
    public double Now { get; private set; }

    public bool Ended { get; private set; }

    /// <summary>Resets the engine, builds the assets and scenes and loads scene 0.</summary>
    public void Start(int seed, string prefsPath)
    {
        StubEngine.Reset();
        Now = 0;
        Ended = false;
        StubEngine.PrefsPath = prefsPath;
        // Seeding UnityEngine.Random makes its draws repeat for the same seed.
        UnityEngine.Random.InitState(seed);
        StubEngine.OnLog = line => Print(line);
        SceneManager.sceneLoaded += (scene, mode) => Print($"scene loaded: {scene.name}" + (mode == LoadSceneMode.Additive ? " (additive)" : ""));
        SceneManager.sceneUnloaded += scene => Print($"scene unloaded: {scene.name}");

        // Assets and scene registration come before LoadScene(0), because the registered factories
        // build scenes from these assets.
        GameScenes.Register(new GameAssets());
        SceneManager.LoadScene(0);
        // One frame runs the newly loaded scene once and moves Now to 1/60 seconds.
        Frame();
    }

    public void Run(string[] lines)
    {
        foreach (string raw in lines)
        {
            // Checked before every line, so nothing after a quit command or an application quit
            // runs.
            if (Ended) return;
            string line = raw.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Exec(line);
        }
    }

    public void Exec(string line)
    {
        // Splits off only the first word, so "click Back Button" keeps "Back Button" whole as the
        // argument.
        string[] parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";

        switch (parts[0])
        {
            // The invariant culture means "0.5" parses with a dot under any locale.
            case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "until": Until(arg); break;
            case "press": StubEngine.Press(arg); Frame(); break;
            case "down": StubEngine.KeyDown(arg); Frame(); break;
            case "up": StubEngine.KeyUp(arg); Frame(); break;
            case "gamepad": StubEngine.ConnectGamepad(); Frame(); break;
            case "click":
                if (!StubEngine.Click(arg)) Print($"nothing to click named {arg}");
                Frame();
                break;
            case "scroll": StubEngine.Scroll(float.Parse(arg, CultureInfo.InvariantCulture)); Frame(); break;
            // snap and quit step no frame, so Now does not change.
            case "snap": ScreenPrint.Snap(output, Now); break;
            case "quit": Ended = true; Print("quit"); break;
            default: Print($"unknown command: {line}"); break;
        }
    }

    public void Wait(float seconds)
    {
        // The frame count is rounded: wait 0.5 gives 30 frames, wait 0.01 gives 1, and wait 0.005
        // gives 0.
        int frames = Mathf.RoundToInt(seconds / FrameTime);
        for (int i = 0; i < frames && !Ended; i++) Frame();
    }

    /// <summary>Runs frames until the scene has loaded, for at most a simulated minute.</summary>
    public void Until(string sceneName)
    {
        bool loaded = false;
        // The |= keeps loaded true once any load of that exact name has been seen.
        UnityEngine.Events.UnityAction<Scene, LoadSceneMode> onLoaded = (scene, mode) => loaded |= scene.name == sceneName;
        SceneManager.sceneLoaded += onLoaded;
        // 3600 frames is 60 simulated seconds; the loop also stops on a load or when the run ends.
        for (int i = 0; i < 3600 && !loaded && !Ended; i++) Frame();
        // The handler is removed so repeated until commands do not pile up listeners.
        SceneManager.sceneLoaded -= onLoaded;
        if (!loaded) Print($"{sceneName} did not load");
    }

    public void Frame()
    {
        StubEngine.Step(FrameTime);
        Now += FrameTime;
        // Only the first quit request prints, because Ended is set here.
        if (StubEngine.QuitRequested && !Ended)
        {
            Ended = true;
            Print("application quit");
        }
    }

    private void Print(string text)
    {
        // Now of 1.5 prints as [1.50s].
        output.WriteLine($"[{Now.ToString("0.00", CultureInfo.InvariantCulture)}s] {text}");
    }
}
