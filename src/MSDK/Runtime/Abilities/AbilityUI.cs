/*
 * Component menu entry that closes the generic selectable UI over ability contexts, ability
 * references and ability UI elements.
 */
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities
{
    [AddComponentMenu("MetalSlug/Abilities/" + nameof(AbilityUI))]
    public class AbilityUI : SelectableUI<AbilityContext, AbilityReference, AbilityUiElement> { }
}
