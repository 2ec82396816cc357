using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Runs the host as a player would: the engine reset, the game's scenes from MenuScene, a script, and
/// what the screen then shows.
/// </summary>
public sealed class Play : IDisposable
{
    public readonly StringWriter Output = new StringWriter();
    public readonly Runner Runner;
    public readonly string PrefsPath;

    public Play(string prefsPath = null)
    {
        PrefsPath = prefsPath ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        Runner = new Runner(Output);
        Runner.Start(1, PrefsPath);
    }

    public Play Do(string script)
    {
        Runner.Run(script.Split('\n'));
        return this;
    }

    public List<string> Screen => ScreenPrint.Lines();

    /// <summary>The screen line of the object whose path ends with this name.</summary>
    public string Line(string name) =>
        Screen.FirstOrDefault(l => l.StartsWith(name + ":") || l.Contains("/" + name + ":"));

    public T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindAnyObjectByType<T>();

    public void Dispose()
    {
        if (File.Exists(PrefsPath)) File.Delete(PrefsPath);
    }
}
