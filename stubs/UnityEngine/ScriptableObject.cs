// Stand-in for UnityEngine.ScriptableObject (Unity engine): a data asset; CreateInstance sends Awake and OnEnable.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        internal bool stubEnabled;

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            StubRuntime.WakeScriptableObject(so);
            return so;
        }
    }
}
