// Stand-in for UnityEngine.Pool.IObjectPool<T> (Unity engine): the pool interface, with the members the game calls.
namespace UnityEngine.Pool
{
    public interface IObjectPool<T> where T : class
    {
        T Get();
        void Release(T element);
    }
}
