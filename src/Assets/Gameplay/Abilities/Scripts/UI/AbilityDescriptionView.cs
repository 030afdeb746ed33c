/*
 * Shows the description text of the context's ability from a descriptions table, either as plain
 * text or as a link that points to the ability.
 */
using Rentetor.MetalSlug.Abilities;
using Rentetor.MetalSlug.Abilities.Descriptions;
using Rentetor.Tools;
using UnityEngine;

namespace Assets.Gameplay.Abilities.Scripts.UI
{
    [AddComponentMenu("MetalSlug/Abilities/AbilityDescriptionView")]
    class AbilityDescriptionView : AbilityUiElement
    {
        [SerializeField] private AbilityDescriptionsTable _descriptionsTable;
        [SerializeField] private RentetorText _description;
        [SerializeField] private bool _linkWholeText;

        protected override void SetUp(AbilityContext ctx)
        {
            var ability= ctx?.ability.Safe();
            // No ability, or no description in the table, clears the text.
            if (ability == null || !_descriptionsTable.TryGetDescription(ability, out var description))
            {
                _description.SafeSetText(null);
                return;
            }

            var text = description?.description;
            if (_linkWholeText)
            {
                // Makes the whole description one link whose target is the ability.
                _description.SafeSetLink(text, ability);
            }
            else
                _description.SafeSetText(text);
        }
    }
}
