/*
 * Selector over ability contexts that plugs three serialized assets into its generic base: the
 * list supplying the items, the reference receiving the selection, and a pooler of item views.
 */
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using System;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities
{
    public class AbilitySelector : Selector<AbilityContext, AbilitySelectorItem>
    {
        [Serializable]
        private class AbilitySelectorItemPooler : BehaviourPooler<AbilitySelectorItem>
        {
            /// <summary>
            /// The private constructor only forwards the pool count to the base pooler.
            /// </summary>
            private AbilitySelectorItemPooler(int count) : base(count) { }
        }

        [SerializeField] AbilitySelectorItemPooler _pooler;
        [SerializeField] AbilityReference _selectedAbility;
        [SerializeField] AbilityList _abilityList;

        protected override Values.ListValue<AbilityContext> DataSource => _abilityList;
        protected override Tools.References.Reference<AbilityContext> SelectedItem => _selectedAbility;
        protected override Pooler<AbilitySelectorItem> Pooler => _pooler;
    }
}
