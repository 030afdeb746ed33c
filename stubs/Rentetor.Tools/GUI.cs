// Replacement for the maker's framework (Rentetor.Tools.GUI and its popups): the UI that shows one instance,
// lists of instances through pooled views, selection, and description popups opened from links.
using System;
using System.Collections.Generic;
using System.Linq;
using Rentetor.Tools.References;
using UnityEngine;
using Values;
using Object = UnityEngine.Object;

namespace Rentetor.Tools.GUI
{
    public interface ISelectable : IUpdateable<Action> { }

    public abstract class SelectableUiElement<T> : MonoBehaviour
    {
        public T Current { get; private set; }

        public void SetInstance(T instance)
        {
            Current = instance;
            SetUp(instance);
        }

        protected abstract void SetUp(T instance);
    }

    // Shows one instance in all its elements, and again each time the instance updates.
    public class SelectableUI<T, TRef, TElement> : MonoBehaviour
        where T : class, IUpdateable<Action> where TRef : Reference<T> where TElement : SelectableUiElement<T>
    {
        [SerializeField] List<TElement> _elements;
        T _instance;

        public void SetInstance(T instance)
        {
            _instance?.RegisterUpdateCallback(Refresh, false);
            _instance = instance;
            _instance?.RegisterUpdateCallback(Refresh, true);
            Refresh();
        }

        void Refresh()
        {
            foreach (var element in _elements) element.SetInstance(_instance);
        }
    }

    // While enabled, the UI shows the reference's value, and again each time it changes.
    public class SelectableUIBride<T, TRef, TElement, TUI> : MonoBehaviour
        where T : class, IUpdateable<Action> where TRef : Reference<T> where TElement : SelectableUiElement<T>
        where TUI : SelectableUI<T, TRef, TElement>
    {
        [SerializeField] TRef _reference;
        [SerializeField] TUI _ui;

        protected virtual void OnEnable()
        {
            _reference.RegisterUpdateCallback(Show, true);
            Show();
        }

        protected virtual void OnDisable() => _reference.RegisterUpdateCallback(Show, false);

        void Show() => _ui.SetInstance(_reference.Value);
    }

    public abstract class UIControllerItem<T> : MonoBehaviour, IPoolable
    {
        public abstract void SetInstance(T instance);

        public virtual void Prepare() { }

        public virtual void ResetElement() => SetInstance(default);
    }

    public class UIControllerItem<T, TRef, TElement, TUI> : UIControllerItem<T>
        where T : class, IUpdateable<Action> where TRef : Reference<T> where TElement : SelectableUiElement<T>
        where TUI : SelectableUI<T, TRef, TElement>
    {
        [SerializeField] TUI _ui;

        public override void SetInstance(T instance) => _ui.SetInstance(instance);
    }

    // While enabled, one view from the pooler for each item of the data source, in order; spare views go back.
    public abstract class ListUIController<T, TView> : MonoBehaviour where TView : UIControllerItem<T>
    {
        readonly List<TView> _views = new List<TView>();

        protected abstract ListValue<T> DataSource { get; }
        protected abstract Pooler<TView> Pooler { get; }

        protected virtual void OnEnable()
        {
            DataSource.RegisterUpdateCallback(Refresh, true);
            Refresh();
        }

        protected virtual void OnDisable()
        {
            DataSource.RegisterUpdateCallback(Refresh, false);
            Resize(0);
        }

        protected virtual void Show(TView view, T item) => view.SetInstance(item);

        void Refresh()
        {
            var items = DataSource.Value;
            Resize(items.Count);
            for (int i = 0; i < items.Count; i++) Show(_views[i], items[i]);
        }

        void Resize(int count)
        {
            while (_views.Count > count)
            {
                Pooler.Release(_views[_views.Count - 1]);
                _views.RemoveAt(_views.Count - 1);
            }
            while (_views.Count < count) _views.Add(Pooler.Get());
        }
    }

    [Serializable]
    public class ListControllerWrapper<T, TList, TListController, TSelector> where TList : ListValue<T>
    {
        [SerializeField] TList _list;

        public void SetItems(IEnumerable<T> items) => _list.SetValue(items);
    }

    public abstract class Selector<T, TView> : ListUIController<T, TView> where T : class, IUpdateable<Action> where TView : SelectorItem<T>
    {
        protected abstract Reference<T> SelectedItem { get; }

        protected override void Show(TView view, T item)
        {
            view.selection = SelectedItem;
            base.Show(view, item);
        }
    }

    public abstract class SelectorItem<T> : UIControllerItem<T> where T : class, IUpdateable<Action>
    {
        protected T _item;
        internal Reference<T> selection;

        public T Item => _item;

        public override void SetInstance(T item)
        {
            _item?.RegisterUpdateCallback(OnUpdated, false);
            _item = item;
            _item?.RegisterUpdateCallback(OnUpdated, true);
            OnUpdated();
        }

        protected virtual void OnUpdated() { }

        protected virtual bool CheckCanBeSelected() => true;

        public void Select()
        {
            if (CheckCanBeSelected()) selection.Value = _item;
        }
    }

    // Reuses a released instance or instantiates the prefab, and activates it; a released one is deactivated and kept.
    [Serializable]
    public class BehaviourPooler<T> : Pooler<T> where T : Component
    {
        [SerializeField] T _prefab;
        List<T> _released;

        public BehaviourPooler(int count) => _released = new List<T>(count);

        List<T> Released => _released ??= new List<T>();

        public override T Get()
        {
            var instance = Released.Count > 0 ? Released[Released.Count - 1] : Object.Instantiate(_prefab);
            Released.Remove(instance);
            instance.gameObject.SetActive(true);
            (instance as IPoolable)?.Prepare();
            return instance;
        }

        public override void Release(T instance)
        {
            (instance as IPoolable)?.ResetElement();
            instance.gameObject.SetActive(false);
            Released.Add(instance);
        }
    }
}

namespace Rentetor.Tools.GUI.Popups
{
    public abstract class DescriptionOverride : RentetorScriptableObject
    {
        public abstract bool TryShow(DescriptionPopup popup, Description description);
        public abstract void Hide();
    }

    public class DescriptionPopup : MonoBehaviour
    {
        [SerializeField] List<LinkResolverModule> _resolvers;
        [SerializeField] List<DescriptionOverride> _overrides;
        [SerializeField] RentetorText _text;

        public bool ShowLink(string link)
        {
            foreach (var resolver in _resolvers)
            {
                if (!resolver.TryGetValue(link, out var description)) continue;
                Show(description);
                return true;
            }
            return false;
        }

        public void Show(Description description)
        {
            Hide();
            foreach (var descriptionOverride in _overrides)
                if (descriptionOverride.TryShow(this, description)) return;
            _text.SafeSetText(description.ToString());
        }

        public void Hide()
        {
            foreach (var descriptionOverride in _overrides) descriptionOverride.Hide();
            _text.SafeSetText(null);
        }
    }

    // Shows a description that it can turn into a context in a view from its pooler.
    public abstract class DescriptionOverridePooler<TContext, TView, TPooler> : DescriptionOverride
        where TView : UIControllerItem<TContext> where TPooler : Pooler<TView>
    {
        [SerializeField] TPooler _pooler;
        readonly Dictionary<TContext, TView> _shown = new Dictionary<TContext, TView>();

        public override bool TryShow(DescriptionPopup popup, Description description)
        {
            if (!TryProcess(popup, description, out var context)) return false;
            var view = _pooler.Get();
            view.SetInstance(context);
            _shown[context] = view;
            return true;
        }

        public override void Hide()
        {
            foreach (var context in _shown.Keys.ToList()) Release(context);
        }

        protected abstract bool TryProcess(DescriptionPopup popup, Description description, out TContext context);

        protected virtual void Release(TContext context)
        {
            if (_shown.Remove(context, out var view)) _pooler.Release(view);
        }
    }

    public class LinkTrigger : MonoBehaviour
    {
        [SerializeField] DescriptionPopup _popup;
        IContextualizable _context;

        public void SetContext(IContextualizable context) => _context = context;

        // The click: shows the context's link in the popup.
        public bool Trigger() => _context != null && _popup.ShowLink(_context.UniqueId);
    }
}
