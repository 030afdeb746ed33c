/*
 * A UI bridge that routes AbilityContext selections to ability UI elements.
 */
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities
{
    [AddComponentMenu("MetalSlug/Abilities/AbilityBridge")]
    class AbilityBridge : SelectableUIBride<AbilityContext, AbilityReference, AbilityUiElement, AbilityUI> { }
}
