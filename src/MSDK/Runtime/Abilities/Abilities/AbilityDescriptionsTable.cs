/*
 * Builds the description shown for an ability from serialized descriptor lists: a title formatted
 * from a text table, a type line, and a body. Override descriptors are searched before regular
 * descriptors for both the body and the type, and the first descriptor in list order that answers
 * wins. When none answers, the type falls back to the default type and the body stays empty. The
 * private lookup returns true in every case, so a description is always produced.
 */
using Rentetor.Tools;
using Rentetor.Tools.Localization;
using Rentetor.Tools.Tables;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities.Descriptions
{
    [CreateAssetMenu(fileName = nameof(AbilityDescriptionsTable), menuName = "MetalSlug/Abilities/" + nameof(AbilityDescriptionsTable))]
    public class AbilityDescriptionsTable : ContextualizableDescriptor<Ability>
    {
        [SerializeField] AbilityTextTable _title;
        [SerializeField] List<AbilityDescriptor> _overrideDescriptors;
        [SerializeField] List<AbilityDescriptor> _descriptors;
        [SerializeField] AbilityType _defaultType;
        [SerializeField] LocalizedStringHandler _defaultFullType;
        [SerializeField] LocalizedStringHandler _defaultShortType;
        [SerializeField] SFormat _titleFormat;
        [SerializeField] SFormat _typeFormat;

        /// <summary>
        /// The base lookup passes false here, so override descriptors are always consulted first.
        /// </summary>
        protected override bool TryGetValue(Ability ability, out Description<Ability> description) => TryGetValue(ability, false, out description);

        public AbilityType GetTypeDescription(Ability ability)
        {
            if (TryGetType(ability, _overrideDescriptors, out var result)) return result;
            if (TryGetType(ability, _descriptors, out result)) return result;

            return _defaultType;
        }

        /// <summary>
        /// Items go in a fixed order: title, then type text, then a line break only when a body was
        /// found, so an ability without a body gets just two items.
        /// </summary>
        bool TryGetValue(Ability ability, bool ignoreOverride, out Description<Ability> description)
        {
            var type = GetTypeDescription(ability);

            string title = Format(ability, _title, _titleFormat);
            // Uses the full type string, which may come from the default type when no descriptor
            // answered.
            string typeTxt = _formatter.FormatAndExpand(type.fullType, _typeFormat);
            string body = string.Empty;

            // An override body takes precedence; the regular descriptors are searched only when
            // overrides are ignored or none of them answers.
            if (!ignoreOverride && TryGetDescription(ability, _overrideDescriptors, out var result))
                body = result.Description;
            else if (TryGetDescription(ability, _descriptors, out result))
                body = result.Description;

            description = new Description<Ability>(ability, body);
            description.AddItem(EItemType.Generic, title);
            description.AddItem(EItemType.Generic, typeTxt);
            if (!string.IsNullOrEmpty(body)) description.AddItem(EItemType.NewLine);
            return true;
        }

        string Format(Ability ability, AbilityTextTable table, SFormat format)
        {
            // Without a title table, or without an entry for this ability, the title is formatted
            // from the ability alone; otherwise the entry's localized string is passed as an extra
            // argument to the format.
            if (table.IsNull() || !table.TryGetValue(ability, out var value))
                return _formatter.Format(ability, format);

            return _formatter.Format(ability, format, value.GetLocalizedString(true));
        }

        /// <summary>
        /// Stops at the first descriptor that answers, so later descriptors in the list are never
        /// queried.
        /// </summary>
        bool TryGetDescription(Ability ability, IEnumerable<AbilityDescriptor> descriptors, out AbilityDescription description)
        {
            foreach (var source in descriptors)
            {
                if (source.TryGetDescription(ability, out description)) return true;
            }

            description = null;
            return false;
        }

        bool TryGetType(Ability ability, IEnumerable<AbilityDescriptor> descriptors, out AbilityType type)
        {
            foreach (var source in descriptors)
            {
                if (source.TryGetType(ability, out type)) return true;
            }

            // The out value is set to the default type even on failure.
            type = _defaultType;
            return false;
        }
    }
}
