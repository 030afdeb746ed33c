/*
 * Hands the context's ability, or null without a context, to a link trigger as its context.
 */
using Rentetor.MetalSlug.Abilities;
using Rentetor.Tools.GUI.Popups;

namespace Assets.Gameplay.Abilities.Scripts.UI
{
    class AbilityLinkTriggerView : AbilityUiElement
    {
        [UnityEngine.SerializeField] private LinkTrigger _trigger;
        protected override void SetUp(AbilityContext ctx)
        {
            if (ctx == null)
            {
                _trigger.SetContext(null);
                return;
            }
            
            _trigger.SetContext(ctx.ability);
        }
    }
}
