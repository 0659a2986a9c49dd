// Stand-in for UnityEngine.UI.ToggleGroup (Unity's radio group of toggles).
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Keeps at most one of its toggles on. Toggles join through their group field.</summary>
    public class ToggleGroup : UIBehaviour
    {
        private readonly List<Toggle> mToggles = new List<Toggle>();

        /// <summary>The member toggles that are on, active and enabled.</summary>
        public IEnumerable<Toggle> ActiveToggles()
        {
            return Members().Where(t => t.isOn);
        }

        /// <summary>Whether any active member toggle is on.</summary>
        public bool AnyTogglesOn()
        {
            return Members().Any(t => t.isOn);
        }

        internal void RegisterToggle(Toggle toggle)
        {
            if (!mToggles.Contains(toggle))
            {
                mToggles.Add(toggle);
            }
        }

        internal void UnregisterToggle(Toggle toggle)
        {
            mToggles.Remove(toggle);
        }

        /// <summary>Turns every other active member off.</summary>
        internal void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (Toggle other in Members().ToList())
            {
                if (other == toggle)
                {
                    continue;
                }
                if (sendCallback)
                {
                    other.isOn = false;
                }
                else
                {
                    other.SetIsOnWithoutNotify(false);
                }
            }
        }

        // Unity registers a toggle while it is enabled; the inactive and destroyed ones are left out.
        private IEnumerable<Toggle> Members()
        {
            mToggles.RemoveAll(t => t == null);
            return mToggles.Where(t => t.IsActive());
        }
    }
}
