using System;
using System.Collections.Generic;

/// <summary>
/// Knows every Singleton created so far, so that a new game can start from fresh instances.
/// </summary>
public static class SingletonRegistry
{
    private static readonly List<Action> mDrops = new List<Action>();

    internal static void Register(Action drop)
    {
        mDrops.Add(drop);
    }

    /// <summary>
    /// Forgets every Singleton instance; the next Instance call creates a new one.
    /// </summary>
    public static void ResetAll()
    {
        var drops = mDrops.ToArray();
        mDrops.Clear();
        foreach (var drop in drops)
        {
            drop();
        }
    }
}
