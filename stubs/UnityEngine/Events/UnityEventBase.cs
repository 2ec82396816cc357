// Stand-in for UnityEngine.Events.UnityEventBase (Unity engine): keeps the listeners of an event.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    /// <summary>
    /// A listener whose target is a Unity object is kept like a persistent call of a scene file:
    /// target and method name are serialized, so Instantiate re-points the target to the copy and
    /// the call is bound again to it. Other listeners (lambdas, statics) are called as given.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [Serializable]
        private class Call
        {
            [SerializeField] internal UnityEngine.Object target;
            [SerializeField] internal string methodName;
            [NonSerialized] internal Delegate action;
        }

        [SerializeField] private List<Call> m_Calls = new List<Call>();

        internal void StubAdd(Delegate action)
        {
            if (action == null) return;
            var call = new Call { action = action };
            if (action.Target is UnityEngine.Object owner)
            {
                call.target = owner;
                call.methodName = action.Method.Name;
            }
            m_Calls.Add(call);
        }

        /// <summary>The listeners to call now, bound to their current targets; destroyed targets are skipped, as in Unity.</summary>
        internal List<Delegate> StubListeners(Type delegateType, Type[] argTypes)
        {
            var result = new List<Delegate>();
            foreach (Call call in m_Calls.ToArray())
            {
                if (ReferenceEquals(call.target, null))
                {
                    if (call.action != null) result.Add(call.action);
                    continue;
                }
                if (call.target == null) continue;
                if (call.action == null || !ReferenceEquals(call.action.Target, call.target))
                {
                    MethodInfo method = null;
                    for (Type t = call.target.GetType(); t != null && method == null; t = t.BaseType)
                        method = t.GetMethod(call.methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                            | BindingFlags.DeclaredOnly, null, argTypes, null);
                    if (method == null) continue;
                    call.action = Delegate.CreateDelegate(delegateType, call.target, method);
                }
                result.Add(call.action);
            }
            return result;
        }
    }
}
