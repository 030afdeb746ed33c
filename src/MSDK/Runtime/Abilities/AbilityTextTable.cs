/*
 * Asset menu entry for a text table keyed by ability and parameterised on AbilityTable.
 */
using Rentetor.Tools.Tables;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities
{
    [CreateAssetMenu(fileName = "AbilityTextTable.textTable.asset", menuName = "MetalSlug/Abilities/AbilityTextTable")]
    public class AbilityTextTable : AssetTextTable<Ability, AbilityTable>
    {
    }
}
