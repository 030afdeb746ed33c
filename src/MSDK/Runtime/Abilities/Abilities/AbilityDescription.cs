/*
 * Serializable holder for one description string, edited in the inspector as contextualized text
 * and returned unchanged by both the property and ToString.
 */
using Rentetor.Tools;
using System;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities.Descriptions
{
    [Serializable]
    public class AbilityDescription
    {
        [SerializeField]
        [ContextualizedText]
        string _description;
        public string Description => _description;

        public AbilityDescription(string text)
        {
            _description = text;
        }

        public override string ToString() => Description;
    }
}
