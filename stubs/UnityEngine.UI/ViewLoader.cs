// Stand-in-only (Unity reads prefabs from its own asset files; here a view file stands for a prefab):
// ViewLoader.Load builds the GameObject asset that a view file (JSON) describes. Resources.Load calls it
// for "<path>.prefab". The format is written down in the README (section "Views").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Unity ties a prefab's scripts to script assets, but a view file names each component class
    /// as text; FindType resolves that name through ComponentType and throws a FormatException when
    /// no loaded assembly has a matching class.
    /// </summary>
    public static class ViewLoader
    {
        const int MaxNesting = 16;
        const int MaxPlaceholderDepth = 2;

        static readonly object s_Lock = new object();
        static Dictionary<string, Type> s_Types;
        static int s_TypesFromAssemblies;

        /// <summary>The template (an asset: no messages, not in the scene) that the view file describes.</summary>
        public static GameObject Load(string fullFilePath, string resourcesPath)
        {
            string rel = resourcesPath.Replace('\\', '/').Trim('/');
            if (rel.EndsWith(".prefab", StringComparison.Ordinal)) rel = rel.Substring(0, rel.Length - ".prefab".Length);
            string file = Path.GetFullPath(fullFilePath).Replace('\\', '/');
            string root = file.EndsWith("/" + rel + ".prefab", StringComparison.Ordinal)
                ? file.Substring(0, file.Length - rel.Length - ".prefab".Length - 1)
                : Path.GetDirectoryName(file);
            return new View(root, rel, 0).Build(file);
        }

        /// <summary>One view file being read: object paths in it are relative to its own root.</summary>
        sealed class View
        {
            readonly string m_ResourcesRoot;
            readonly string m_Path;
            readonly int m_Nesting;
            readonly List<KeyValuePair<Component, JsonElement>> m_Entries = new List<KeyValuePair<Component, JsonElement>>();
            GameObject m_Root;

            public View(string resourcesRoot, string path, int nesting)
            {
                m_ResourcesRoot = resourcesRoot;
                m_Path = path;
                m_Nesting = nesting;
            }

            public GameObject Build(string file)
            {
                if (m_Nesting > MaxNesting) throw Error("views nest deeper than " + MaxNesting + " (a view holding itself?)");
                if (!File.Exists(file)) throw Error("no view file " + file);
                var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), options))
                {
                    m_Root = MakeObject(doc.RootElement, null);
                    // Fields and listeners once the whole tree exists, since they point at objects by path.
                    foreach (var entry in m_Entries) ApplyEntry(entry.Key, entry.Value);
                    foreach (var entry in m_Entries) FillDefaults(entry.Key, 0);
                }
                return m_Root;
            }

            GameObject MakeObject(JsonElement e, Transform parent)
            {
                GameObject go;
                JsonElement v;
                if (e.TryGetProperty("view", out v))
                {
                    string nested = v.GetString();
                    go = new View(m_ResourcesRoot, nested, m_Nesting + 1).Build(Path.Combine(m_ResourcesRoot, nested + ".prefab"));
                    if (e.TryGetProperty("name", out v)) go.name = v.GetString();
                }
                else
                {
                    go = GameObject.CreateAsset(e.TryGetProperty("name", out v) ? v.GetString() : Path.GetFileName(m_Path));
                    if (e.TryGetProperty("components", out v))
                    {
                        foreach (JsonElement c in v.EnumerateArray())
                        {
                            m_Entries.Add(new KeyValuePair<Component, JsonElement>(AddComponent(go, FindType(c.GetProperty("type").GetString())), c));
                        }
                    }
                    if (e.TryGetProperty("children", out v))
                    {
                        foreach (JsonElement child in v.EnumerateArray()) MakeObject(child, go.transform);
                    }
                }
                if (parent != null) go.transform.SetParent(parent, false);
                // Every object in this stub carries a RectTransform, so this cast holds even for
                // non-UI views; in Unity, a GameObject that is not a UI object has a plain
                // Transform, and the cast would throw.
                var rect = (RectTransform)go.transform;
                if (e.TryGetProperty("pos", out v)) rect.anchoredPosition = new Vector2(v[0].GetSingle(), v[1].GetSingle());
                if (e.TryGetProperty("size", out v)) rect.sizeDelta = new Vector2(v[0].GetSingle(), v[1].GetSingle());
                if (e.TryGetProperty("active", out v) && !v.GetBoolean()) go.SetActive(false);
                return go;
            }

            /// <summary>Adds the component, or takes one already there that no entry has taken (the Transform, a RequireComponent's).</summary>
            Component AddComponent(GameObject go, Type type)
            {
                if (type.IsInstanceOfType(go.transform)) return go.transform;
                Component have = go.GetComponent(type);
                if (have != null && have.GetType() == type && !m_Entries.Any(x => x.Key == have)) return have;
                return go.AddComponent(type);
            }

            Type FindType(string name)
            {
                Type t = ComponentType(name);
                if (t == null) throw Error("no component class named " + name);
                return t;
            }

            void ApplyEntry(Component c, JsonElement entry)
            {
                foreach (JsonProperty p in entry.EnumerateObject())
                {
                    if (p.Name == "type") continue;
                    if (p.Name == "fields")
                    {
                        foreach (JsonProperty f in p.Value.EnumerateObject()) SetField(c, c.gameObject, f.Name, f.Value);
                    }
                    else if (p.Name == "triggers" && c is EventTrigger)
                    {
                        foreach (JsonElement t in p.Value.EnumerateArray())
                        {
                            var e = new EventTrigger.Entry();
                            e.eventID = (EventTriggerType)Enum.Parse(typeof(EventTriggerType), t.GetProperty("event").GetString(), true);
                            AddCall(e.callback, t);
                            ((EventTrigger)c).triggers.Add(e);
                        }
                    }
                    else
                    {
                        // A UnityEvent member by its public name, e.g. Button "onClick".
                        const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                        PropertyInfo prop = c.GetType().GetProperty(p.Name, all);
                        FieldInfo field = c.GetType().GetField(p.Name, all);
                        var ev = (prop != null ? prop.GetValue(c) : field != null ? field.GetValue(c) : null) as UnityEventBase;
                        if (ev == null) throw Error(c.GetType().Name + " has no UnityEvent " + p.Name);
                        foreach (JsonElement call in p.Value.EnumerateArray()) AddCall(ev, call);
                    }
                }
            }

            /// <summary>{ "target": path, "method": "Component.Method", "arg": value } as a persistent call.</summary>
            void AddCall(UnityEventBase ev, JsonElement call)
            {
                JsonElement v;
                GameObject go = Find(call.TryGetProperty("target", out v) ? v.GetString() : "");
                string method = call.GetProperty("method").GetString();
                int dot = method.LastIndexOf('.');
                if (dot < 0) throw Error("method " + method + " is not Component.Method");
                string typeName = method.Substring(0, dot);
                Object target = typeName == "GameObject" ? (Object)go
                    : go.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == typeName || x.GetType().FullName == typeName);
                if (target == null) throw Error("object " + go.name + " has no " + typeName + " for " + method);
                string arg = null;
                if (call.TryGetProperty("arg", out v)) arg = v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
                Type eventArg = null;
                for (Type t = ev.GetType(); t != null; t = t.BaseType)
                {
                    if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(UnityEvent<>)) eventArg = t.GetGenericArguments()[0];
                }
                try
                {
                    ev.AddPersistentCall(new PersistentCall(target, method.Substring(dot + 1), arg), eventArg);
                }
                catch (MissingMethodException)
                {
                    throw Error(typeName + " has no method " + method.Substring(dot + 1) + (arg != null ? " taking one argument" : " taking none"));
                }
            }

            void SetField(object obj, GameObject owner, string name, JsonElement value)
            {
                FieldInfo f = SerializedFields.Of(obj.GetType()).FirstOrDefault(x => x.Name == name);
                if (f == null) throw Error(obj.GetType().Name + " has no serialized field " + name);
                f.SetValue(obj, Read(value, f.FieldType, owner, name));
            }

            object Read(JsonElement v, Type t, GameObject owner, string name)
            {
                if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
                if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
                if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
                if (t == typeof(bool)) return v.GetBoolean();
                if (t.IsPrimitive) return Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
                if (typeof(UnityEventBase).IsAssignableFrom(t))
                {
                    var ev = (UnityEventBase)Activator.CreateInstance(t);
                    foreach (JsonElement call in v.EnumerateArray()) AddCall(ev, call);
                    return ev;
                }
                Type element = SerializedFields.ElementType(t);
                if (element != null)
                {
                    var items = new List<object>();
                    JsonElement length;
                    if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("length", out length))
                    {
                        for (int i = 0; i < length.GetInt32(); i++) items.Add(Blank(element, name + " (" + i + ")", owner, 0));
                    }
                    else
                    {
                        foreach (JsonElement item in v.EnumerateArray()) items.Add(Read(item, element, owner, name));
                    }
                    return MakeList(t, element, items);
                }
                if (typeof(Object).IsAssignableFrom(t)) return Reference(v, t);
                if (t.IsValueType && v.ValueKind == JsonValueKind.Array)
                {
                    // A struct as its fields in order: [x, y, z] for a Vector3, [r, g, b, a] for a Color.
                    object s = Activator.CreateInstance(t);
                    FieldInfo[] fs = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
                    for (int i = 0; i < v.GetArrayLength(); i++) fs[i].SetValue(s, Read(v[i], fs[i].FieldType, owner, name));
                    return s;
                }
                if (v.ValueKind == JsonValueKind.Object && SerializedFields.IsSerializableComposite(t))
                {
                    object o = Cloner.Create(t);
                    foreach (JsonProperty p in v.EnumerateObject()) SetField(o, owner, p.Name, p.Value);
                    FillDefaults(o, 1);
                    return o;
                }
                throw Error("field " + name + " of type " + t.Name + " cannot take " + v.GetRawText());
            }

            /// <summary>An object of the view by path, a component there (added if it is missing), or an asset by Resources path.</summary>
            object Reference(JsonElement v, Type t)
            {
                JsonElement view;
                bool inScene = typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject);
                if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("view", out view))
                {
                    var asset = Resources.Load(view.GetString(), typeof(GameObject)) as GameObject;
                    if (asset == null) throw Error("no view " + view.GetString());
                    object o = t == typeof(GameObject) ? asset : (object)asset.GetComponent(t);
                    if (o == null) throw Error("view " + view.GetString() + " has no " + t.Name + " on its root");
                    return o;
                }
                if (!inScene) return Resources.Load(v.GetString(), t);
                GameObject go = Find(v.GetString());
                if (t == typeof(GameObject)) return go;
                Component c = go.GetComponent(t);
                if (c == null && t.IsAbstract) throw Error("object " + go.name + " has no " + t.Name);
                // Unity adds no component while it loads a prefab. Here, a path that points at an
                // object without the wanted component gets one added, unless the type is abstract.
                return c != null ? c : go.AddComponent(t);
            }

            GameObject Find(string path)
            {
                if (path == "") return m_Root;
                Transform t = m_Root.transform.Find(path);
                if (t == null) throw Error("no object at " + path);
                return t.gameObject;
            }

            /// <summary>Unity's serialization defaults for what the file left out, and placeholders for unwired objects.</summary>
            void FillDefaults(object obj, int depth)
            {
                var component = obj as Component;
                foreach (FieldInfo f in SerializedFields.Of(obj.GetType()))
                {
                    object value = f.GetValue(obj);
                    if (value != null)
                    {
                        // Unity stops going into nested serializable classes after 10 levels. This
                        // stub stops at depth 8, both here and in Blank.
                        if (!value.GetType().IsValueType && SerializedFields.IsSerializableComposite(value.GetType()) && depth < 8) FillDefaults(value, depth + 1);
                        continue;
                    }
                    if (component != null && (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)))
                    {
                        // Unity leaves an unassigned GameObject or Component field null. This stub
                        // hangs a blank child named after the field under the owner and assigns
                        // it, and it goes on doing so for the placeholder's own fields until
                        // MaxPlaceholderDepth.
                        if (depth <= MaxPlaceholderDepth) value = Blank(f.FieldType, f.Name, component.gameObject, depth);
                    }
                    else if (!typeof(Object).IsAssignableFrom(f.FieldType))
                    {
                        value = Blank(f.FieldType, f.Name, null, depth);
                    }
                    if (value != null) f.SetValue(obj, value);
                }
            }

            /// <summary>
            /// A default value of type t: a blank child of owner carrying t (the placeholder of a wired object),
            /// a blank asset for art, "" for a string, an empty array or list, a new [Serializable] object.
            /// </summary>
            object Blank(Type t, string name, GameObject owner, int depth)
            {
                if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
                {
                    if (t.IsAbstract || owner == null) return null;
                    GameObject child = GameObject.CreateAsset(name);
                    child.transform.SetParent(owner.transform, false);
                    if (t == typeof(GameObject)) return child;
                    if (t.IsInstanceOfType(child.transform)) return child.transform;
                    Component c = child.AddComponent(t);
                    FillDefaults(c, depth + 1);
                    return c;
                }
                // Unity leaves an unassigned asset reference null. This stub instead calls
                // Resources.Load with the field's name as the path.
                if (typeof(Object).IsAssignableFrom(t)) return Resources.Load(name, t);
                if (t == typeof(string)) return "";
                if (t.IsValueType) return Activator.CreateInstance(t);
                Type element = SerializedFields.ElementType(t);
                if (element != null) return MakeList(t, element, new List<object>());
                if (!SerializedFields.IsSerializableComposite(t) || depth > 8) return null;
                object o = Cloner.Create(t);
                FillDefaults(o, depth + 1);
                return o;
            }

            Exception Error(string message)
            {
                return new FormatException("view " + m_Path + ": " + message);
            }
        }

        static object MakeList(Type t, Type element, List<object> items)
        {
            IList list = t.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(t);
            for (int i = 0; i < items.Count; i++)
            {
                if (t.IsArray) list[i] = items[i];
                else list.Add(items[i]);
            }
            return list;
        }

        /// <summary>
        /// A component class by full or simple name from every loaded assembly (own classes are global; a
        /// simple name shared by several prefers the global one, then UnityEngine's).
        /// </summary>
        static Type ComponentType(string name)
        {
            lock (s_Lock)
            {
                Type t;
                if (s_Types == null || s_TypesFromAssemblies != AppDomain.CurrentDomain.GetAssemblies().Length) ScanTypes();
                if (s_Types.TryGetValue(name, out t)) return t;
                // The game's assembly may not be loaded yet: load what the loaded ones reference, once more.
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().ToArray())
                {
                    foreach (AssemblyName r in a.GetReferencedAssemblies())
                    {
                        try { Assembly.Load(r); } catch (Exception) { }
                    }
                }
                ScanTypes();
                return s_Types.TryGetValue(name, out t) ? t : null;
            }
        }

        static void ScanTypes()
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            var types = new Dictionary<string, Type>();
            foreach (Assembly a in assemblies)
            {
                Type[] all;
                try { all = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                foreach (Type t in all)
                {
                    if (t.IsAbstract || t.IsNested || !typeof(Component).IsAssignableFrom(t)) continue;
                    types[t.FullName] = t;
                    Type have;
                    if (!types.TryGetValue(t.Name, out have) || Rank(t) < Rank(have)) types[t.Name] = t;
                }
            }
            s_Types = types;
            s_TypesFromAssemblies = assemblies.Length;
        }

        static int Rank(Type t)
        {
            if (string.IsNullOrEmpty(t.Namespace)) return 0;
            return t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal) ? 1 : 2;
        }
    }
}
