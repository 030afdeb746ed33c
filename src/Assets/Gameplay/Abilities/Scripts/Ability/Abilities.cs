/*
 * A serializable collection of Ability assets that can be merged, subtracted and copied out. All
 * members go through Items, so the backing list is created on first use if the serialized field is
 * null.
 */
using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities
{
    [System.Serializable]
    public class Abilities
    {
        [SerializeField] private List<Ability> _abilities;

        /// <summary>
        /// Created with capacity 10 the first time it is read while the field is null.
        /// </summary>
        private List<Ability> Items => _abilities ??= new List<Ability>(10);
        
        public void Add(Abilities other)
        {
            // A null source adds nothing; an ability already present is added again, so duplicates
            // can build up.
            if (other == null)
                return;
            foreach (var ability in other.Items)
            {
                Items.Add(ability);
            }
        }

        public void Add(List<Ability> abilities)
        {
            Items.AddRange(abilities);
        }

        public void Remove(Abilities other)
        {
            foreach (var ability in other.Items)
            {
                // List.Remove drops only the first match, so an ability held twice here loses one
                // copy per call.
                Items.Remove(ability);
            }
        }

        public bool Contains(Ability ability)
        {
            return Items.Contains(ability);
        }
        
        public void Fill(List<Ability> abilities)
        {
            abilities.AddRangeNotNullNoDuplicate(Items);
        }

        public void Fill(HashSet<Ability> abilities)
        {
            abilities.AddRangeNotNull(Items);
        }

        /// <summary>
        /// Rents a pooled list, fills it with this collection's abilities, and returns the pool
        /// handle that owns that list.
        /// </summary>
        public PoolableList<Ability> Pool(out List<Ability> abilities)
        {
            var pool = PoolableList<Ability>.Pool(out abilities);
            Fill(abilities);
            return pool;
        }

        public void Clear() => Items.Clear();
    }
}
