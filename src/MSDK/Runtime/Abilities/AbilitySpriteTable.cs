/*
 * Asset menu entry for a sprite table keyed by ability, with no behaviour beyond its generic base.
 */
using Rentetor.Tools.Tables.Generic;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities
{
    [CreateAssetMenu(fileName = "Ability Sprites.table.asset", menuName = "MetalSlug/Abilities/AbilitySpriteTable")]
    public class AbilitySpriteTable : SpriteTable<Ability> { }
}
