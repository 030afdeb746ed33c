/*
 * Base type for UI parts that display an ability context, plus one part that reports whether the
 * context's ability is listed in a given ability table.
 */
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities
{
    [AddComponentMenu("MetalSlug/Abilities/" + nameof(AbilityUiElement))]
    public abstract class AbilityUiElement : SelectableUiElement<AbilityContext>
    {
    }

    class AbilityListContainsView : AbilityUiElement
    {
        [SerializeField] AbilityTable _table;
        [SerializeField] BoolTarget _target;

        protected override void SetUp(AbilityContext instance)
        {
            var ability = instance?.ability;
            // A null context or null ability counts as not contained, so the target receives
            // false.
            bool contains = ability.IsNotNull() && _table.Contains(ability);

            _target.SafeSetValue(contains);
        }
    }
}
