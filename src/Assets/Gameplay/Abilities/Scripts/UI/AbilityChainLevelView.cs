/*
 * Shows where an ability sits in its upgrade chain: its level number, whether it belongs to a
 * chain, and whether that chain is Replace or Cumulative.
 */
using Rentetor.MetalSlug.Abilities;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Assets.Gameplay.Abilities.Scripts.UI
{
    [AddComponentMenu("MetalSlug/Abilities/AbilityChainLevelView")]
    class AbilityChainLevelView : AbilityUiElement
    {
        [SerializeField] AbilityDependencyChainsTable _table;
        [SerializeField] private BoolTarget _isChain;
        [SerializeField] private BoolTarget _isReplace;
        [SerializeField] private BoolTarget _isCumulative;
        [SerializeField] private IntTarget _target;

        protected override void SetUp(AbilityContext ctx)
        {
            var ability =ctx?.ability;

            // No context or no ability resets every flag to false and the level to 0.
            if (ability.IsNull())
            {
                _isChain.SafeSetValue(false);
                _isReplace.SafeSetValue(false);
                _isCumulative.SafeSetValue(false);
                _target.SafeSetValue(0);
                return;
            }
            
            
            // The level is written even when there is no chain, where GetLevel returns the table's
            // base level, e.g. 1.
            var level = _table.GetLevel(ability);
            _target.SafeSetValue(level);

            
            if (!_table.TryGetDependencyChain(ability, out var chain))
            {
                // A chainless ability keeps the level set above but clears all three chain flags.
                _isChain.SafeSetValue(false);
                _isReplace.SafeSetValue(false);
                _isCumulative.SafeSetValue(false);
                return;
            }

            var chainType = chain.ChainType;
            _isChain.SafeSetValue(true);
            _isReplace.SafeSetValue(chainType == EChainType.Replace);
            _isCumulative.SafeSetValue(chainType == EChainType.Cumulative);
        }
    }
}
