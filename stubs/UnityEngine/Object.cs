// Stand-in for Unity's UnityEngine.Object (no engine here): names, instance ids, the "destroyed is null"
// ==/!=/bool, Instantiate (a deep copy by Unity's serialization rules, references inside the copied tree
// pointing at the copies), Destroy at the end of the frame, DontDestroyOnLoad, FindObjectOfType; and the
// stand-in-only SerializedFields helper (the fields that Unity would serialize).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceID;

        [NonSerialized] internal string m_Name = "";
        [NonSerialized] internal bool m_Destroyed;
        /// <summary>An asset (a loaded view's template, a Resources object): no messages, not in the scene.</summary>
        [NonSerialized] internal bool m_IsAsset;
        [NonSerialized] readonly int m_InstanceID;

        public Object()
        {
            m_InstanceID = Interlocked.Increment(ref s_NextInstanceID);
        }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value; }

        public int GetInstanceID() { return m_InstanceID; }

        public override int GetHashCode() { return m_InstanceID; }
        public override bool Equals(object other)
        {
            var o = other as Object;
            if ((object)o == null && other != null) return false;
            return this == o;
        }
        public override string ToString() { return (m_Destroyed ? "null" : name) + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        // ---- Instantiate ----

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, false, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, false, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Clone(original, parent, worldPositionStays, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, null, true, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, true, true, position, rotation);
        }

        // ---- Destroy ----

        /// <summary>Destroys obj at the end of this frame (after t seconds of scaled time).</summary>
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (obj.m_IsAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            SceneState.QueueDestroy(obj, t);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        /// <summary>Keeps the root object obj (or the root object of a component) through scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNull(target)) return;
            var go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go == null) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_DontDestroyOnLoad = true;
        }

        /// <summary>The first component of the type on an active object of the scene, else null.</summary>
        public static Object FindObjectOfType(Type type)
        {
            // Objects are tried in hierarchy order here, so the first match in that order is
            // returned; Unity promises no particular one when several objects match.
            foreach (GameObject go in SceneState.InHierarchyOrder())
            {
                if (!go.activeInHierarchy) continue;
                if (type == typeof(GameObject) || type.IsAssignableFrom(typeof(GameObject))) return go;
                Component c = go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
    }

    /// <summary>
    /// Stand-in-only: the fields of a type that Unity would serialize — public or [SerializeField], not static,
    /// not [NonSerialized], not readonly/const, of a type Unity can serialize (primitives, string, enums,
    /// UnityEngine.Object references, [Serializable] classes/structs outside System, 1-D arrays and List&lt;T&gt;
    /// of those) — base class fields first, private [SerializeField] fields of base classes included.
    /// </summary>
    public static class SerializedFields
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Cache = new Dictionary<Type, FieldInfo[]>();

        public static IEnumerable<FieldInfo> Of(Type t)
        {
            lock (s_Cache)
            {
                FieldInfo[] fields;
                if (s_Cache.TryGetValue(t, out fields)) return fields;
                var chain = new List<Type>();
                for (Type k = t; k != null && k != typeof(Object) && k != typeof(object) && k != typeof(ValueType); k = k.BaseType)
                {
                    chain.Insert(0, k);
                }
                var list = new List<FieldInfo>();
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                foreach (Type k in chain)
                {
                    foreach (FieldInfo f in k.GetFields(flags))
                    {
#pragma warning disable SYSLIB0050 // [NonSerialized] is Unity's rule too
                        if (f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
#pragma warning restore SYSLIB0050
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                        if (!IsSerializableType(f.FieldType)) continue;
                        list.Add(f);
                    }
                }
                fields = list.ToArray();
                s_Cache[t] = fields;
                return fields;
            }
        }

        /// <summary>Whether Unity can serialize a field of this type.</summary>
        internal static bool IsSerializableType(Type t)
        {
            Type element = ElementType(t);
            if (element != null) return ElementType(element) == null && IsSerializableType(element);
            return IsSerializableValue(t);
        }

        /// <summary>The element type of a T[] or List&lt;T&gt;, else null.</summary>
        internal static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : typeof(void);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        static bool IsSerializableValue(Type t)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum) return t != typeof(IntPtr) && t != typeof(UIntPtr);
            if (typeof(Object).IsAssignableFrom(t)) return true;
            return IsSerializableComposite(t);
        }

        /// <summary>A [Serializable] class or struct of the game's or the engine's (not a System type).</summary>
        internal static bool IsSerializableComposite(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsArray || t.IsPointer) return false;
            if (t.IsInterface || t.IsAbstract || t.ContainsGenericParameters) return false;
            if (typeof(Delegate).IsAssignableFrom(t) || typeof(Object).IsAssignableFrom(t)) return false;
            if ((t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal)) return false;
#pragma warning disable SYSLIB0050 // [Serializable] is Unity's rule too
            return (t.Attributes & TypeAttributes.Serializable) != 0;
#pragma warning restore SYSLIB0050
        }
    }

    /// <summary>Instantiate's copy: Unity's serialization rules, references into the copied tree remapped.</summary>
    static class Cloner
    {
        const int MaxDepth = 10;

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            if (source == null && original is Component) source = ((Component)original).gameObject;
            if (source == null)
            {
                Object copy = (Object)Create(original.GetType());
                CopyFields(original, copy, original.GetType(), null, 0);
                copy.m_Name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
            }
            root.m_Name = source.name + "(Clone)";

            Transform from = source.transform, to = root.transform;
            if (setPose)
            {
                if (parent != null) to.SetParent(parent, true);
                to.position = position;
                to.rotation = rotation;
            }
            else if (parent != null)
            {
                if (worldPositionStays)
                {
                    to.localPosition = from.position;
                    to.localRotation = from.rotation;
                    to.localScale = from.lossyScale;
                }
                to.SetParent(parent, worldPositionStays);
            }
            else if (from.parent != null)
            {
                to.localPosition = from.position;
                to.localRotation = from.rotation;
                to.localScale = from.lossyScale;
            }

            if (!root.m_IsAsset)
            {
                SceneState.RegisterTree(root);
                SceneState.Refresh(root);
            }
            return original is GameObject ? root : map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, true);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.m_Layer = source.m_Layer;
            map[source] = go;
            map[source.transform] = go.transform;
            for (int i = 1; i < source.m_Components.Count; i++)
            {
                Component c = source.m_Components[i];
                var copy = (Component)Create(c.GetType());
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(childCopy.transform);
            }
            return go;
        }

        /// <summary>A new object of type t: its constructor (field initialisers) when it has a parameterless one.</summary>
        internal static object Create(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor == null) return RuntimeHelpers.GetUninitializedObject(t);
            try
            {
                return ctor.Invoke(BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map, int depth)
        {
            var before = source as ISerializationCallbackReceiver;
            if (before != null) SceneState.Guard(before.OnBeforeSerialize);
            foreach (FieldInfo f in SerializedFields.Of(type))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map, depth));
            }
            var after = target as ISerializationCallbackReceiver;
            if (after != null) SceneState.Guard(after.OnAfterDeserialize);
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                var o = value as Object;
                if (o == null) return null;
                Object mapped;
                return map != null && map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (type == typeof(string)) return value ?? "";
            if (type.IsValueType) return value;
            Type element = SerializedFields.ElementType(type);
            if (element != null)
            {
                var items = value as IList;
                int n = items == null ? 0 : items.Count;
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(element, n);
                    for (int i = 0; i < n; i++) array.SetValue(CopyValue(items[i], element, map, depth + 1), i);
                    return array;
                }
                var list = (IList)Activator.CreateInstance(type);
                for (int i = 0; i < n; i++) list.Add(CopyValue(items[i], element, map, depth + 1));
                return list;
            }
            if (!SerializedFields.IsSerializableComposite(type) || depth >= MaxDepth) return null;
            // Unity keeps no null [Serializable] class value: it comes back as a default one.
            object copy = Create(type);
            CopyFields(value ?? Create(type), copy, type, map, depth + 1);
            return copy;
        }
    }
}
