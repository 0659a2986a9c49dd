// Stand-in for UnityEngine.Object (Unity is not here).
using System;

namespace UnityEngine
{
    /// <summary>Base of every engine object: a name, and a destroyed object equals null.</summary>
    public class Object
    {
        private string mName;
        internal bool mDestroyed;

        /// <summary>The object's name (a component answers its GameObject's name).</summary>
        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return mName;
        }

        internal virtual void SetName(string value)
        {
            mName = value;
        }

        /// <summary>True when the reference is null or the object was destroyed.</summary>
        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.mDestroyed;
        }

        /// <summary>"Exists and is not destroyed".</summary>
        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        /// <summary>Equal when both are the same object, or both are null or destroyed.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        /// <summary>Negation of ==.</summary>
        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>Same rule as ==.</summary>
        public override bool Equals(object other)
        {
            if (other == null)
            {
                return IsNull(this);
            }
            Object o = other as Object;
            return !ReferenceEquals(o, null) && this == o;
        }

        /// <summary>Identity hash.</summary>
        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>Name and type, as Unity prints it.</summary>
        public override string ToString()
        {
            return (name ?? string.Empty) + " (" + GetType().FullName + ")";
        }

        /// <summary>Generic form of Instantiate(original).</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false);
        }

        /// <summary>Generic form of Instantiate(original, parent).</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, false);
        }

        /// <summary>Destroys the object at the end of the current frame (OnDestroy then).</summary>
        public static void Destroy(Object obj)
        {
            EngineLoop.DestroyLater(obj);
        }

        /// <summary>Destroys the object at once (OnDestroy inside this call).</summary>
        public static void DestroyImmediate(Object obj)
        {
            EngineLoop.DestroyNow(obj);
        }

        /// <summary>One scene only: nothing to do.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>The first active component of that type in the scene, or null.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        /// <summary>The first active component of that type in the scene, or null.</summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in EngineLoop.AllObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                Component c = go.GetComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }
    }
}
