/*
 * Wraps an Ability asset so it can be used as a contextualizable item.
 */
using Rentetor.Tools;
namespace Rentetor.MetalSlug.Abilities
{
    public class AbilityContextualizableWrapper : ContextualizableAssetWrapper<Ability> { }
}
