// Replacement for the maker's framework (Rentetor.Tools and its localization, tables, references and value targets):
// formats, texts on screen, descriptions, and the assets that hold texts, sprites and values.
using System;
using System.Collections.Generic;
using System.Text;
using Rentetor.Tools.Localization;
using UnityEngine;

namespace Rentetor.Tools
{
    [Serializable]
    public class SFormat
    {
        public string format;

        // {0} stands for the text; an empty pattern gives the text unchanged.
        internal string Apply(string text) => string.IsNullOrEmpty(format) ? text : format.Replace("{0}", text);
    }

    public class Formatter : RentetorScriptableObject
    {
        [SerializeField] List<Pair<string, string>> _keywords;

        public string ExpandKeywords(string text)
        {
            foreach (var keyword in _keywords) text = text?.Replace(keyword.key, keyword.value);
            return text;
        }

        public string Format(IContextualizable context, SFormat format, string text = null) => format.Apply(text ?? context.ToString());

        public string FormatAndExpand(string text, SFormat format) => ExpandKeywords(format.Apply(text));
    }

    public class RentetorText : MonoBehaviour
    {
        public string text { get; private set; }

        public void SetText(string value) => text = value;

        public void SetLink(string value, string link) => text = $"<link=\"{link}\">{value}</link>";

        public void ResetElement() => text = null;
    }

    public static class RentetorTextExtensions
    {
        public static void SafeSetText(this RentetorText target, string text)
        {
            if (target != null) target.SetText(text);
        }

        public static void SafeSetLink(this RentetorText target, string text, IContextualizable context)
        {
            if (target != null) target.SetLink(text, context.UniqueId);
        }
    }

    public enum EItemType
    {
        Generic,
        NewLine
    }

    public class Description
    {
        readonly List<(EItemType type, string text)> _items = new List<(EItemType, string)>();
        public string description;

        public Description(string description) => this.description = description;

        public void AddItem(EItemType type, string text = null) => _items.Add((type, text));

        // What a popup shows: each item on its own line (a NewLine item as an empty one), then the body.
        public override string ToString()
        {
            var builder = new StringBuilder();
            foreach (var (type, text) in _items) builder.Append(type == EItemType.Generic ? text : "").Append('\n');
            return builder.Append(description).ToString();
        }
    }

    public class Description<T> : Description
    {
        public T context;

        public Description(T context, string description) : base(description) => this.context = context;
    }

    public abstract class ContextualizableDescriptor<T> : RentetorScriptableObject
    {
        [SerializeField] protected Formatter _formatter;

        public bool TryGetDescription(T context, out Description<T> description) => TryGetValue(context, out description);

        protected abstract bool TryGetValue(T context, out Description<T> description);
    }

    public abstract class LinkResolverModule : RentetorScriptableObject
    {
        public abstract bool TryGetValue(string link, out Description result);
    }
}

namespace Rentetor.Tools.References
{
    public class Reference<T> : RentetorScriptableObject, IUpdateable<Action>
    {
        T _value;
        Action _onUpdated;

        public T Value
        {
            get => _value;
            set
            {
                _value = value;
                _onUpdated?.Invoke();
            }
        }

        public void RegisterUpdateCallback(Action callback, bool toggle)
        {
            _onUpdated -= callback;
            if (toggle) _onUpdated += callback;
        }
    }
}

namespace Rentetor.Tools.Tables
{
    public class ListCollectionAsset<T> : RentetorScriptableObject
    {
        [SerializeField] List<T> _entries;

        public bool Contains(T item) => _entries.Contains(item);
    }

    // A localized text for each asset of the collection.
    public class AssetTextTable<T, TCollection> : RentetorScriptableObject where TCollection : ListCollectionAsset<T>
    {
        [SerializeField] SerializedDictionary<T, LocalizedStringHandler, Pair<T, LocalizedStringHandler>> _texts;

        public bool TryGetValue(T asset, out LocalizedStringHandler text) => _texts.TryGetValue(asset, out text);
    }
}

namespace Rentetor.Tools.Tables.Generic
{
    public class SpriteTable<T> : RentetorScriptableObject
    {
        [SerializeField] SerializedDictionary<T, Sprite, Pair<T, Sprite>> _sprites;

        public bool TryGetValue(T asset, out Sprite sprite) => _sprites.TryGetValue(asset, out sprite);
    }
}

namespace Rentetor.Tools.Localization
{
    // Stand-in for the localization package, with one language: an entry's key and its text.
    [Serializable]
    public class LocalizedStringHandler
    {
        public string key;
        public string text;

        public bool IsEmpty => string.IsNullOrEmpty(key);

        public string GetLocalizedString(bool keyIfMissing = false) => string.IsNullOrEmpty(text) && keyIfMissing ? key : text;
    }

    [Serializable]
    public class UpdateableVariable<T>
    {
        public T Value { get; set; }

        public override string ToString() => Value?.ToString();
    }

    // A localized string shown in a text, with its one variable {name} replaced by the variable's value.
    public class LocalizeStringVariable : MonoBehaviour
    {
        [SerializeField] LocalizedStringHandler _string;
        [SerializeField] string _variableName;
        [SerializeField] RentetorText _text;
        object _variable;

        public T GetVariable<T>() where T : class => _variable as T;

        public void SetPersistentVariable(object variable)
        {
            _variable = variable;
            _text.SafeSetText(_string.GetLocalizedString(true).Replace("{" + _variableName + "}", variable?.ToString()));
        }
    }

    public static class LocalizeStringVariableExtensions
    {
        public static T SafeGetVariable<T>(this LocalizeStringVariable target) where T : class => target != null ? target.GetVariable<T>() : null;

        public static void SafeSetPersistentVariable(this LocalizeStringVariable target, object variable)
        {
            if (target != null) target.SetPersistentVariable(variable);
        }
    }

    public class LocalizeStringValueTarget : ValueTarget.ValueTarget<LocalizedStringHandler> { }
}

namespace Rentetor.Tools.ValueTarget
{
    public class ValueTarget<T> : MonoBehaviour
    {
        public T Value { get; private set; }

        public void SetValue(T value) => Value = value;
    }

    public class BoolTarget : ValueTarget<bool> { }

    public class IntTarget : ValueTarget<int> { }

    public class SpriteTarget : ValueTarget<Sprite> { }

    public static class ValueTargetExtensions
    {
        public static void SafeSetValue<T>(this ValueTarget<T> target, T value)
        {
            if (target != null) target.SetValue(value);
        }
    }
}
