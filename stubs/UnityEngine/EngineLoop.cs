// Stand-in for the Unity player loop (Unity itself is not here): the host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The frame loop that the example and the tests drive.</summary>
    public static class EngineLoop
    {
        /// <summary>Once a frame, after every Update, with the frame's time step.</summary>
        public static event Action<float> OnUpdate;
        /// <summary>Once a fixed step (1/60 s), after every FixedUpdate.</summary>
        public static event Action<float> OnFixedUpdate;
        /// <summary>When the scene is unloaded (every object destroyed).</summary>
        public static event Action OnUnload;

        /// <summary>Length of a frame and of a fixed step: 1/60 s of game time.</summary>
        public const float DeltaTime = 1f / 60f;

        private enum Msg
        {
            Awake,
            Start,
            Update,
            FixedUpdate,
            OnDestroy,
            OnApplicationPause,
            OnApplicationFocus,
            OnApplicationQuit
        }

        private static readonly Dictionary<Type, MethodInfo[]> sMessageCache = new Dictionary<Type, MethodInfo[]>();
        private static readonly List<GameObject> sObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> sPendingStart = new List<MonoBehaviour>();
        private static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        private static readonly List<Object> sPendingDestroy = new List<Object>();
        private static int sFrame;

        private static double TimeExact
        {
            // Game time is the frame count over 60, so each Step adds exactly 1/60 s whatever
            // wall-clock time passed. In Unity the time step follows the real length of each
            // frame.
            get { return sFrame / 60.0; }
        }

        /// <summary>Active and inactive root objects of the scene, in creation order.</summary>
        public static IEnumerable<GameObject> Roots
        {
            get
            {
                List<GameObject> roots = new List<GameObject>();
                foreach (GameObject go in sObjects)
                {
                    if (!go.mDestroyed && go.mTransform.mParent == null)
                    {
                        roots.Add(go);
                    }
                }
                return roots;
            }
        }

        /// <summary>
        /// One frame of 1/60 s: pending Starts, FixedUpdate then OnFixedUpdate, Update then coroutines
        /// then OnUpdate, then the Destroys of the frame.
        /// </summary>
        public static void Step()
        {
            sFrame++;
            Input.BeginFrame();
            RunStarts();

            // Exactly one FixedUpdate pass runs per Step, because the fixed step and the frame
            // have the same length here. Unity runs as many fixed steps (0.02 s by default) as the
            // elapsed time holds, which may be none or several in one frame.
            int count = sBehaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour b = sBehaviours[i];
                if (b.mMessages[(int)Msg.FixedUpdate] != null && CanUpdate(b))
                {
                    Send(b, Msg.FixedUpdate, null);
                }
            }
            Raise(OnFixedUpdate, DeltaTime);

            count = sBehaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour b = sBehaviours[i];
                if (b.mMessages[(int)Msg.Update] != null && CanUpdate(b))
                {
                    Send(b, Msg.Update, null);
                }
            }
            RunCoroutines();
            Raise(OnUpdate, DeltaTime);

            ProcessDestroys();
            Input.EndFrame();
            sObjects.RemoveAll(o => o.mDestroyed);
            sBehaviours.RemoveAll(b => b.mDestroyed);
        }

        /// <summary>Steps frames for that much game time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / (double)DeltaTime - 1e-4);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        /// <summary>The app goes to the background: OnApplicationPause(true), then OnApplicationFocus(false); PlayerPrefs are written.</summary>
        public static void Pause()
        {
            SendToActive(Msg.OnApplicationPause, true);
            SendToActive(Msg.OnApplicationFocus, false);
            PlayerPrefs.Save();
        }

        /// <summary>The app comes back: OnApplicationFocus(true), then OnApplicationPause(false).</summary>
        public static void Resume()
        {
            SendToActive(Msg.OnApplicationFocus, true);
            SendToActive(Msg.OnApplicationPause, false);
        }

        /// <summary>The app quits: OnApplicationQuit to every active behaviour; PlayerPrefs are written.</summary>
        public static void Quit()
        {
            SendToActive(Msg.OnApplicationQuit, null);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Destroys every scene object at once (OnDestroy called), clears the loop, the time, the
        /// loaded assets and the other static state of the stand-in, then raises OnUnload.
        /// </summary>
        public static void Unload()
        {
            sPendingDestroy.Clear();
            for (int pass = 0; pass < 8; pass++)
            {
                List<GameObject> roots = new List<GameObject>(Roots);
                if (roots.Count == 0)
                {
                    break;
                }
                foreach (GameObject go in roots)
                {
                    DestroyNow(go);
                }
            }
            foreach (Coroutine c in sCoroutines)
            {
                c.Stop();
            }
            sObjects.Clear();
            sBehaviours.Clear();
            sPendingStart.Clear();
            sCoroutines.Clear();
            sPendingDestroy.Clear();
            sMessageCache.Clear();
            sFrame = 0;
            Resources.UnloadAll();
            PlayerPrefs.DropCache();
            Serialization.ClearCache();
            Input.Reset();
            Application.Reset();
            OnUnload?.Invoke();
        }

        // ---- registration and lifecycle (used by GameObject, Transform, Object) ----

        internal static void RegisterObject(GameObject go)
        {
            sObjects.Add(go);
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            return sObjects.ToArray();
        }

        internal static void RegisterBehaviour(MonoBehaviour b)
        {
            b.mMessages = MessagesOf(b.GetType());
            sBehaviours.Add(b);
        }

        /// <summary>Sends Awake once and schedules Start.</summary>
        internal static void Awake(MonoBehaviour b)
        {
            if (b.mAwoken || b.mDestroyed)
            {
                return;
            }
            b.mAwoken = true;
            sPendingStart.Add(b);
            Send(b, Msg.Awake, null);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.mActiveSelf == value)
            {
                return;
            }
            bool wasActive = go.activeInHierarchy;
            go.mActiveSelf = value;
            ActiveChanged(go, wasActive);
        }

        /// <summary>After SetActive or SetParent: Awake what became active, stop coroutines of what became inactive.</summary>
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (go.mIsAsset || go.mDestroyed)
            {
                return;
            }
            bool nowActive = go.activeInHierarchy;
            if (wasActive == nowActive)
            {
                return;
            }
            // Becoming active only runs Awake for behaviours not yet awoken, and becoming inactive
            // only stops coroutines. Unity also sends OnEnable or OnDisable to the enabled
            // behaviours of the tree on each such change.
            if (nowActive)
            {
                AwakeTree(go);
            }
            else
            {
                StopCoroutinesTree(go);
            }
        }

        /// <summary>Awake on every not yet awoken behaviour of the active part of the tree, parents first.</summary>
        internal static void AwakeTree(GameObject go)
        {
            if (go.mDestroyed || !go.mActiveSelf)
            {
                return;
            }
            foreach (Component c in go.mComponents.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.mAwoken)
                {
                    if (!go.activeInHierarchy)
                    {
                        return;
                    }
                    Awake(mb);
                }
            }
            foreach (Transform child in go.mTransform.mChildren.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                AwakeTree(child.mGameObject);
            }
        }

        private static void StopCoroutinesTree(GameObject go)
        {
            foreach (Component c in go.mComponents)
            {
                if (c is MonoBehaviour mb)
                {
                    StopAllCoroutines(mb);
                }
            }
            foreach (Transform child in go.mTransform.mChildren)
            {
                StopCoroutinesTree(child.mGameObject);
            }
        }

        internal static int RootIndex(GameObject go)
        {
            int i = 0;
            foreach (GameObject root in Roots)
            {
                if (root == go)
                {
                    return i;
                }
                i++;
            }
            return -1;
        }

        // ---- destroy ----

        internal static void DestroyLater(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            if (IsAsset(obj))
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            sPendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            if (IsAsset(obj))
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
            }
            else
            {
                obj.mDestroyed = true;
            }
        }

        private static bool IsAsset(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.mGameObject;
            return go != null && go.mIsAsset;
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(go, tree);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.mComponents.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.mDestroyed)
                    {
                        StopAllCoroutines(mb);
                        if (mb.mAwoken)
                        {
                            Send(mb, Msg.OnDestroy, null);
                        }
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.mComponents)
                {
                    c.mDestroyed = true;
                    if (c is MonoBehaviour mb)
                    {
                        StopAllCoroutines(mb);
                    }
                }
                g.mDestroyed = true;
            }
            Transform parent = go.mTransform.mParent;
            if (parent != null)
            {
                parent.mChildren.Remove(go.mTransform);
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> tree)
        {
            if (go.mDestroyed)
            {
                return;
            }
            tree.Add(go);
            foreach (Transform child in go.mTransform.mChildren)
            {
                CollectTree(child.mGameObject, tree);
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                StopAllCoroutines(mb);
                if (mb.mAwoken)
                {
                    Send(mb, Msg.OnDestroy, null);
                }
                StopAllCoroutines(mb);
            }
            c.mDestroyed = true;
            c.mGameObject.mComponents.Remove(c);
        }

        private static void ProcessDestroys()
        {
            while (sPendingDestroy.Count > 0)
            {
                Object[] batch = sPendingDestroy.ToArray();
                sPendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            GameObject go = owner.mGameObject;
            if (owner.mDestroyed || go == null || go.mIsAsset || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine);
            owner.mCoroutines.Add(c);
            sCoroutines.Add(c);
            c.Advance(sFrame, TimeExact);
            if (c.mDone)
            {
                owner.mCoroutines.Remove(c);
            }
            return c;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            if (c == null)
            {
                return;
            }
            c.Stop();
            c.mOwner.mCoroutines.Remove(c);
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in owner.mCoroutines.ToArray())
            {
                if (ReferenceEquals(c.mRoutine, routine))
                {
                    StopCoroutine(c);
                }
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            if (owner.mCoroutines.Count == 0)
            {
                return;
            }
            foreach (Coroutine c in owner.mCoroutines.ToArray())
            {
                c.Stop();
            }
            owner.mCoroutines.Clear();
        }

        private static void RunCoroutines()
        {
            int count = sCoroutines.Count;
            double time = TimeExact;
            for (int i = 0; i < count; i++)
            {
                Coroutine c = sCoroutines[i];
                if (c.Ready(sFrame, time))
                {
                    c.Advance(sFrame, time);
                    if (c.mDone)
                    {
                        c.mOwner.mCoroutines.Remove(c);
                    }
                }
            }
            sCoroutines.RemoveAll(c => c.mDone);
        }

        // ---- messages ----

        private static void RunStarts()
        {
            int i = 0;
            while (i < sPendingStart.Count)
            {
                MonoBehaviour b = sPendingStart[i];
                if (b.mDestroyed || b.mStarted)
                {
                    sPendingStart.RemoveAt(i);
                    continue;
                }
                if (!b.mEnabled || !b.mGameObject.activeInHierarchy)
                {
                    i++;
                    continue;
                }
                sPendingStart.RemoveAt(i);
                b.mStarted = true;
                Send(b, Msg.Start, null);
            }
        }

        private static bool CanUpdate(MonoBehaviour b)
        {
            return !b.mDestroyed && b.mStarted && b.mEnabled && b.mGameObject.activeInHierarchy;
        }

        private static void SendToActive(Msg msg, object arg)
        {
            foreach (MonoBehaviour b in sBehaviours.ToArray())
            {
                if (!b.mDestroyed && b.mAwoken && b.mGameObject.activeInHierarchy)
                {
                    Send(b, msg, arg);
                }
            }
        }

        /// <summary>Calls the message by name (most-derived declaration); exceptions are logged, as Unity does.</summary>
        private static void Send(MonoBehaviour b, Msg msg, object arg)
        {
            MethodInfo m = (b.mMessages ?? MessagesOf(b.GetType()))[(int)msg];
            if (m == null)
            {
                return;
            }
            try
            {
                object[] args = msg == Msg.OnApplicationPause || msg == Msg.OnApplicationFocus ? new[] { arg } : null;
                object result = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (msg == Msg.Start && result is IEnumerator routine)
                {
                    StartCoroutine(b, routine);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static MethodInfo[] MessagesOf(Type type)
        {
            if (sMessageCache.TryGetValue(type, out MethodInfo[] found))
            {
                return found;
            }
            string[] names = Enum.GetNames(typeof(Msg));
            MethodInfo[] methods = new MethodInfo[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                Msg msg = (Msg)i;
                Type[] parameters = msg == Msg.OnApplicationPause || msg == Msg.OnApplicationFocus
                    ? new[] { typeof(bool) }
                    : Type.EmptyTypes;
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo m = t.GetMethod(names[i],
                        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, parameters, null);
                    if (m != null)
                    {
                        methods[i] = m;
                        break;
                    }
                }
            }
            sMessageCache[type] = methods;
            return methods;
        }

        private static void Raise(Action<float> handlers, float dt)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Action<float> h in handlers.GetInvocationList())
            {
                try
                {
                    h(dt);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
