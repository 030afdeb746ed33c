/*
 * Groups abilities into ordered upgrade chains and answers level questions from them: the
 * predecessor of an ability, its level number, the first ability of its chain, and the next
 * upgrade a unit is offered. DependencyChain holds one chain and its EChainType. Every query goes
 * through TryGetDependencyChain, which fills a static ability-to-chain cache shared by all table
 * assets.
 */
using Rentetor.Tools;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Serialization;
using UnityEngine.UIElements;

namespace Rentetor.MetalSlug.Abilities
{
    using UnityEngine;

    /// <summary>
    /// One upgrade chain; list order is level order, the first entry being the base level.
    /// </summary>
    [System.Serializable]
    public class DependencyChain : System.IComparable<DependencyChain>
    {
        [SerializeField] private EChainType _chainType;
        [SerializeField] private List<Ability> _abilities;
        
        public EChainType ChainType => _chainType;

        public List<Ability> Abilities => _abilities;

        public override string ToString()
        {
            return $"{_abilities.SafeGet(0)} {_chainType} Chain";
        }

        /// <summary>
        /// Orders chains by their text, so first by the base ability's name and then by chain type.
        /// </summary>
        public int CompareTo(DependencyChain other)
        {
            return ToString().CompareTo(other.ToString());
        }
    }
    
    [CreateAssetMenu(fileName = "AbilityDependencyChainsTable",
        menuName = "MetalSlug/Abilities/AbilityDependencyChainsTable")]
    public class AbilityDependencyChainsTable : RentetorScriptableObject
    {
        [SerializeField] private List<DependencyChain> _entries;
        [SerializeField] private int _baseLevel = 1;
        
        /// <summary>
        /// Static, so results cached by one table asset are seen by every other instance; a null
        /// value records an ability known to have no chain.
        /// </summary>
        static Dictionary<Ability, DependencyChain> _abilityChainCache;

        static Dictionary<Ability, DependencyChain> AbilityChainCache =>
            _abilityChainCache ??= new Dictionary<Ability, DependencyChain>(1000);

        public bool TryGetDependencyChain(Ability ability, out DependencyChain chain)
        {
            if (AbilityChainCache.TryGetValue(ability, out chain))
            {
                // A cached null answers false without scanning _entries again.
                return chain != null;
            }

            for (int i = 0, l = _entries.Count; i < l; i++)
            {
                // The first entry that contains the ability wins if an ability appears in more
                // than one chain.
                if (_entries[i].Abilities.Contains(ability))
                {
                    chain = _entries[i];
                    // Caches every member of the found chain at once, so later lookups for its
                    // other levels are dictionary hits.
                    foreach (var ab in _entries[i].Abilities)
                    {
                        AbilityChainCache[ab] = chain;
                    }

                    return true;
                }
            }

            AbilityChainCache[ability] = null;
            chain = null;
            return false;
        }
        

        /// <summary>
        /// Picks the next ability the unit should be offered. For chain [A, B, C], a unit holding C
        /// gets C with no requirement, and a unit holding A gets B with requirement A. A unit with
        /// no level of the chain gets the requested ability back.
        /// </summary>
        public Ability GetOffer(Ability ability, List<Ability> unitAbilities, out EChainType chainType,
            out Ability requirement)
        {
            // Defaults used when the ability has no chain.
            chainType = EChainType.Cumulative;
            requirement = null;
            if (!TryGetDependencyChain(ability, out var chain))
            {
                return ability;
            }

            chainType = chain.ChainType;
            
            var final = chain.Abilities.Last();

            if (unitAbilities.Contains(final))
                return final;

            // Scans downward from the second-to-last entry so the highest owned level decides the
            // offer: a unit holding both A and B gets C with requirement B.
            for (int i = chain.Abilities.Count - 2; i >= 0; i--)
            {
                if (unitAbilities.Contains(chain.Abilities[i]))
                {
                    requirement = chain.Abilities[i];
                    return chain.Abilities[i + 1];
                }
            }

            return ability;
        }

        /// <summary>
        /// Gives the level directly before the requested one. For [A, B, C], C yields B and true; A
        /// yields null and false, since index 0 has no predecessor.
        /// </summary>
        public bool TryGetRequirement(Ability requested, out Ability requirement, out EChainType chainType)
        {
            if (!TryGetDependencyChain(requested, out var chain))
            {
                requirement = null;
                chainType = EChainType.Cumulative;
                return false;
            }

            var index = chain.Abilities.IndexOf(requested);
            chainType = chain.ChainType;
            if (index > 0)
            {
                requirement = chain.Abilities[index - 1];
                // A null slot in the chain's list is a setup mistake; it is logged against this
                // asset and reported as no requirement.
                if (requirement == null)
                {
                    Debug.LogError($"Configuration error in {name} {chain}!", this);
                    return false;
                }

                return true;
            }

            requirement = null;
            return false;
        }

        /// <summary>
        /// Level is the index in the chain plus _baseLevel, clamped to the chain's range. With
        /// _baseLevel 1 and chain [A, B, C], B gives 2 and C gives 3. An ability without a chain
        /// gives _baseLevel.
        /// </summary>
        public int GetLevel(Ability ability)
        {
            if (!TryGetDependencyChain(ability, out var chain))
            {
                return _baseLevel;
            }

            return Mathf.Clamp(chain.Abilities.IndexOf(ability) + _baseLevel, _baseLevel,
                chain.Abilities.Count + _baseLevel - 1);
        }

        public Ability GetBaseLevel(Ability ability)
        {
            // An ability with no chain, or whose chain list is empty, is its own base level.
            if (!TryGetDependencyChain(ability, out var chain) || chain.Abilities.IsNullOrEmpty())
            {
                return ability;
            }

            return chain.Abilities.SafeGet(0);
        }

        /// <summary>
        /// Adds the whole chain when one exists, otherwise only the requested ability; in both
        /// cases through the not-null, no-duplicate helpers.
        /// </summary>
        public void FillChain(Ability requested, List<Ability> abilities)
        {
            bool exists = TryGetDependencyChain(requested, out var chain);
            if (exists)
            {
                abilities.AddRangeNotNullNoDuplicate(chain.Abilities);
            }
            else
            {
                abilities.AddNotNullNoDuplicate(requested);
            }
        }

        //    For bases upgrades keep only base level
        public void RemoveUpperLevels(List<Ability> abilities)
        {
            // Iterates backwards so that RemoveAt does not shift the items still to be visited.
            // For [A, B, X] where B upgrades A and X has no chain, B is removed and A and X stay.
            for (int i = abilities.Count - 1; i >= 0; i--)
            {
                var ability = abilities[i];
                var baseLevel = GetBaseLevel(ability);
                if (ability != baseLevel)
                {
                    abilities.RemoveAt(i);
                }
            }
        }
    }
}
