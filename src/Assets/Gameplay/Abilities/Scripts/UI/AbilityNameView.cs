/*
 * Shows the display name of the context's ability, as plain text or as a link to the ability.
 */
using Rentetor.MetalSlug.Abilities;
using Rentetor.Tools;
using UnityEngine;

namespace Assets.Gameplay.Abilities.Scripts.UI
{
    [AddComponentMenu("MetalSlug/Abilities/AbilityNameView")]
    class AbilityNameView : AbilityUiElement
    {
        [SerializeField] private RentetorText _displayName;
        [SerializeField] private bool _linkWholeText;

        protected override void SetUp(AbilityContext ctx)
        {
            var ability = ctx?.ability.Safe();
            if (ability == null)
            {
                _displayName.SafeSetText(null);
                return;
            }

            // The name is taken from the context's DisplayName, not read from the ability
            // directly.
            var text = ctx.DisplayName;
            
            if (_linkWholeText)
            {
                // Makes the whole name one link whose target is the ability.
                _displayName.SafeSetLink(text,ability);
            }
            else
                _displayName.SafeSetText(text);
        }
    }
}
