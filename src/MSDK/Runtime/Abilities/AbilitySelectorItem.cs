/*
 * Selectable entry that shows an ability context's requirement, description and type, and forwards
 * the context to a nested ability view.
 */
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities
{
    public class AbilitySelectorItem : SelectorItem<AbilityContext>
    {
        [SerializeField] Formatter _formatter;
        [SerializeField] RentetorText _requirement, _description, _type;
        [SerializeField] AbilityUI _view;

        protected override void OnUpdated()
        {
            base.OnUpdated();

            // Without a requirement the text is cleared; otherwise it reads, for example,
            // "Requirement: Name (Cumulative)", using the chain type's enum name.
            if(_requirement != null) _requirement.SafeSetText(Item?.requirement != null ? $"Requirement: {Item.requirement.DisplayName} ({Item.chainType})" : null);

            if (_description != null) _description.SafeSetText(Item?.description?.description);

            // With no type, the type text is left as it was rather than cleared.
            if (_type != null && Item?.type != null)
            {
                string formattedType = _formatter.ExpandKeywords(Item.type.fullType);

                _type.SetText(formattedType);
            }

            if (_view) _view.SetInstance(_item);
        }

        /// <summary>
        /// Contexts marked unavailable cannot be selected, in addition to the base checks.
        /// </summary>
        protected override bool CheckCanBeSelected() => base.CheckCanBeSelected() && Item != null && Item.available;
    }
}
