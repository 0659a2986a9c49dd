// Stand-in for Easy Save 3 (ES3): a key-value store kept in a cache per file, stored as JSON.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// Saves and loads values by key. Each save file has a cache; Location.Cache works in the cache
/// only until StoreCachedFile, Location.File writes the file at every change. A file's cache is
/// read from disk on first use, or again with CacheFile.
/// </summary>
public static class ES3
{
    public enum Location
    {
        File,
        Cache
    }

    private static readonly Dictionary<string, Dictionary<string, JToken>> mCaches =
        new Dictionary<string, Dictionary<string, JToken>>();

    private static readonly JsonSerializer mSerializer = JsonSerializer.Create(new JsonSerializerSettings
    {
        ContractResolver = new ES3ContractResolver(),
        TypeNameHandling = TypeNameHandling.Auto,
        ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
    });

    /// <summary>
    /// Stores a copy of value: later changes to the object are not saved until it is saved again.
    /// </summary>
    public static void Save<T>(string key, T value, ES3Settings settings = null)
    {
        settings = settings ?? new ES3Settings();
        GetCache(settings)[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value, mSerializer);
        StoreIfFile(settings);
    }

    /// <summary>
    /// A fresh copy of the value saved under key, or defaultValue when there is none.
    /// </summary>
    public static T Load<T>(string key, T defaultValue, ES3Settings settings = null)
    {
        if (GetCache(settings ?? new ES3Settings()).TryGetValue(key, out var token))
        {
            return token.ToObject<T>(mSerializer);
        }
        return defaultValue;
    }

    public static void DeleteKey(string key, ES3Settings settings = null)
    {
        settings = settings ?? new ES3Settings();
        GetCache(settings).Remove(key);
        StoreIfFile(settings);
    }

    /// <summary>
    /// Reads the file into its cache, replacing what the cache held; no file gives an empty cache.
    /// </summary>
    public static void CacheFile(ES3Settings settings = null)
    {
        string path = (settings ?? new ES3Settings()).FullPath;
        var cache = new Dictionary<string, JToken>();
        if (System.IO.File.Exists(path))
        {
            foreach (var pair in JObject.Parse(System.IO.File.ReadAllText(path)))
            {
                cache[pair.Key] = pair.Value;
            }
        }
        mCaches[path] = cache;
    }

    /// <summary>
    /// Writes the cache of the file to disk.
    /// </summary>
    public static void StoreCachedFile(ES3Settings settings = null)
    {
        string path = (settings ?? new ES3Settings()).FullPath;
        var file = new JObject();
        foreach (var pair in GetCache(settings ?? new ES3Settings()))
        {
            file[pair.Key] = pair.Value;
        }
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        System.IO.File.WriteAllText(path, file.ToString(Formatting.Indented));
    }

    private static Dictionary<string, JToken> GetCache(ES3Settings settings)
    {
        if (!mCaches.TryGetValue(settings.FullPath, out var cache))
        {
            CacheFile(settings);
            cache = mCaches[settings.FullPath];
        }
        return cache;
    }

    private static void StoreIfFile(ES3Settings settings)
    {
        if (settings.location == Location.File)
        {
            StoreCachedFile(settings);
        }
    }
}
