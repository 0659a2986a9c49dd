using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Layered UI windows: one canvas object per layer number, made on first use, and the views
/// opened in them, known by their view path.
/// </summary>
public static class WindowManager
{
    private static readonly Dictionary<int, GameObject> mWindows = new Dictionary<int, GameObject>();
    private static readonly Dictionary<string, GameObject> mViews = new Dictionary<string, GameObject>();
    private static GameObject mRoot;

    /// <summary>
    /// The screen size the views are laid out for.
    /// </summary>
    public static Vector2 DesignResolution { get; private set; }

    public static void SetDesignResolution(Vector2 size)
    {
        DesignResolution = size;
    }

    /// <summary>
    /// Instantiates the view prefab at viewName in the window of layer and returns the instance.
    /// A view already open under that name is closed first, so one view stays under the name.
    /// </summary>
    public static GameObject ShowView(string viewName, int layer)
    {
        CloseView(viewName);
        GameObject view = Object.Instantiate(AssetUtils.GetPrefabView(viewName, true), GetWindow(layer).transform);
        view.name = viewName.Substring(viewName.LastIndexOf('/') + 1);
        mViews[viewName] = view;
        return view;
    }

    /// <summary>
    /// The open view under viewName, or null.
    /// </summary>
    public static GameObject GetView(string viewName)
    {
        if (mViews.TryGetValue(viewName, out var view) && view)
        {
            return view;
        }
        mViews.Remove(viewName);
        return null;
    }

    /// <summary>
    /// Destroys the view (at the end of the frame); a name that is not open is ignored.
    /// </summary>
    public static void CloseView(string viewName)
    {
        GameObject view = GetView(viewName);
        if (view)
        {
            mViews.Remove(viewName);
            Object.Destroy(view);
        }
    }

    /// <summary>
    /// Destroys any object in a window (at the end of the frame), whether opened by name or not.
    /// </summary>
    public static void CloseView(GameObject view)
    {
        if (!view)
        {
            return;
        }
        foreach (var pair in mViews)
        {
            if (pair.Value == view)
            {
                mViews.Remove(pair.Key);
                break;
            }
        }
        Object.Destroy(view);
    }

    /// <summary>
    /// The window object of layer, with its Canvas; made when missing.
    /// </summary>
    public static GameObject GetWindow(int layer)
    {
        if (mWindows.TryGetValue(layer, out var window) && window)
        {
            return window;
        }
        if (!mRoot)
        {
            mRoot = new GameObject("WindowManager");
        }
        window = new GameObject("Window" + layer);
        window.transform.SetParent(mRoot.transform, false);
        window.AddComponent<Canvas>().sortingOrder = layer;
        mWindows[layer] = window;
        return window;
    }
}
