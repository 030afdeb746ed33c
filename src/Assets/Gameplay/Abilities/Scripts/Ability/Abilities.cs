using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities
{
    [System.Serializable]
    public class Abilities
    {
        [SerializeField] private List<Ability> _abilities;

        private List<Ability> Abs => _abilities ??= new List<Ability>(10);
        
        public void Add(Abilities mods)
        {
            if (mods == null)
                return;
            foreach (var modifier in mods.Abs)
            {
                Abs.Add(modifier);
            }
        }

        public void Add(List<Ability> abilities)
        {
            Abs.AddRange(abilities);
        }

        public void Remove(Abilities mods)
        {
            foreach (var modifier in mods.Abs)
            {
                Abs.Remove(modifier);
            }
        }

        public bool Contains(Ability ability)
        {
            return Abs.Contains(ability);
        }
        
        public void Fill(List<Ability> abilities)
        {
            abilities.AddRangeNotNullNoDuplicate(Abs);
        }

        public void Fill(HashSet<Ability> abilities)
        {
            abilities.AddRangeNotNull(Abs);
        }

        public PoolableList<Ability> Pool(out List<Ability> abilities)
        {
            var pool = PoolableList<Ability>.Pool(out abilities);
            Fill(abilities);
            return pool;
        }

        public void Clear() => Abs.Clear();
    }
}
