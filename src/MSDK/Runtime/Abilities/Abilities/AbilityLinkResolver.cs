/*
 * Resolves a link string to an ability description: the ability table maps the link to an ability,
 * and the descriptions table builds that ability's description.
 */
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities.Descriptions
{
    [CreateAssetMenu(fileName = nameof(AbilityLinkResolver), menuName = "MetalSlug/Abilities/" + nameof(AbilityLinkResolver))]
    public class AbilityLinkResolver : LinkResolverModule
    {
        [SerializeField] AbilitiesTable _table;
        [SerializeField] AbilityDescriptionsTable _descriptions;

        public override bool TryGetValue(string link, out Description result)
        {
            var request = _table.GetAbility(link);

            // A link that maps to no ability, or a failed description lookup, yields false with a
            // null result.
            if (request.Ability == null || !_descriptions.TryGetDescription(request.Ability, out var description))
            {
                result = null;
                return false;
            }

            result = description;
            return true;
        }
    }
}
