/*
 * Builds and refreshes AbilityContext objects for abilities. It reads the ability's chain
 * predecessor and chain type from the dependency table, and its description and type from the
 * descriptions table. Synchronize reuses a caller-owned context list so that each index holds the
 * context for the ability at that index.
 */
using Rentetor.MetalSlug.Abilities.Descriptions;
using Rentetor.Tools;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities
{
    [CreateAssetMenu(fileName = "AbilityContextFactory.factory.asset",
        menuName = "MetalSlug/Abilities/AbilityContextFactory")]
    public class AbilityContextFactory : RentetorScriptableObject
    {
        [SerializeField] private AbilityDependencyChainsTable _abilityDependencies;
        [SerializeField] private AbilityDescriptionsTable _descriptionsTable;

        /// <summary>
        /// Takes a context from AbilityContext.Get and fills it; the caller owns the result.
        /// </summary>
        public AbilityContext Pool(Ability ability)
        {
            var context = AbilityContext.Get();
            Setup(ability, context);
            return context;
        }

        public void Setup(Ability ability, AbilityContext context, bool getDescription = true)
        {
            // The return value is ignored: with no chain, or with the first ability in a chain,
            // requirement comes back null and chainType comes back Cumulative or the chain's type.
            _abilityDependencies.TryGetRequirement(ability, out Ability requirement, out EChainType chainType);
            // With getDescription false, context.description is not written and keeps whatever
            // value the reused context already held.
            if (getDescription)
            {
                _descriptionsTable.TryGetDescription(ability, out var description);
                context.description = description;
            }

            var type = _descriptionsTable.GetTypeDescription(ability);

            context.ability = ability;
            context.available = true;
            context.requirement = requirement;
            context.chainType = chainType;
            context.type = type;
            // Raised only after every field is assigned, so listeners never see a context that is
            // half updated.
            context.CallUpdateCallback();
        }

        public void Synchronize(List<Ability> abilities, List<AbilityContext> contexts, bool getDescription = true)
        {
            var count = abilities.SafeCount();
            // FreeOrGetCount is called before the early return, so an empty or null ability list
            // still resizes the contexts list to the new count.
            contexts.FreeOrGetCount(count);

            if (count <= 0)
                return;

            // Pairs by index: contexts[i] is refilled for abilities[i], e.g. 3 abilities leave
            // contexts 0 to 2 describing them in order.
            for (int i = 0; i < count; i++)
            {
                var ability= abilities[i];
                var context = contexts[i];
                Setup(ability, context, getDescription);
            }
        }
    }
}
