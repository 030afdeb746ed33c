/*
 * A lookup asset that maps string ids to Ability assets by scanning a serialized list. It offers a
 * coroutine-style result, a direct lookup and a pooled batch lookup built on the direct one.
 */
using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities
{
    [CreateAssetMenu(fileName = "AbilitiesTable", menuName = "MetalSlug/Abilities/AbilitiesTable")]
    public class AbilitiesTable : RentetorScriptableObject
    {
        [SerializeField] private List<Ability> _entries;


        /// <summary>
        /// Linear scan; the first non-null entry whose UniqueId (the asset name) matches wins.
        /// </summary>
        public AsyncLoadAbility GetAbility(string uniqueId)
        {
            foreach (var entry in _entries)
            {
                if (entry.IsNotNull())
                {
                    if (entry.UniqueId == uniqueId)
                    {
                        return new AsyncLoadAbility(entry);
                    }
                }
            }

            // When no id matches, the wrapper still comes back, with a null Ability.
            return new AsyncLoadAbility(null);
        }
        
        public Ability GetAbilityImmediate(string uniqueId)
        {
            foreach (var entry in _entries)
            {
                if (entry.IsNotNull())
                {
                    if (entry.UniqueId == uniqueId)
                    {
                        return entry;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Ids with no match give null, which AddNotNullNoDuplicate is given to filter, so the list
        /// can be shorter than ids.
        /// </summary>
        public PoolableList<Ability> PoolAbilities(string[] ids, out List<Ability> abilities)
        {
            var pool = PoolableList<Ability>.Pool(out abilities);

            foreach (var id in ids)
            {
                var ability = GetAbilityImmediate(id);
                abilities.AddNotNullNoDuplicate(ability);
            }

            return pool;
        }

        /// <summary>
        /// A yield instruction that is already finished: keepWaiting is false, so a coroutine
        /// yielding it resumes without waiting for any load.
        /// </summary>
        public class AsyncLoadAbility : CustomYieldInstruction
        {
            public Ability Ability { get; private set; }

            public AsyncLoadAbility(Ability ability)
            {
                this.Ability = ability;
            }

            public override bool keepWaiting => false;
        }
    }
}
