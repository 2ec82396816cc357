using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keyed pools of inactive copies of a prefab. An object taken out is active; one put back is
/// deactivated and queued once, however often it is returned.
/// </summary>
public static class ObjectPooler_v2
{
    private static Dictionary<string, Queue<Component>> pools = new Dictionary<string, Queue<Component>>();
    private static Dictionary<string, Component> prefabs = new Dictionary<string, Component>();
    private static Dictionary<string, Transform> parents = new Dictionary<string, Transform>();

    /// <summary>
    /// Replaces any pool of the same key, such as one left by an earlier scene.
    /// </summary>
    public static void SetupPool<T>(T prefab, int poolSize, string dictionaryEntry, Transform parent) where T : Component
    {
        DestroyPool(dictionaryEntry);

        pools[dictionaryEntry] = new Queue<Component>();
        prefabs[dictionaryEntry] = prefab;
        parents[dictionaryEntry] = parent;

        for (int i = 0; i < poolSize; i++)
        {
            T item = Object.Instantiate(prefab, parent);
            item.gameObject.SetActive(false);
            pools[dictionaryEntry].Enqueue(item);
        }
    }

    /// <summary>
    /// Hands out a pooled object, or a new copy when the pool is empty.
    /// </summary>
    public static T DequeueObject<T>(string key) where T : Component
    {
        Queue<Component> pool = pools[key];

        // Objects destroyed with their scene are skipped.
        while (pool.Count > 0 && pool.Peek() == null)
            pool.Dequeue();

        T item = pool.Count > 0 ? (T)pool.Dequeue() : (T)Object.Instantiate(prefabs[key], parents[key]);
        item.gameObject.SetActive(true);
        return item;
    }

    public static void EnqueueObject<T>(T item, string key) where T : Component
    {
        Queue<Component> pool = pools[key];
        if (pool.Contains(item)) return;

        item.gameObject.SetActive(false);
        pool.Enqueue(item);
    }

    public static void ClearPools()
    {
        foreach (string key in new List<string>(pools.Keys))
            DestroyPool(key);
    }

    private static void DestroyPool(string key)
    {
        if (!pools.TryGetValue(key, out Queue<Component> pool)) return;

        foreach (Component item in pool)
        {
            if (item != null)
                Object.Destroy(item.gameObject);
        }

        pools.Remove(key);
        prefabs.Remove(key);
        parents.Remove(key);
    }
}
