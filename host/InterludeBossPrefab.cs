using UnityEngine;

/// <summary>
/// The boss's interlude prefab.
/// </summary>
public static class InterludeBossPrefab
{
    public static GameObject Build(GameAssets a, string name, int level)
    {
        return global::Build.Prefab(name + "Interlude");
    }
}
