/*
 * Shows the context's ability type text, short or full, optionally with keywords expanded by a
 * formatter.
 */
using Rentetor.MetalSlug.Abilities;
using Rentetor.Tools;
using UnityEngine;

namespace Assets.Gameplay.Abilities.Scripts.UI
{
    class AbilityTypeView : AbilityUiElement
    {
        [SerializeField] private bool _shortType = true;
        [SerializeField] private bool _formatText = true;
        [SerializeField] private Formatter _formatter;
        [SerializeField] private RentetorText _text;

        protected override void SetUp(AbilityContext ctx)
        {
            // A null context or type returns early, leaving the text as it was.
            if(ctx?.type==null)
                return;
            
            var text = _shortType ? ctx.type.shortType : ctx.type.fullType;

            if (_formatText)
            {
                text = _formatter.ExpandKeywords(text);
            }
            _text.SafeSetText(text);
        }

        /// <summary>
        /// Re-applies the current context so the text is built again.
        /// </summary>
        void OnValueChange() => SetInstance(Current);
    }
}
