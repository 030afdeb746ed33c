/*
 * Descriptor backed by a serialized dictionary of hand-written descriptions keyed by ability. It
 * answers only for abilities that have an entry and never supplies a type. Set and Remove edit the
 * dictionary and then mark the asset dirty.
 */
using Rentetor.Tools;
using System;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities.Descriptions
{
    [CreateAssetMenu(fileName = nameof(AbilityOverrideDescriptor), menuName = "MetalSlug/Abilities/" + nameof(AbilityOverrideDescriptor))]
    public class AbilityOverrideDescriptor : AbilityDescriptor
    {
        /// <summary>
        /// Concrete pair and dictionary subclasses give the generic types a non-generic form that
        /// Unity can serialize.
        /// </summary>
        [Serializable]
        private class DescriptionPair : Pair<Ability, AbilityDescription>
        {
        }

        [Serializable]
        private class SerializedDescriptions : SerializedDictionary<Ability, AbilityDescription, DescriptionPair>
        {
        }

        [SerializeField] SerializedDescriptions _hardcodedDescriptions;

        public override bool TryGetDescription(Ability ability, out AbilityDescription description) => _hardcodedDescriptions.TryGetValue(ability, out description);

        public override bool TryGetType(Ability ability, out AbilityType type)
        {
            type = null;
            return false;
        }

        /// <summary>
        /// Adds the entry or replaces the existing one for that ability.
        /// </summary>
        public void Set(Ability ability, AbilityDescription description)
        {
            _hardcodedDescriptions[ability] = description;
            this.RentetorSetDirty(false);
        }

        /// <summary>
        /// Passes true to RentetorSetDirty, unlike Set, which passes false.
        /// </summary>
        public void Remove(Ability ability)
        {
            _hardcodedDescriptions.Remove(ability);
            this.RentetorSetDirty(true);
        }
    }
}
