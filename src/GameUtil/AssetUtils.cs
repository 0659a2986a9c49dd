using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads view and game prefabs from Resources and adds prefab instances under a parent.
/// </summary>
public static class AssetUtils
{
    private static readonly Dictionary<string, GameObject> mCache = new Dictionary<string, GameObject>();

    /// <summary>
    /// The prefab (not an instance) at the view path; with cache it is kept for later calls.
    /// </summary>
    public static GameObject GetPrefabView(string path, bool cache = false)
    {
        if (mCache.TryGetValue(path, out var prefab) && prefab)
        {
            return prefab;
        }
        prefab = Resources.Load<GameObject>(path);
        if (cache && prefab)
        {
            mCache[path] = prefab;
        }
        return prefab;
    }

    /// <summary>
    /// The gameplay prefab name in folder.
    /// </summary>
    public static GameObject GetGame(string name, string folder)
    {
        return Resources.Load<GameObject>(folder + "/" + name);
    }

    /// <summary>
    /// Instantiates prefab under parent, at siblingIndex when it is not -1, and returns the instance.
    /// </summary>
    public static GameObject AddViewByPrefab(GameObject prefab, GameObject parent, int siblingIndex = -1)
    {
        GameObject view = Object.Instantiate(prefab, parent.transform);
        if (siblingIndex >= 0)
        {
            view.transform.SetSiblingIndex(siblingIndex);
        }
        return view;
    }
}
