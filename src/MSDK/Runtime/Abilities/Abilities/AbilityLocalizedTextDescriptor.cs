/*
 * Descriptor that takes an ability's description body from a localized text table and never
 * supplies a type. It is marked obsolete in favour of reading the text table directly and sending
 * the text to a component.
 */
using Rentetor.Tools;
using Rentetor.Tools.Localization;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities.Descriptions
{
    [LObsolete("Try to directly use the AbilityTextTable to get the localized text and send it to a component")]
    [CreateAssetMenu(fileName = nameof(AbilityOverrideDescriptor), menuName = "MetalSlug/Abilities/" + nameof(AbilityOverrideDescriptor))]
    public class AbilityLocalizedTextDescriptor : AbilityDescriptor
    {
        [SerializeField] AbilityTextTable _textTable;

        public override bool TryGetDescription(Ability ability, out AbilityDescription description)
        {
            // Cleared first so a failed lookup leaves the out value null.
            description = null;

            if (!_textTable.TryGetValue(ability, out var text)) return false;

            description = new AbilityDescription(text.GetLocalizedString(true));
            return true;
        }

        public override bool TryGetType(Ability ability, out AbilityType type)
        {
            // Never answers, so the descriptions table moves on to other descriptors or its
            // default type.
            type = null;
            return false;
        }
    }
}
