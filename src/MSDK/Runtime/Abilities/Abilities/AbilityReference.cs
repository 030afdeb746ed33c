/*
 * Asset menu entry for a reference to an AbilityContext, used as the selected-ability slot by the
 * selector and the ability UI.
 */
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities
{
    [CreateAssetMenu(fileName = nameof(AbilityReference), menuName = "MetalSlug/Abilities/" + nameof(AbilityReference))]
    public class AbilityReference : Reference<AbilityContext> { }
}
