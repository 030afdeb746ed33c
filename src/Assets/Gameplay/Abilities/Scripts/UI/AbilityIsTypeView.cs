/*
 * Sets one flag to true when any of the configured descriptors recognizes the context's ability as
 * its type.
 */
using Rentetor.MetalSlug.Abilities;
using Rentetor.MetalSlug.Abilities.Descriptions;
using Rentetor.Tools.ValueTarget;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Gameplay.Abilities.Scripts.UI
{
    class AbilityIsTypeView : AbilityUiElement
    {
        [SerializeField] private List<AbilityDescriptor> _typeDescriptors;
        [SerializeField] private BoolTarget _target;
        
        protected override void SetUp(AbilityContext ctx)
        {
            var ability = ctx?.ability.Safe();
            if (ability == null)
            {
                _target.SafeSetValue(false);
                return;
            }

            // Stops at the first descriptor that matches; an empty descriptor list always gives
            // false.
            foreach (var descriptor in _typeDescriptors)
            {
                if (descriptor.TryGetType(ability, out var _))
                {
                    _target.SafeSetValue(true);
                    return;
                }
            }
            
            _target.SafeSetValue(false);
        }

        /// <summary>
        /// Re-applies the current context so the flag is computed again.
        /// </summary>
        void OnValueChange() => SetInstance(Current);
    }
}
