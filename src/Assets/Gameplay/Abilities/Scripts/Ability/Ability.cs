/*
 * An ability as an asset whose identity and default label come from the asset name. It plugs into
 * selection and context interfaces.
 */
using System;
using Rentetor.Extensions.StringExt;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.Localization;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities
{
    [CreateAssetMenu(fileName = "Ability", menuName = "MetalSlug/Abilities/Ability")]
    public class Ability : RentetorScriptableObject, ISelectable, IContextualizable, IUniqueId
    {
        public const string MenuItem = "MetalSlug/Abilities/";

        /// <summary>
        /// Use Ability Text Table instead
        /// </summary>
        [SerializeField, Obsolete("Use Ability Text Table instead")] private LocalizedStringHandler _displayName;

        /// <summary>
        /// Two ability assets with the same name would share a UniqueId, which is what
        /// AbilitiesTable matches on.
        /// </summary>
        public string UniqueId => name;

        public override string ToString()
        {
            // Keeps the text before the first dot, so "Dash.lvl2" becomes "Dash"; a name without a
            // dot is returned whole.
            return name.Split('.')[0];
        }

        public Sprite Sprite => null;

        public string DisplayName
        {
            get
            {
                // A non-empty localized name takes priority; otherwise the trimmed asset name from
                // ToString is shown.
                if (!_displayName.IsEmpty)
                {
                    return _displayName.GetLocalizedString();
                }

                return ToString();
            }
        }

        public string EditorLabel
        {
            get
            {
                // The ToString result with whitespace removed.
                return ToString().RemoveWhiteSpace();
            }
        }
        
        public void RegisterUpdateCallback(Action callback, bool toggle)
        {
        }
    }
}
