/*
 * Turns an ability description shown in a popup into a pooled AbilityContext for display, and
 * frees that context when the popup releases it.
 */
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.GUI.Popups;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities.Descriptions
{
    [CreateAssetMenu(fileName = nameof(AbilityOverridePopup), menuName = "MetalSlug/Abilities/" + nameof(AbilityOverridePopup))]
    class AbilityOverridePopup : DescriptionOverridePooler<AbilityContext, AbilityUIControllerItem, BehaviourPooler<AbilityUIControllerItem>>
    {
        [SerializeField] AbilityContextFactory _factory;

        protected override bool TryProcess(DescriptionPopup popup, Tools.Description description, out AbilityContext context)
        {
            context = null;

            // Only descriptions typed on Ability that carry a non-null ability context are
            // accepted; anything else is declined with a null context.
            if (description is not Description<Ability> desc || desc.context.IsNull()) return false;

            context = _factory.Pool(desc.context);
            return true;
        }

        protected override void Release(AbilityContext context)
        {
            // The base release runs first, while the context still holds its fields, and only then
            // is it handed back to the static pool.
            base.Release(context);

            context.Free();
        }
    }
}
