// Stand-in for Unity's prefab assets (Unity is not here): builds a view file (.prefab JSON) into an asset hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Reads Resources/&lt;path&gt;.prefab: { "name", "active", "components": [type names],
    /// "fields": { field: value }, "covers": [names], "children": [ nodes ] }. Built once as an
    /// asset (no Awake, not in the scene); Instantiate clones it. See DESIGN.md "Views".
    /// </summary>
    internal static class PrefabLoader
    {
        /// <summary>
        /// Placeholders nest: a placeholder component's own empty reference fields get placeholders
        /// too, for three levels below the view's own components (depth 0, 1 and 2), whereas Unity
        /// creates none.
        /// </summary>
        private const int MaxPlaceholderDepth = 3;
        private static readonly Dictionary<string, GameObject> sAssets = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Type> sTypes = new Dictionary<string, Type>();
        private static bool sScannedFolder;

        private static readonly JsonDocumentOptions sOptions = new JsonDocumentOptions
        {
            AllowTrailingCommas = true,
            CommentHandling = JsonCommentHandling.Skip
        };

        internal static void ClearCache()
        {
            sAssets.Clear();
        }

        /// <summary>The view asset at that path (built on first use), or null when there is no file.</summary>
        internal static GameObject LoadAsset(string path)
        {
            if (sAssets.TryGetValue(path, out GameObject cached))
            {
                return cached;
            }
            string file = Resources.FilePath(path) + ".prefab";
            if (!File.Exists(file))
            {
                return null;
            }
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), sOptions))
            {
                List<KeyValuePair<GameObject, JsonElement>> nodes = new List<KeyValuePair<GameObject, JsonElement>>();
                GameObject root = BuildNode(doc.RootElement, Path.GetFileName(path), null, nodes, path);
                // Cached before the fields are resolved, so views that name each other resolve.
                sAssets[path] = root;
                foreach (KeyValuePair<GameObject, JsonElement> node in nodes)
                {
                    ApplyFields(node.Key, node.Value, root, path);
                }
                foreach (KeyValuePair<GameObject, JsonElement> node in nodes)
                {
                    foreach (Component c in node.Key.mComponents.ToArray())
                    {
                        FillDefaults(c, 0);
                    }
                }
                return root;
            }
        }

        private static GameObject BuildNode(JsonElement spec, string defaultName, GameObject parent,
            List<KeyValuePair<GameObject, JsonElement>> nodes, string path)
        {
            string name = spec.TryGetProperty("name", out JsonElement n) && n.ValueKind == JsonValueKind.String
                ? n.GetString()
                : defaultName;
            GameObject go = new GameObject(name, true);
            if (spec.TryGetProperty("active", out JsonElement active) && active.ValueKind == JsonValueKind.False)
            {
                go.mActiveSelf = false;
            }
            if (spec.TryGetProperty("covers", out JsonElement covers))
            {
                go.mCovers = covers.EnumerateArray().Select(c => c.GetString()).ToArray();
            }
            if (parent != null)
            {
                go.mTransform.mParent = parent.mTransform;
                parent.mTransform.mChildren.Add(go.mTransform);
            }
            if (spec.TryGetProperty("components", out JsonElement components))
            {
                foreach (JsonElement c in components.EnumerateArray())
                {
                    Type type = FindType(c.GetString());
                    if (type == null || !typeof(Component).IsAssignableFrom(type))
                    {
                        // Unlike Unity, which keeps a missing-script component on the object, a
                        // type name that cannot be found is logged here and the object simply gets
                        // no component for it.
                        Debug.LogError("View " + path + ": no component type '" + c.GetString() + "' (on '" + name + "').");
                        continue;
                    }
                    go.AddComponentRaw(type, true);
                }
            }
            nodes.Add(new KeyValuePair<GameObject, JsonElement>(go, spec));
            if (spec.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement child in children.EnumerateArray())
                {
                    BuildNode(child, "GameObject", go, nodes, path);
                }
            }
            return go;
        }

        private static void ApplyFields(GameObject go, JsonElement spec, GameObject root, string path)
        {
            if (!spec.TryGetProperty("fields", out JsonElement fields))
            {
                return;
            }
            foreach (JsonProperty prop in fields.EnumerateObject())
            {
                Component owner = null;
                FieldInfo field = null;
                foreach (Component c in go.mComponents)
                {
                    foreach (FieldInfo f in Serialization.SerializedFields(c.GetType()))
                    {
                        if (f.Name == prop.Name)
                        {
                            owner = c;
                            field = f;
                            break;
                        }
                    }
                    if (field != null)
                    {
                        break;
                    }
                }
                if (field == null)
                {
                    // Unity passes over serialized values for fields the script no longer has
                    // without any message; here each such value is logged as an error and skipped.
                    Debug.LogError("View " + path + ": no serialized field '" + prop.Name + "' on '" + go.name + "'.");
                    continue;
                }
                field.SetValue(owner, ResolveValue(prop.Value, field.FieldType, field.GetValue(owner), root, path));
            }
        }

        private static object ResolveValue(JsonElement v, Type type, object existing, GameObject root, string path)
        {
            if (v.ValueKind == JsonValueKind.String && typeof(Object).IsAssignableFrom(type))
            {
                return ResolveReference(v.GetString(), type, root, path);
            }
            Type element = Serialization.ElementType(type);
            if (v.ValueKind == JsonValueKind.Array && element != null && typeof(Object).IsAssignableFrom(element))
            {
                List<object> items = new List<object>();
                foreach (JsonElement item in v.EnumerateArray())
                {
                    items.Add(item.ValueKind == JsonValueKind.String ? ResolveReference(item.GetString(), element, root, path) : null);
                }
                IList list = type.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Serialization.CreateObject(type);
                for (int i = 0; i < items.Count; i++)
                {
                    if (type.IsArray)
                    {
                        list[i] = items[i];
                    }
                    else
                    {
                        list.Add(items[i]);
                    }
                }
                return list;
            }
            return JsonUtility.ReadValue(v, type, existing);
        }

        /// <summary>"#Name": an object of this view; otherwise a Resources path.</summary>
        private static Object ResolveReference(string value, Type type, GameObject root, string path)
        {
            if (value.StartsWith("#"))
            {
                GameObject target = FindInView(root, value.Substring(1));
                if (target == null)
                {
                    Debug.LogError("View " + path + ": no object named '" + value.Substring(1) + "'.");
                    return null;
                }
                return As(target, type, path, value);
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Resources.Load<GameObject>(value);
                if (prefab == null)
                {
                    Debug.LogError("View " + path + ": no view '" + value + "'.");
                    return null;
                }
                return As(prefab, type, path, value);
            }
            return Resources.Load(value, type);
        }

        private static Object As(GameObject go, Type type, string path, string value)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                return go;
            }
            Component c = go.GetComponent(type);
            if (c == null)
            {
                Debug.LogError("View " + path + ": '" + value + "' has no " + type.FullName + ".");
            }
            return c;
        }

        /// <summary>The object of the view with that name (depth first, the root included), or by path "A/B" under the root.</summary>
        private static GameObject FindInView(GameObject root, string name)
        {
            if (name.Contains("/"))
            {
                return root.mTransform.Find(name)?.mGameObject;
            }
            if (root.name == name)
            {
                return root;
            }
            foreach (Transform child in root.mTransform.mChildren)
            {
                GameObject found = FindInView(child.mGameObject, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Unity's defaults for fields left empty: "" strings, empty lists, new [Serializable] instances;
        /// and a blank placeholder child for a GameObject or stand-in component field (not [HideInInspector]).
        /// Fields that the stand-ins themselves declare get one only for GameObject/Transform/RectTransform.
        /// </summary>
        private static void FillDefaults(Component c, int depth)
        {
            List<Component> added = new List<Component>();
            foreach (FieldInfo f in Serialization.SerializedFields(c.GetType()))
            {
                if (f.GetValue(c) != null)
                {
                    continue;
                }
                Type type = f.FieldType;
                if (!IsPlaceholderType(type))
                {
                    object value = Serialization.DefaultFor(type);
                    if (value != null)
                    {
                        f.SetValue(c, value);
                    }
                    continue;
                }
                if (depth >= MaxPlaceholderDepth || f.IsDefined(typeof(HideInInspector), false))
                {
                    continue;
                }
                bool plainObject = type == typeof(GameObject) || type == typeof(Transform) || type == typeof(RectTransform);
                if (!plainObject && f.DeclaringType.Assembly == typeof(Object).Assembly)
                {
                    // A stand-in's own component field (Toggle.m_Group, ...) stays null, as after AddComponent.
                    continue;
                }
                // Unlike Unity, where an unassigned GameObject or component reference stays null,
                // the stub gives such a field a new blank child object named after the field.
                // Reading the field therefore yields that child, its Transform or a fresh
                // component on it, not null.
                GameObject child = new GameObject(f.Name, true);
                child.mTransform.mParent = c.mGameObject.mTransform;
                c.mGameObject.mTransform.mChildren.Add(child.mTransform);
                if (type == typeof(GameObject))
                {
                    f.SetValue(c, child);
                }
                else if (type == typeof(Transform) || type == typeof(RectTransform))
                {
                    f.SetValue(c, child.mTransform);
                }
                else
                {
                    Component placeholder = child.AddComponentRaw(type, true);
                    f.SetValue(c, placeholder);
                    added.AddRange(child.mComponents);
                }
            }
            foreach (Component p in added)
            {
                if (!(p is Transform))
                {
                    FillDefaults(p, depth + 1);
                }
            }
        }

        /// <summary>GameObject, or a concrete component type of the Stubs assembly (engine, UI, TMP, Spine).</summary>
        private static bool IsPlaceholderType(Type type)
        {
            if (type == typeof(GameObject))
            {
                return true;
            }
            return typeof(Component).IsAssignableFrom(type) && type.Assembly == typeof(Object).Assembly
                && !type.IsAbstract && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
        }

        private static Type SearchLoaded(string fullName)
        {
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = asm.GetType(fullName, false);
                if (t != null)
                {
                    return t;
                }
            }
            return null;
        }

        /// <summary>A type by full name, searched across every loaded assembly (and the program's folder).</summary>
        private static Type FindType(string fullName)
        {
            if (string.IsNullOrEmpty(fullName))
            {
                return null;
            }
            if (sTypes.TryGetValue(fullName, out Type found))
            {
                return found;
            }
            found = SearchLoaded(fullName);
            if (found == null && !sScannedFolder)
            {
                // The game's assembly may not be loaded yet (nothing touched it): load the program's folder.
                sScannedFolder = true;
                foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    try
                    {
                        Assembly.Load(AssemblyName.GetAssemblyName(dll));
                    }
                    catch (Exception)
                    {
                        // not a loadable assembly: skip it
                    }
                }
                found = SearchLoaded(fullName);
            }
            if (found != null)
            {
                sTypes[fullName] = found;
            }
            return found;
        }
    }
}
