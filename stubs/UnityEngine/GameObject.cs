// Stand-in for UnityEngine.GameObject (Unity is not here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A scene object: a RectTransform plus components, active or not.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal readonly RectTransform mTransform;
        internal bool mActiveSelf = true;
        /// <summary>
        /// The view file's "covers": names of the objects that this one lies over while it is
        /// active (each the nearest child of that name up its parents). TextScreen skips them.
        /// </summary>
        internal string[] mCovers;
        /// <summary>Part of a loaded prefab asset: never in the scene or the loop.</summary>
        internal readonly bool mIsAsset;

        /// <summary>An empty active object at the scene root.</summary>
        public GameObject() : this("New Game Object")
        {
        }

        /// <summary>An empty active object with that name at the scene root.</summary>
        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            mIsAsset = isAsset;
            mTransform = new RectTransform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            if (!isAsset)
            {
                EngineLoop.RegisterObject(this);
            }
        }

        /// <summary>The object's Transform, always a RectTransform.</summary>
        public Transform transform
        {
            get { return mTransform; }
        }

        /// <summary>The object itself.</summary>
        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>The object's own active flag.</summary>
        public bool activeSelf
        {
            get { return mActiveSelf; }
        }

        /// <summary>Active itself and every parent active.</summary>
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = mTransform; t != null; t = t.mParent)
                {
                    if (!t.mGameObject.mActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>Activates or deactivates; Awake on first activation, coroutines stop on deactivation.</summary>
        public void SetActive(bool value)
        {
            EngineLoop.SetActive(this, value);
        }

        /// <summary>Adds a component (and its RequireComponent types); Awake runs at once if the object is active.</summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds a component of that type; Awake runs at once if the object is active.</summary>
        public Component AddComponent(Type componentType)
        {
            Component c = AddComponentRaw(componentType, true);
            if (c is MonoBehaviour mb && !mIsAsset && activeInHierarchy)
            {
                EngineLoop.Awake(mb);
            }
            return c;
        }

        /// <summary>Creates and attaches the component without sending Awake.</summary>
        internal Component AddComponentRaw(Type componentType, bool addRequired)
        {
            if (componentType == typeof(Transform) || componentType == typeof(RectTransform))
            {
                return mTransform;
            }
            object[] required = addRequired ? componentType.GetCustomAttributes(typeof(RequireComponent), true) : new object[0];
            foreach (RequireComponent req in required)
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && GetComponent(t) == null)
                    {
                        AddComponent(t);
                    }
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.mGameObject = this;
            mComponents.Add(c);
            if (c is MonoBehaviour mb && !mIsAsset)
            {
                EngineLoop.RegisterBehaviour(mb);
            }
            return c;
        }

        /// <summary>A component of type T (class or interface) on this object, or null.</summary>
        public T GetComponent<T>()
        {
            foreach (Component c in mComponents)
            {
                if (c is T t && !c.mDestroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        /// <summary>A component of that type on this object, or null.</summary>
        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents)
            {
                if (type.IsInstanceOfType(c) && !c.mDestroyed)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>All components of type T on this object.</summary>
        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in mComponents)
            {
                if (c is T t && !c.mDestroyed)
                {
                    result.Add(t);
                }
            }
            return result.ToArray();
        }

        /// <summary>Depth-first search of this object and its active children.</summary>
        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        /// <summary>Depth-first search of this object and its children.</summary>
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive, true);
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>All components of type T on this object and its active children, depth first.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false, false);
        }

        private T[] GetComponentsInChildren<T>(bool includeInactive, bool firstOnly)
        {
            List<T> result = new List<T>();
            Collect(this, includeInactive, firstOnly, result);
            return result.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, bool firstOnly, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.mComponents)
            {
                if (c is T t && !c.mDestroyed)
                {
                    result.Add(t);
                    if (firstOnly)
                    {
                        return;
                    }
                }
            }
            foreach (Transform child in go.mTransform.mChildren)
            {
                if (child.mGameObject.mDestroyed)
                {
                    continue;
                }
                Collect(child.mGameObject, includeInactive, firstOnly, result);
                if (firstOnly && result.Count > 0)
                {
                    return;
                }
            }
        }
    }
}
