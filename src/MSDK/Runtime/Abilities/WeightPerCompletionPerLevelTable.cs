/*
 * Stores selection weights as rows indexed by completion, each row holding per-level offsets over
 * one shared base. GetWeightPerLevel copies the base into the row it returns, and GetLevelWeight
 * then adds that base to the offset. The private Matrix property presents the rows as a
 * rectangular array and can rebuild them from one.
 */
using System.Collections.Generic;
using UnityEngine;
using Rentetor.Tools;

namespace Rentetor.MetalSlug.Abilities
{
    [CreateAssetMenu(fileName = "WeightPerCompletionPerLevelTable.asset", menuName = "MetalSlug/PlayerRun/WeightPerCompletionPerLevelTable")]
    public class WeightPerCompletionPerLevelTable : RentetorScriptableObject
    {
        [SerializeField] int _base = 20;
        [SerializeField] List<WeightModifierPerLevel> _entries = new List<WeightModifierPerLevel>(4);
        private bool _includeBase;

        internal int Base => _base;

        /// <summary>
        /// When no row is returned the weight is 0; for example base 20, row [0, 5] and level 2
        /// give 25.
        /// </summary>
        public int GetWeight(int completion, int level) => GetWeightPerLevel(completion)?.GetLevelWeight(level) ?? 0;

        public WeightModifierPerLevel GetWeightPerLevel(int completion)
        {
            var weight = _entries.SafeGet(completion);
            // The row holds its own copy of the base, so it must be fetched through here before
            // GetLevelWeight reflects the current _base.
            if (weight != null) weight.BaseInternal = _base;

            return weight;
        }

        /// <summary>
        /// The getter builds an h-by-w array, with h the row count and w the longest row; shorter
        /// rows are padded with the default, so rows [1, 2] and [3] give [[1, 2], [3, 0]]. When
        /// _includeBase is set, the getter adds the base and the setter subtracts it.
        /// </summary>
        private int[,] Matrix
        {
            get
            {
                var h = _entries.Count;
                var w = 0;

                foreach (var list in _entries) w = Mathf.Max(w, list.Entries.Count);

                var array = new int[h, w];

                for (int y = 0; y < h; y++)
                {
                    var list = _entries[y];

                    for (int x = 0; x < w; x++)
                    {
                        var weightModifier = list.Entries.SafeGetWithDefault(x);

                        if (_includeBase)
                            weightModifier += Base;
                        array[y, x] = weightModifier;
                    }
                }
                return array;
            }
            set
            {
                var h = value.GetLength(0);
                var w = value.GetLength(1);
                _entries.RemoveAllAfterElement(h, true);

                for (int y = 0; y < h; y++)
                {
                    // Existing rows are reused and missing ones appended, so a taller array grows
                    // the list.
                    var weightPerLevel = _entries.SafeGetWithDefault(y) ?? new WeightModifierPerLevel();

                    if (_entries.Count <= y)
                        _entries.Add(weightPerLevel);

                    var list = weightPerLevel.Entries;
                    list.RemoveAllAfterElement(w, true);
                    // Cells are overwritten in place, and any cell past the row's current length
                    // is appended.
                    for (int x = 0; x < w; x++)
                    {
                        var weightModifier = value[y, x];
                        if (_includeBase)
                            weightModifier -= Base;

                        if (list.Count <= x) list.Add(weightModifier);
                        else list[x] = weightModifier;
                    }
                }
            }
        }
    }
}
