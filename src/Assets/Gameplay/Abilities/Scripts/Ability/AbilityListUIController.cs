/*
 * A list UI controller that draws AbilityContext items from an AbilityList asset. Each row is an
 * AbilityUIControllerItem behaviour taken from a serialized pooler.
 */
using Rentetor.Tools.GUI;
using Values;
using System;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities
{
    [AddComponentMenu("MetalSlug/TacticMap/UI/AbilityListUIController")]
    public class AbilityListUIController : ListUIController<AbilityContext, AbilityUIControllerItem>
    {
        [SerializeField] private AbilityList _list;

        [SerializeField] private AbilityUIControllerItemPooler _pooler;

        protected override ListValue<AbilityContext> DataSource => _list;
        protected override Tools.Pooler<AbilityUIControllerItem> Pooler => _pooler;

        /// <summary>
        /// A concrete subclass gives the pooler field a non-generic type that can be serialized in
        /// the inspector.
        /// </summary>
        [Serializable]
        protected class AbilityUIControllerItemPooler : BehaviourPooler<AbilityUIControllerItem>
        {
            public AbilityUIControllerItemPooler(int count) : base(count)
            {
            }
        }
    }
}
