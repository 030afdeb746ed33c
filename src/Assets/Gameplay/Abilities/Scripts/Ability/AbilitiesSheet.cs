/*
 * A ScriptableObject asset that holds one Abilities collection.
 */
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities
{
    public class AbilitiesSheet : RentetorScriptableObject
    {
        [SerializeField] private Abilities _abilities;

        /// <summary>
        /// Never returns null, even when the asset was saved without the field.
        /// </summary>
        public Abilities GetAbilities => _abilities ??= new Abilities();
    }
}
