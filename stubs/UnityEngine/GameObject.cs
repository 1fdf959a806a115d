// Stand-in for Unity's UnityEngine.GameObject (no engine here): name, active self / in hierarchy, layer,
// components (every object's transform is a RectTransform), GameObject.Find; the stand-in-only
// GameObject.CreateAsset makes a template object (an asset: no messages, not in the scene).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal int m_Layer;
        /// <summary>Registered in the scene (gets messages, found by Find); false for assets and copies being built.</summary>
        [NonSerialized] internal bool m_InScene;
        [NonSerialized] internal bool m_DontDestroyOnLoad;
        [NonSerialized] internal bool m_Destroying;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
            SceneState.RegisterTree(this);
        }

        internal GameObject(string name, bool detached)
        {
            m_Name = name ?? "";
            // Unity gives a new GameObject a plain Transform. This stub gives every object a
            // RectTransform, which is what ViewLoader's cast to RectTransform depends on.
            var t = new RectTransform();
            t.m_GameObject = this;
            m_Components.Add(t);
        }

        /// <summary>Stand-in-only: a template object (an asset, as a loaded prefab): no messages, not in the scene.</summary>
        public static GameObject CreateAsset(string name)
        {
            var go = new GameObject(name, true);
            go.m_IsAsset = true;
            go.transform.m_IsAsset = true;
            return go;
        }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                }
                return !m_Destroyed;
            }
        }

        public int layer
        {
            get { return m_Layer; }
            set
            {
                if (value < 0 || value > 31)
                {
                    Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
                    return;
                }
                m_Layer = value;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            if (m_InScene) SceneState.Refresh(this);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null) throw new ArgumentNullException("componentType");
            if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType.IsInterface)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType.Name);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return componentType.IsInstanceOfType(transform) ? transform : null;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            }
            // Unlike Unity, this stub has no DisallowMultipleComponent check, so it adds a second
            // component of such a class instead of refusing it.
            var c = (Component)Cloner.Create(componentType);
            c.m_GameObject = this;
            c.m_IsAsset = m_IsAsset;
            m_Components.Add(c);
            var b = c as MonoBehaviour;
            if (b != null && m_InScene)
            {
                SceneState.AddBehaviour(b);
                SceneState.RefreshBehaviour(b);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T) return (T)(object)c;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T) list.Add((T)(object)c);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>This object's and its descendants' components of type T, depth first; inactive ones only if asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(transform, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            GameObject go = t.m_GameObject;
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components)
            {
                if (c is T) list.Add((T)(object)c);
            }
            foreach (Transform child in t.m_Children.ToArray()) Collect(child, includeInactive, list);
        }

        // ---- Find ----

        /// <summary>
        /// The first active object of the scene with this name, or whose path ends with this path ("a/b");
        /// a leading "/" anchors the path at a root.
        /// </summary>
        public static GameObject Find(string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            bool anchored = name.StartsWith("/", StringComparison.Ordinal);
            string[] parts = (anchored ? name.Substring(1) : name).Split('/');
            foreach (GameObject go in SceneState.InHierarchyOrder())
            {
                if (!go.activeInHierarchy || go.m_Name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.m_Parent;
                    match = t != null && t.m_GameObject.m_Name == parts[i];
                }
                if (match && (!anchored || t.m_Parent == null)) return go;
            }
            return null;
        }
    }
}
