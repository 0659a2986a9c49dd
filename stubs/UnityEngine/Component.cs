// Stand-in for UnityEngine.Component (Unity is not here).
namespace UnityEngine
{
    /// <summary>Anything attached to a GameObject.</summary>
    public class Component : Object
    {
        internal GameObject mGameObject;

        /// <summary>The object this component is attached to.</summary>
        public GameObject gameObject
        {
            get { return mGameObject; }
        }

        /// <summary>The Transform (always a RectTransform here) of the object.</summary>
        public Transform transform
        {
            get { return mGameObject != null ? mGameObject.transform : null; }
        }

        internal override string GetName()
        {
            return mGameObject != null ? mGameObject.name : base.GetName();
        }

        internal override void SetName(string value)
        {
            if (mGameObject != null)
            {
                mGameObject.name = value;
            }
            else
            {
                base.SetName(value);
            }
        }

        /// <summary>A component of type T on the same object, or null.</summary>
        public T GetComponent<T>()
        {
            return mGameObject.GetComponent<T>();
        }

        /// <summary>Depth-first search of this object and its active children.</summary>
        public T GetComponentInChildren<T>()
        {
            return mGameObject.GetComponentInChildren<T>();
        }
    }
}
