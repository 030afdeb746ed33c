/*
 * Exposes the context's ability as a variable inside a localized string, so the text can refer to
 * the current ability.
 */
using Rentetor.MetalSlug.Abilities;
using Rentetor.Tools.Localization;

namespace Assets.Gameplay.Abilities.Scripts.UI
{
    [System.Serializable]
    [System.ComponentModel.DisplayName("Ability")]
    public class AbilityVariable : UpdateableVariable<Ability> { }

    class AbilityLocalizationVariableView : AbilityUiElement
    {
        [UnityEngine.SerializeField] private LocalizeStringVariable _variable;
        private AbilityVariable _persistentVariable;

        /// <summary>
        /// Reuses the variable already on the localized string when it has one of this type,
        /// otherwise a new one, and keeps that one object for all later updates.
        /// </summary>
        private AbilityVariable PersistentVariable => _persistentVariable ??=
            _variable.SafeGetVariable<AbilityVariable>() ?? new AbilityVariable();

        protected override void SetUp(AbilityContext instance)
        {
            var variable = PersistentVariable;
            // Null when there is no context, so the localized string then sees no ability.
            variable.Value = instance?.ability;
            _variable.SafeSetPersistentVariable(variable);
        }

        /// <summary>
        /// Runs setup again with the current context.
        /// </summary>
        private void OnValueChanged() => SetUp(Current);
    }
}
