/*
 * Wraps Unity's ObjectPool around a single prefab of component type T: items are instantiated when
 * the pool is empty, activated on Get, deactivated on Release, and destroyed when the pool
 * discards them.
 */
using UnityEngine.Pool;

public class ObjectPooler_v3<T> where T : UnityEngine.Component
{
    private T prefab;
    private IObjectPool<T> pool;

    public ObjectPooler_v3(T objPrefab, int defaultSize = 10, int maxSize = 100)
    {
        prefab = objPrefab;
        // collectionCheck makes a second release of an item already in the pool throw; releases
        // past maxSize destroy the item rather than keep it.
        pool = new ObjectPool<T>(
            CreateItem,
            OnGet,
            OnRelease,
            OnDestroyItem,
            collectionCheck: true,
            defaultCapacity: defaultSize,
            maxSize: maxSize
        );
    }

    private T CreateItem()
    {
        return UnityEngine.Object.Instantiate(prefab);
    }

    private void OnGet(T item)
    {
        item.gameObject.SetActive(true);
    }

    private void OnRelease(T item)
    {
        item.gameObject.SetActive(false);
    }

    private void OnDestroyItem(T item)
    {
        UnityEngine.Object.Destroy(item.gameObject);
    }

    public T Get()
    {
        return pool.Get();
    }

    public void Release(T item)
    {
        pool.Release(item);
    }
}
