// Stand-in for UnityEngine.MonoBehaviour (Unity engine): coroutines, Invoke/InvokeRepeating by method name, print.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (stubDestroyed || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return StubRuntime.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.stubOwner == this) routine.done = true;
        }

        public void StopAllCoroutines() => StubRuntime.StopCoroutines(this);

        public void Invoke(string methodName, float time) => StubRuntime.AddInvoke(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            StubRuntime.AddInvoke(this, methodName, time, repeatRate);

        public static void print(object message) => Debug.Log(message);
    }
}
