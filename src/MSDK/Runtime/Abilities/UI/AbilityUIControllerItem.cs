/*
 * Component menu entry that closes the generic UI controller item over ability contexts,
 * references, elements and AbilityUI.
 */
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities
{
    [AddComponentMenu("MetalSlug/TacticMap/UI/AbilityUIControllerItem")]
    public class AbilityUIControllerItem : UIControllerItem<AbilityContext, AbilityReference, AbilityUiElement, AbilityUI> { }
}
