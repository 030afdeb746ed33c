/*
 * Looks up the context's ability in a sprite table and shows the sprite.
 */
using Rentetor.MetalSlug.Abilities;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Assets.Gameplay.Abilities.Scripts.UI
{
    [AddComponentMenu("MetalSlug/Abilities/AbilitySpriteView")]
    class AbilitySpriteView : AbilityUiElement
    {
        [SerializeField] AbilitySpriteTable _table;
        [SerializeField] SpriteTarget _target;

        protected override void SetUp(AbilityContext ctx)
        {
            var ability = ctx?.ability;
            // A missing ability, or one with no table entry, clears the sprite to null.
            if (ability.IsNull() || !_table.TryGetValue(ability, out var sprite))
            {
                _target.SafeSetValue(null);
                return;
            }
            
            _target.SafeSetValue(sprite);
        }
    }
}
