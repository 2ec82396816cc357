// Stand-in for UnityEngine.Pool.ObjectPool<T> (Unity engine): a stack-based pool with Unity's callbacks, collection check and size cap.
using System;
using System.Collections.Generic;

namespace UnityEngine.Pool
{
    public class ObjectPool<T> : IObjectPool<T> where T : class
    {
        private readonly Stack<T> inactive;
        private readonly Func<T> createFunc;
        private readonly Action<T> actionOnGet;
        private readonly Action<T> actionOnRelease;
        private readonly Action<T> actionOnDestroy;
        private readonly bool collectionCheck;
        private readonly int maxSize;

        public ObjectPool(Func<T> createFunc, Action<T> actionOnGet = null, Action<T> actionOnRelease = null,
            Action<T> actionOnDestroy = null, bool collectionCheck = true, int defaultCapacity = 10, int maxSize = 10000)
        {
            this.createFunc = createFunc;
            this.actionOnGet = actionOnGet;
            this.actionOnRelease = actionOnRelease;
            this.actionOnDestroy = actionOnDestroy;
            this.collectionCheck = collectionCheck;
            this.maxSize = maxSize;
            inactive = new Stack<T>(defaultCapacity);
        }

        /// <summary>Takes the most recently released element, or creates one when none is waiting.</summary>
        public T Get()
        {
            T element = inactive.Count == 0 ? createFunc() : inactive.Pop();
            actionOnGet?.Invoke(element);
            return element;
        }

        /// <summary>Returns an element; past maxSize waiting elements it is destroyed instead of kept.</summary>
        public void Release(T element)
        {
            if (collectionCheck && inactive.Contains(element))
                throw new InvalidOperationException("Trying to release an object that has already been released to the pool.");
            actionOnRelease?.Invoke(element);
            if (inactive.Count < maxSize) inactive.Push(element);
            else actionOnDestroy?.Invoke(element);
        }
    }
}
