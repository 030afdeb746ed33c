/*
 * Serializable list controller wrapper specialized for AbilityContext items.
 */
using System;
using Rentetor.Tools.GUI;


namespace Rentetor.MetalSlug.Abilities
{
    [Serializable] 
    public class AbilityListControllerWrapper : ListControllerWrapper<AbilityContext, AbilityList, AbilityListUIController, AbilitySelector> { }
}
