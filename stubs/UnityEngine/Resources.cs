// Stand-in for UnityEngine.Resources (Unity is not here).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Loads from the build output's Resources folder: data assets from &lt;path&gt;.json, text from
    /// &lt;path&gt;.json or .txt, views from &lt;path&gt;.prefab; sprites and clips are blank placeholders.
    /// Loaded assets are kept until EngineLoop.Unload. Missing views and data give null.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();

        /// <summary>The folder read from: Resources beside the program.</summary>
        internal static string RootFolder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        /// <summary>The asset at that path, whatever its type (a view first, then a text), or null.</summary>
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        /// <summary>The asset of type T at that path, or null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>The asset of that type at that path, or null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + "|" + path;
            if (sCache.TryGetValue(key, out Object cached) && !Object.IsNull(cached))
            {
                return cached;
            }
            Object result = LoadUncached(path, systemTypeInstance);
            if (!Object.IsNull(result))
            {
                sCache[key] = result;
            }
            return result;
        }

        /// <summary>The file's full name without extension.</summary>
        internal static string FilePath(string path)
        {
            return Path.Combine(RootFolder, path.Replace('/', Path.DirectorySeparatorChar));
        }

        private static Object LoadUncached(string path, Type type)
        {
            string file = FilePath(path);
            string assetName = Path.GetFileName(path);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = PrefabLoader.LoadAsset(path);
                if (prefab == null || type == typeof(GameObject))
                {
                    return prefab;
                }
                return prefab.GetComponent(type);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (!File.Exists(file + ".json"))
                {
                    return null;
                }
                ScriptableObject so = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file + ".json"), so);
                so.name = assetName;
                return so;
            }
            if (type == typeof(Sprite))
            {
                return new Sprite { name = assetName };
            }
            if (type == typeof(AudioClip))
            {
                return new AudioClip { name = assetName };
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                if (type == typeof(Object) && File.Exists(file + ".prefab"))
                {
                    return PrefabLoader.LoadAsset(path);
                }
                foreach (string ext in new[] { ".json", ".txt" })
                {
                    if (File.Exists(file + ext))
                    {
                        return new TextAsset(File.ReadAllText(file + ext)) { name = assetName };
                    }
                }
            }
            return null;
        }

        /// <summary>Forgets every loaded asset (EngineLoop.Unload).</summary>
        internal static void UnloadAll()
        {
            sCache.Clear();
            PrefabLoader.ClearCache();
        }
    }
}
