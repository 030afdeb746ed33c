/*
 * A list value asset holding AbilityContext items, used as the data source for ability list UI.
 */
using Rentetor.Extensions.ListExt;
using Values;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities
{
    [CreateAssetMenu(fileName = "AbilityList", menuName = "MetalSlug/Abilities/AbilityList")]
    public class AbilityList : ListValue<AbilityContext>
    {
    }
}
