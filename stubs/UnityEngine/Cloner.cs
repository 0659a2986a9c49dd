// Stand-in for Unity's Object.Instantiate (Unity is not here): clones a hierarchy as the serializer would.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Instantiate: the same component types, serialized fields copied (references into the clone
    /// pointed at the clone), active state copied; then Awake on the clone's active behaviours.
    /// </summary>
    internal static class Cloner
    {
        private static readonly MethodInfo sMemberwiseClone =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.mGameObject;
            if (source == null)
            {
                return CloneAsset(original);
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source, null, map);
            Func<Object, Object> remap = o => map.TryGetValue(o, out Object clone) ? clone : o;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component src)
                {
                    Serialization.CopyFields(src, pair.Value, remap, 0);
                    if (src is Behaviour b)
                    {
                        ((Behaviour)pair.Value).mEnabled = b.mEnabled;
                    }
                }
            }
            root.name = source.name + "(Clone)";

            Transform from = source.mTransform;
            Transform to = root.mTransform;
            Vector3 worldPos = from.position;
            Vector3 worldScale = from.lossyScale;
            if (parent != null)
            {
                to.mParent = parent;
                parent.mChildren.Add(to);
                if (worldPositionStays)
                {
                    to.position = worldPos;
                    Vector3 ps = parent.lossyScale;
                    to.localScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
                }
            }
            else
            {
                to.localPosition = worldPos;
                to.localScale = worldScale;
            }

            if (root.activeInHierarchy)
            {
                // Only Awake reaches the clone here. Unity also calls OnEnable on each enabled
                // behaviour of an active clone right after its Awake, and this loop has no such
                // message.
                EngineLoop.AwakeTree(root);
            }
            return original is GameObject ? root : map[original];
        }

        private static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, false);
            go.mActiveSelf = src.mActiveSelf;
            go.mCovers = src.mCovers;
            map[src] = go;
            map[src.mTransform] = go.mTransform;
            foreach (Component c in src.mComponents)
            {
                if (c is Transform || c.mDestroyed)
                {
                    continue;
                }
                map[c] = go.AddComponentRaw(c.GetType(), false);
            }
            if (parent != null)
            {
                go.mTransform.mParent = parent.mTransform;
                parent.mTransform.mChildren.Add(go.mTransform);
            }
            foreach (Transform child in src.mTransform.mChildren)
            {
                if (!child.mGameObject.mDestroyed)
                {
                    CloneTree(child.mGameObject, go, map);
                }
            }
            return go;
        }

        /// <summary>Clones a non-scene object (a data asset, a sprite, a text).</summary>
        private static Object CloneAsset(Object original)
        {
            Object clone;
            if (original is ScriptableObject so)
            {
                clone = ScriptableObject.CreateInstance(so.GetType());
                Serialization.CopyFields(so, clone, o => o, 0);
            }
            else
            {
                clone = (Object)sMemberwiseClone.Invoke(original, null);
            }
            clone.name = original.name + "(Clone)";
            return clone;
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }
    }
}
