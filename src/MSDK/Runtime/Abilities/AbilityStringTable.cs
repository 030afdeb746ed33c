/*
 * Maps abilities to strings through a serialized dictionary and falls back to a default string for
 * abilities without an entry.
 */
using Rentetor.Tools;
using System;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities
{
    [CreateAssetMenu(fileName = "Ability String.table.asset", menuName = "MetalSlug/Abilities/AbilityStringTable")]
    public class AbilityStringTable : RentetorScriptableObject
    {
        [Serializable]
        private class AbilityStringPair : Pair<Ability, string>
        {
        }

        [Serializable]
        private class SerializedAbilityStringDictionary : SerializedDictionary<Ability, string, AbilityStringPair>
        {
        }

        [SerializeField] string _default;
        [SerializeField] SerializedAbilityStringDictionary _entries;

        /// <summary>
        /// Both branches return true, so a missing key still reports success with _default as the
        /// value, and GetValue returns that default rather than null.
        /// </summary>
        public bool TryGetValue(Ability key, out string value)
        {
            if (!_entries.TryGetValue(key, out value))
            {
                value = _default;

                return true;
            }
            return true;
        }

        public string GetValue(Ability key) => TryGetValue(key, out var value) ? value : null;
    }
}
