// Stand-in for the device screen and touch input (Unity's EventSystem and input module): the screen is text.
using System;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// The host's view of the screen. Dump lists the active objects that carry a button, a
    /// toggle or a text; Tap touches one the way Unity's event system delivers a touch.
    /// A path is the object names from the root joined with '/'; among siblings of the same
    /// name the second and later get "#2", "#3", ... so every path is unique.
    /// </summary>
    public static class TextScreen
    {
        /// <summary>
        /// One line per active object with an enabled Button, Toggle or TextMeshProUGUI:
        /// <c>path [button]</c>, <c>[button, not interactable]</c>, <c>[toggle on]</c> or
        /// <c>[toggle off]</c> (also marked when not interactable), then the text in quotes
        /// with line breaks written as \n.
        /// </summary>
        public static string Dump()
        {
            var sb = new StringBuilder();
            foreach (KeyValuePair<string, GameObject> entry in ActiveObjects())
            {
                string line = Describe(entry.Value);
                if (line != null)
                {
                    sb.Append(entry.Key).Append(line).Append('\n');
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Taps the active object at the path (an exact path or, failing that, the only active
        /// object whose path ends with "/" + path). As a touch in Unity: pointer enter on the
        /// object and its parents; pointer down to the nearest object up the hierarchy that
        /// handles it; pointer up to the pressed object; click to it when it is also the nearest
        /// click handler (Button.onClick, Toggle flip); pointer exit on the object and its parents.
        /// Only enabled components on active objects get events; an exception in a handler is
        /// logged (Debug.LogException) and the tap goes on. False when no object matches.
        /// </summary>
        public static bool Tap(string path)
        {
            GameObject target = Find(path);
            if (target == null)
            {
                return false;
            }
            var data = new PointerEventData();
            List<GameObject> chain = Ancestry(target);

            foreach (GameObject go in chain)
            {
                Execute<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
            }
            GameObject pressed = ExecuteHierarchy<IPointerDownHandler>(chain, h => h.OnPointerDown(data));
            GameObject clickHandler = FindHandler<IPointerClickHandler>(chain);
            if (pressed == null)
            {
                pressed = clickHandler;
            }
            if (pressed != null)
            {
                Execute<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
                if (pressed == FindHandler<IPointerClickHandler>(chain))
                {
                    Execute<IPointerClickHandler>(pressed, h => h.OnPointerClick(data));
                }
            }
            foreach (GameObject go in chain)
            {
                Execute<IPointerExitHandler>(go, h => h.OnPointerExit(data));
            }
            return true;
        }

        private static string Describe(GameObject go)
        {
            Button button = Enabled<Button>(go);
            Toggle toggle = Enabled<Toggle>(go);
            TextMeshProUGUI text = Enabled<TextMeshProUGUI>(go);
            if (button == null && toggle == null && text == null)
            {
                return null;
            }
            var sb = new StringBuilder();
            if (button != null)
            {
                sb.Append(button.interactable ? " [button]" : " [button, not interactable]");
            }
            if (toggle != null)
            {
                sb.Append(toggle.isOn ? " [toggle on" : " [toggle off");
                sb.Append(toggle.interactable ? "]" : ", not interactable]");
            }
            if (text != null)
            {
                string s = text.text ?? "";
                sb.Append(" \"").Append(s.Replace("\r", "").Replace("\n", "\\n")).Append('"');
            }
            return sb.ToString();
        }

        private static T Enabled<T>(GameObject go) where T : Behaviour
        {
            foreach (T c in go.GetComponents<T>())
            {
                if (c != null && c.enabled)
                {
                    return c;
                }
            }
            return null;
        }

        private static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            GameObject suffixMatch = null;
            int suffixCount = 0;
            string suffix = "/" + path;
            foreach (KeyValuePair<string, GameObject> entry in ActiveObjects())
            {
                if (entry.Key == path)
                {
                    return entry.Value;
                }
                if (entry.Key.EndsWith(suffix, StringComparison.Ordinal))
                {
                    suffixMatch = entry.Value;
                    suffixCount++;
                }
            }
            return suffixCount == 1 ? suffixMatch : null;
        }

        /// <summary>
        /// Every active object under the roots, depth first, with its path; an object that an
        /// active one covers (the view file's "covers") is left out with its children.
        /// </summary>
        private static List<KeyValuePair<string, GameObject>> ActiveObjects()
        {
            var result = new List<KeyValuePair<string, GameObject>>();
            var roots = new List<GameObject>();
            foreach (GameObject root in EngineLoop.Roots)
            {
                if (root != null)
                {
                    roots.Add(root);
                }
            }
            List<string> names = UniqueNames(roots);
            for (int i = 0; i < roots.Count; i++)
            {
                Collect(roots[i], names[i], result);
            }
            var covered = new HashSet<GameObject>();
            foreach (KeyValuePair<string, GameObject> entry in result)
            {
                foreach (string name in entry.Value.mCovers ?? new string[0])
                {
                    covered.Add(NearestNamed(entry.Value, name));
                }
            }
            result.RemoveAll(entry => Ancestry(entry.Value).Exists(covered.Contains));
            return result;
        }

        /// <summary>The nearest child of that name of the object's parents, or null.</summary>
        private static GameObject NearestNamed(GameObject go, string name)
        {
            for (Transform t = go.transform.parent; t != null; t = t.parent)
            {
                for (int i = 0; i < t.childCount; i++)
                {
                    if (t.GetChild(i).gameObject.name == name)
                    {
                        return t.GetChild(i).gameObject;
                    }
                }
            }
            return null;
        }

        private static void Collect(GameObject go, string path, List<KeyValuePair<string, GameObject>> result)
        {
            if (!go.activeSelf)
            {
                return;
            }
            result.Add(new KeyValuePair<string, GameObject>(path, go));
            Transform tr = go.transform;
            var children = new List<GameObject>();
            for (int i = 0; i < tr.childCount; i++)
            {
                children.Add(tr.GetChild(i).gameObject);
            }
            List<string> names = UniqueNames(children);
            for (int i = 0; i < children.Count; i++)
            {
                Collect(children[i], path + "/" + names[i], result);
            }
        }

        /// <summary>The names of siblings, the second and later of a name suffixed "#2", "#3", ...</summary>
        private static List<string> UniqueNames(List<GameObject> siblings)
        {
            var seen = new Dictionary<string, int>();
            var names = new List<string>();
            foreach (GameObject go in siblings)
            {
                string name = go.name ?? "";
                int n;
                seen.TryGetValue(name, out n);
                n++;
                seen[name] = n;
                names.Add(n == 1 ? name : name + "#" + n);
            }
            return names;
        }

        /// <summary>The object and its parents, nearest first.</summary>
        private static List<GameObject> Ancestry(GameObject go)
        {
            var chain = new List<GameObject>();
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                chain.Add(t.gameObject);
            }
            return chain;
        }

        /// <summary>The enabled components of an active object that handle T.</summary>
        private static List<T> Handlers<T>(GameObject go) where T : class, IEventSystemHandler
        {
            var handlers = new List<T>();
            if (go == null || !go.activeInHierarchy)
            {
                return handlers;
            }
            foreach (Component c in go.GetComponents<Component>())
            {
                var behaviour = c as Behaviour;
                if (c is T handler && behaviour != null && behaviour.enabled)
                {
                    handlers.Add(handler);
                }
            }
            return handlers;
        }

        /// <summary>Sends the event to every handler on the object; true if there was one.</summary>
        private static bool Execute<T>(GameObject go, Action<T> send) where T : class, IEventSystemHandler
        {
            List<T> handlers = Handlers<T>(go);
            foreach (T handler in handlers)
            {
                var behaviour = handler as Behaviour;
                if (behaviour == null || !behaviour.enabled || !go.activeInHierarchy)
                {
                    continue;
                }
                try
                {
                    send(handler);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return handlers.Count > 0;
        }

        /// <summary>Sends the event to the nearest object in the chain that handles it; returns that object.</summary>
        private static GameObject ExecuteHierarchy<T>(List<GameObject> chain, Action<T> send) where T : class, IEventSystemHandler
        {
            foreach (GameObject go in chain)
            {
                if (Execute(go, send))
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>The nearest object in the chain with a handler for T.</summary>
        private static GameObject FindHandler<T>(List<GameObject> chain) where T : class, IEventSystemHandler
        {
            foreach (GameObject go in chain)
            {
                if (Handlers<T>(go).Count > 0)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
