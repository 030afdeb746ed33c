/*
 * Shows a set of abilities in a list control. It converts the abilities into AbilityContext
 * objects through the factory, reusing one context list that lives as long as the component.
 */
using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities
{
    public class AbilityListContextView : MonoBehaviour
    {
        [SerializeField] private bool _getDescriptions = true;
        [SerializeField] private AbilityContextFactory _contextFactory;

        [SerializeField] private AbilityListControllerWrapper _abilities;
        private List<AbilityContext> _contexts;

        /// <summary>
        /// Created on first use and kept between calls so Synchronize can refill the same context
        /// objects.
        /// </summary>
        private List<AbilityContext> Contexts => _contexts ??= new List<AbilityContext>();

        void OnDestroy()
        {
            _contexts.FreeAndClear();
        }

        public void SetItems(IEnumerable<Ability> abilities)
        {
            var contexts = Contexts;
            // The pooled copy of the abilities is needed only while contexts are synchronized and
            // handed over; the contexts themselves are kept.
            using (abilities.Pool(out var list))
            {
                _contextFactory.Synchronize(list, contexts, _getDescriptions);
                _abilities.SetItems(contexts);
            }
        }
    }
}
