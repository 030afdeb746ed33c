/*
 * Serializable pair of strings naming an ability's type: the full form goes into descriptions, the
 * short form into tooltip rows.
 */
using System;

namespace Rentetor.MetalSlug.Abilities.Descriptions
{
    [Serializable]
    public class AbilityType
    {
        public string fullType;
        public string shortType;

        public AbilityType(string full, string shortT)
        {
            fullType = full;
            shortType = shortT;
        }
    }
}
