// Stand-in for UnityEngine.ScriptableObject (Unity is not here).
using System;

namespace UnityEngine
{
    /// <summary>A data asset (the config tables); loaded from JSON by Resources.</summary>
    public class ScriptableObject : Object
    {
        /// <summary>A new instance of that type.</summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = string.Empty;
            return so;
        }
    }
}
