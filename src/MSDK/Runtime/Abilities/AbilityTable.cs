/*
 * Asset menu entry for a list collection of abilities, with no behaviour beyond its generic base.
 */
using Rentetor.Tools.Tables;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities
{
    [CreateAssetMenu(fileName = "AbilityTable.table.asset", menuName = "Rentetor/AbilityTable")]
    public class AbilityTable : ListCollectionAsset<Ability> { }
}
