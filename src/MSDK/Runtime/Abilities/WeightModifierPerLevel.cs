/*
 * Per-level weight offsets that are added to a base value copied in by the owning table.
 */
using Rentetor.Tools;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities
{
    [System.Serializable]
    public class WeightModifierPerLevel
    {
        [SerializeField] List<int> _entries = new List<int>(4);
        internal List<int> Entries { get => _entries; set => _entries = value; }
        internal int BaseInternal { get; set; }

        /// <summary>
        /// Level is 1-based: level 3 with entries [5, 8, 2] and base 20 gives 2 + 20 = 22.
        /// </summary>
        public int GetLevelWeight(int level) => Entries.SafeGet(level - 1) + BaseInternal;
    }
}
