/*
 * Asset menu entry for a list value holding abilities, with no behaviour beyond its generic base.
 */
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities
{
    [CreateAssetMenu(fileName = nameof(AbilityListValue), menuName = "MetalSlug/Abilities/" + nameof(AbilityListValue))]
    public class AbilityListValue : Values.ListValue<Ability> { }
}
