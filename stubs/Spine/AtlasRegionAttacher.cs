// Stand-in for Spine.Unity.AtlasRegionAttacher, in the project's modified form (SetSlot, a pair constructor).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>Puts atlas regions on skeleton slots; the slot-to-region pairs are recorded.</summary>
    public class AtlasRegionAttacher : MonoBehaviour
    {
        /// <summary>A slot name and the atlas region to show on it.</summary>
        [Serializable]
        public class SlotRegionPair
        {
            public string slot;
            public string region;

            public SlotRegionPair(string slot, string region)
            {
                this.slot = slot;
                this.region = region;
            }
        }

        /// <summary>The region attached to each slot so far.</summary>
        [NonSerialized] public List<SlotRegionPair> attachments = new List<SlotRegionPair>();

        /// <summary>Attaches each pair's region to its slot, replacing that slot's earlier region.</summary>
        public void SetSlot(List<SlotRegionPair> pairs)
        {
            foreach (SlotRegionPair pair in pairs)
            {
                attachments.RemoveAll(p => p.slot == pair.slot);
                attachments.Add(pair);
            }
        }
    }
}
