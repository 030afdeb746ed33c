/*
 * Poolable tooltip row for one ability. It shows the name formatted as a link keyed by the
 * ability's unique id, the short type, and a flag that is set when the short type mentions
 * Adrenaline. ResetElement clears both texts and the flag so the row can be reused.
 */
using Rentetor.Tools;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities.Descriptions
{
    [AddComponentMenu("MetalSlug/Team Selection/UI/AbilityTooltipItemView")]
    public class AbilityTooltipItemView : MonoBehaviour, IPoolable
    {
        [SerializeField] Formatter _linkFormatter;
        [SerializeField] SFormat _format;
        [SerializeField] AbilityDescriptionsTable _descriptions;
        [SerializeField] RentetorText _displayName;
        [SerializeField] RentetorText _shortType;
        [SerializeField] BoolTarget _costAdrenaline;

        public void SetAbility(Ability ability)
        {
            if (_displayName != null) _displayName.SetLink(_linkFormatter.Format(ability, _format), ability.UniqueId);

            // The type comes from the descriptions table, so it is the default type when no
            // descriptor answers.
            var type = _descriptions.GetTypeDescription(ability);
            if (_shortType != null) _shortType.SetText(type.shortType);
            // Case-sensitive substring test on the short type text.
            _costAdrenaline.SafeSetValue(type.shortType.Contains("Adrenaline"));
        }

        public void Prepare()
        {
        }

        public void ResetElement()
        {
            if (_displayName != null) _displayName.ResetElement();
            if (_shortType != null) _shortType.ResetElement();
            _costAdrenaline.SafeSetValue(false);
        }
    }
}
