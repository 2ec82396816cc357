// Stand-in machinery (not Unity API) behind Object.Instantiate: copies a GameObject hierarchy the way Unity's
// serializer would. Copied: public or [SerializeField] fields (not [NonSerialized], static, readonly or
// delegates) of primitive, enum, string, Unity object, struct and [Serializable] class types, arrays and
// List<T>; [Serializable] values are deep-copied; references to objects inside the copied hierarchy point to
// the copies, other Unity objects (assets, prefabs, outside objects) are kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class StubClone
    {
        const int MaxDepth = 10;

        internal static Object Instantiate(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");

            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return CloneAsset(original);

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject copy = CloneTree(source, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, from.GetType(), map, 0);

            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            else
            {
                copy.stubScene = StubRuntime.SceneForNewObjects();
                copy.stubScene?.roots.Add(copy);
            }
            if (placed)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            StubRuntime.Activate(copy);
            return map[original];
        }

        // A new hierarchy of fresh objects and components (field initialisers run), registered but in no scene yet.
        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.MoveToScene(null);
            copy.tag = source.tag;
            copy.transform.CopyFrom(source.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;

            foreach (Component c in source.components)
            {
                if (c is Transform || c.stubDestroyed) continue;
                var fresh = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(fresh);
                StubRuntime.allComponents.Add(fresh);
                if (c is Behaviour b) ((Behaviour)fresh).enabledFlag = b.enabledFlag;
                map[c] = fresh;
                pairs.Add((c, fresh));
            }

            foreach (Transform child in source.transform.children)
            {
                if (child.gameObject.stubDestroyed) continue;
                GameObject childCopy = CloneTree(child.gameObject, map, pairs);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }

            if (!source.activeSelf) copy.SetActive(false);
            return copy;
        }

        // Instantiate of a non-GameObject object (ScriptableObject, Material...): a field copy.
        static Object CloneAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, original.GetType(), new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance), 0);
            copy.name = original.name + "(Clone)";
            if (copy is ScriptableObject so) StubRuntime.WakeScriptableObject(so);
            return copy;
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        // Unity's serializer never leaves a serialized array, list or [Serializable] class field null: a new
        // component gets empty ones, as a freshly deserialized one would.
        internal static void FillSerializedDefaults(Component c)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!IsSerialized(f) || f.GetValue(c) != null) continue;
                    // Null string fields are left null here, while Unity's serializer gives them
                    // an empty string.
                    Type ft = f.FieldType;
                    if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && ft != typeof(string)
                             && (ft.IsDefined(typeof(SerializableAttribute), false) || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                             && ft.GetConstructor(Type.EmptyTypes) != null)
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
            }
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                 && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!IsSerialized(f)) continue;
                    if (CopyValue(f.GetValue(from), map, depth, out object value)) f.SetValue(to, value);
                }
            }
        }

        static bool CopyValue(object value, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = null;
            // A null value is copied as null, even for array, List or [Serializable] class fields,
            // where Unity's serializer would give the clone an empty array, an empty list or a new
            // instance.
            if (value == null) return true;
            if (value is Object o)
            {
                result = map.TryGetValue(o, out Object mapped) ? mapped : o;
                return true;
            }

            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal)
            {
                result = value;
                return true;
            }
            if (depth >= MaxDepth || value is Delegate) return false;

            // Arrays of arrays or of lists are copied here as well, while Unity's serializer does
            // not serialize such nested collections and leaves them out of the clone.
            if (type.IsArray)
            {
                var array = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    if (CopyValue(array.GetValue(i), map, depth + 1, out object element)) copy.SetValue(element, i);
                result = copy;
                return true;
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    CopyValue(item, map, depth + 1, out object element);
                    list.Add(element);
                }
                result = list;
                return true;
            }

            bool serializable = type.IsDefined(typeof(SerializableAttribute), false);
            if (type.IsValueType)
            {
                if (!serializable)
                {
                    // Unity's own structs (Vector3, Color, ...) hold plain values.
                    result = value;
                    return type.Assembly == typeof(Object).Assembly;
                }
                object boxed = Activator.CreateInstance(type);
                CopyFields(value, boxed, type, map, depth + 1);
                result = boxed;
                return true;
            }

            // The copy takes the value's runtime type, so a derived instance stays derived even in
            // a base-typed or interface-typed field, whereas Unity's serializer without
            // [SerializeReference] uses the declared field type and skips interface-typed fields.
            if (serializable && !type.IsAbstract)
            {
                object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true)
                    : RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, type, map, depth + 1);
                result = copy;
                return true;
            }
            return false;
        }
    }
}
