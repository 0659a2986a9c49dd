// Stand-in for UnityEngine.Transform (Unity is not here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Position, scale and the parent/child hierarchy (no rotation: nothing rotates).</summary>
    public class Transform : Component, IEnumerable
    {
        [SerializeField] private Vector3 m_LocalPosition;
        [SerializeField] private Vector3 m_LocalScale = Vector3.one;
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();

        internal Transform()
        {
        }

        /// <summary>Position relative to the parent.</summary>
        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        /// <summary>Scale relative to the parent.</summary>
        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        /// <summary>World scale (product of the local scales up the chain).</summary>
        public Vector3 lossyScale
        {
            get { return mParent == null ? m_LocalScale : Vector3.Scale(mParent.lossyScale, m_LocalScale); }
        }

        /// <summary>World position.</summary>
        public Vector3 position
        {
            get { return mParent == null ? m_LocalPosition : mParent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }

        /// <summary>The parent, or null at the scene root; setting it keeps the world position.</summary>
        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value, true); }
        }

        /// <summary>Number of children (destroyed ones count until the end of the frame).</summary>
        public int childCount
        {
            get { return mChildren.Count; }
        }

        /// <summary>The child at that sibling index.</summary>
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= mChildren.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return mChildren[index];
        }

        /// <summary>Re-parents, keeping the world position.</summary>
        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        /// <summary>Re-parents as the last child; worldPositionStays keeps the world position and scale.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, this) || ReferenceEquals(p, mParent))
            {
                return;
            }
            Vector3 worldPos = position;
            Vector3 worldScale = lossyScale;
            bool wasActive = mGameObject.activeInHierarchy;
            if (mParent != null)
            {
                mParent.mChildren.Remove(this);
            }
            mParent = p;
            if (p != null)
            {
                p.mChildren.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPos;
                if (p != null)
                {
                    Vector3 ps = p.lossyScale;
                    m_LocalScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
                }
                else
                {
                    m_LocalScale = worldScale;
                }
            }
            EngineLoop.ActiveChanged(mGameObject, wasActive);
        }

        /// <summary>Index among the parent's children.</summary>
        public int GetSiblingIndex()
        {
            if (mParent == null)
            {
                return EngineLoop.RootIndex(mGameObject);
            }
            return mParent.mChildren.IndexOf(this);
        }

        /// <summary>Moves this to that index among the parent's children.</summary>
        public void SetSiblingIndex(int index)
        {
            if (mParent == null)
            {
                return;
            }
            List<Transform> list = mParent.mChildren;
            list.Remove(this);
            index = Math.Max(0, Math.Min(index, list.Count));
            list.Insert(index, this);
        }

        /// <summary>Moves this to the end of the parent's children.</summary>
        public void SetAsLastSibling()
        {
            if (mParent == null)
            {
                return;
            }
            SetSiblingIndex(mParent.mChildren.Count);
        }

        /// <summary>Unparents every child (each keeps its world position).</summary>
        public void DetachChildren()
        {
            foreach (Transform child in mChildren.ToArray())
            {
                child.SetParent(null, true);
            }
        }

        /// <summary>A descendant by name or by path ("A/B"), or null.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform found = null;
                foreach (Transform child in t.mChildren)
                {
                    if (child.name == part && !child.mDestroyed)
                    {
                        found = child;
                        break;
                    }
                }
                if (found == null)
                {
                    return null;
                }
                t = found;
            }
            return t;
        }

        /// <summary>Local point to world point.</summary>
        public Vector3 TransformPoint(Vector3 p)
        {
            return position + Vector3.Scale(lossyScale, p);
        }

        /// <summary>World point to local point.</summary>
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 d = p - position;
            Vector3 s = lossyScale;
            return new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
        }

        /// <summary>Enumerates the children (foreach (Transform child in transform)).</summary>
        public IEnumerator GetEnumerator()
        {
            return mChildren.ToArray().GetEnumerator();
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }
    }
}
