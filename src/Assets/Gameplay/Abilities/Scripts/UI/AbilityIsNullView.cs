/*
 * Drives two opposite flags from whether the context has an ability.
 */
using Rentetor.MetalSlug.Abilities;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Assets.Gameplay.Abilities.Scripts.UI
{
    [AddComponentMenu("MetalSlug/Abilities/AbilityIsNullView")]
    class AbilityIsNullView : AbilityUiElement
    {
        
        [SerializeField] private BoolTarget _isNull;
        [SerializeField] private BoolTarget _isNotNull;

        protected override void SetUp(AbilityContext ctx)
        {
            // A null context counts as having no ability.
            var isNull = ctx?.ability.IsNull() ?? true;
            _isNull.SafeSetValue(isNull);
            _isNotNull.SafeSetValue(!isNull);
        }
    }
}
