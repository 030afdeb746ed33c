/*
 * UI element that sends the table text for the context's ability to a localized string target.
 */
using Rentetor.Tools;
using Rentetor.Tools.Localization;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities
{
    public class AbilityTextView : AbilityUiElement
    {
        [SerializeField] AbilityTextTable _table;
        [SerializeField] LocalizeStringValueTarget _target;

        protected override void SetUp(AbilityContext instance)
        {
            var ability = instance?.ability;

            // A null context, a null ability or a missing entry clears the target; the cast
            // selects the LocalizedStringHandler overload for the null.
            if (ability.IsNull() || !_table.TryGetValue(ability, out var textValue))
            {
                _target.SafeSetValue((LocalizedStringHandler)null);
                return;
            }

            _target.SafeSetValue(textValue);
        }
    }
}
