/*
 * Binds Ability keys to AbilityTextTable in a serializable text table source.
 */
using Rentetor.Tools;

namespace Rentetor.MetalSlug.Abilities
{
    [System.Serializable]
    public class AbilitiesTextSource : TextTableSource<Ability, AbilityTextTable> { }
}
