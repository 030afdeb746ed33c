using Rentetor.MetalSlug.Abilities.Descriptions;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.Tables.Generic;
using System;
using UnityEngine;
using UnityEngine.Assertions;
using Action = System.Action;

namespace Rentetor.MetalSlug.Abilities
{
    /// <summary>
    /// How a context relates to its requirement; the selector prints this value next to the
    /// requirement's name.
    /// </summary>
    public enum EChainType
    {
        Cumulative,
        Replace
    }

    // This class is a reference for all places an ability could be used. It's useful if you want to implement specific things based on an ability that may have been modified before
    // Note that this still uses the Ability as the base value. It's just that we may not have the same exact Ability in the end.
    public class AbilityContext : ISelectable, IUpdateable, IUpdateable<Action>, IPoolable, IDisposable
    {
        #region Fields
        /// <summary>
        /// New contexts and contexts reset for reuse both start available.
        /// </summary>
        private bool _available = true;
        public Ability ability;
        public Ability requirement;
        public EChainType chainType;
        public Description<Ability> description;
        public AbilityType type;
        #endregion

        #region Properties
        /// <summary>
        /// The setter fires the update callback on every assignment, even when the value does not
        /// change.
        /// </summary>
        public bool available
        {
            get => _available;
            set
            {
                _available = value;
                CallUpdateCallback();
            }
        }
        public Sprite Sprite => ability.Sprite;
        public string DisplayName => ability.DisplayName;
        #endregion


        #region Callbacks
        private Action _onUpdatedCallback;

        /// <summary>
        /// Removing before adding keeps a callback registered at most once; passing false for
        /// toggle only unregisters it.
        /// </summary>
        public void RegisterUpdateCallback(Action callback, bool toggle)
        {
            _onUpdatedCallback -= callback;
            if (toggle) _onUpdatedCallback += callback;
        }

        public void CallUpdateCallback() => _onUpdatedCallback?.Invoke();
        #endregion

        public static AbilityContext Get(out AbilityContext context) => context = StaticPooler<AbilityContext>.Get();
        public static AbilityContext Get() => Get(out var _);

        /// <summary>
        /// Copies the data fields into a pooled instance. _available is written directly so no
        /// callback fires, and the source's callbacks are not copied.
        /// </summary>
        public static AbilityContext Pool(AbilityContext source, out AbilityContext context)
        {
            Get(out context);
            context._available = source._available;
            context.ability = source.ability;
            context.requirement = source.requirement;
            context.chainType = source.chainType;
            context.description = source.description;
            context.type = source.type;
            return context;
        }

        public AbilityContext Pool(out AbilityContext context) => Pool(this, out context);

        public void Free() => StaticPooler.Free(this);

        public void Dispose() => Free();

        public void Prepare() { }

        /// <summary>
        /// Clears the callback so a reused instance never notifies the listeners of its previous
        /// use.
        /// </summary>
        public void ResetElement()
        {
            _available = true;
            _onUpdatedCallback = null;
            ability = null;
            requirement = null;
            chainType = default;
            description = null;
            type = null;
        }
    }
}
