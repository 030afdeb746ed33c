// Replacement for the maker's framework (Rentetor, Rentetor.Tools, Rentetor.Extensions, Values):
// the base types, lists and pools that the abilities module calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Rentetor.Tools;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEngine
{
    public static class ObjectExtensions
    {
        public static bool IsNull(this Object obj) => obj == null;
        public static bool IsNotNull(this Object obj) => obj != null;
        public static T Safe<T>(this T obj) where T : Object => obj ? obj : null;
    }
}

namespace Rentetor
{
    public class RentetorScriptableObject : ScriptableObject { }
}

namespace Rentetor.Extensions.StringExt
{
    public static class StringExtensions
    {
        public static string RemoveWhiteSpace(this string text) => string.Concat(text.Where(c => !char.IsWhiteSpace(c)));
    }
}

namespace Rentetor.Extensions.ListExt
{
    public static class ListExt { }
}

namespace Values
{
    public class ListValue<T> : ScriptableObject
    {
        [SerializeField] List<T> _value;
        Action _onUpdated;

        public IReadOnlyList<T> Value => _value;

        public void SetValue(IEnumerable<T> items)
        {
            _value.Clear();
            _value.AddRange(items);
            _onUpdated?.Invoke();
        }

        public void RegisterUpdateCallback(Action callback, bool toggle)
        {
            _onUpdated -= callback;
            if (toggle) _onUpdated += callback;
        }
    }
}

namespace Rentetor.Tools
{
    public interface IUniqueId
    {
        string UniqueId { get; }
    }

    public interface IContextualizable : IUniqueId { }

    public interface IUpdateable { }

    public interface IUpdateable<T>
    {
        void RegisterUpdateCallback(T callback, bool toggle);
    }

    public interface IPoolable
    {
        void Prepare();
        void ResetElement();
    }

    public static class StaticPooler<T> where T : IPoolable, new()
    {
        static readonly Stack<T> _free = new Stack<T>();

        public static T Get()
        {
            var item = _free.Count > 0 ? _free.Pop() : new T();
            item.Prepare();
            return item;
        }

        internal static void Free(T item)
        {
            item.ResetElement();
            _free.Push(item);
        }
    }

    public static class StaticPooler
    {
        public static void Free<T>(T item) where T : IPoolable, new() => StaticPooler<T>.Free(item);
    }

    public sealed class PoolableList<T> : IDisposable
    {
        static readonly Stack<PoolableList<T>> _free = new Stack<PoolableList<T>>();
        readonly List<T> _list = new List<T>();

        public static PoolableList<T> Pool(out List<T> list)
        {
            var pooled = _free.Count > 0 ? _free.Pop() : new PoolableList<T>();
            list = pooled._list;
            return pooled;
        }

        public void Dispose()
        {
            _list.Clear();
            _free.Push(this);
        }
    }

    public abstract class Pooler<T>
    {
        public abstract T Get();
        public abstract void Release(T item);
    }

    public static class PoolExtensions
    {
        public static PoolableList<T> Pool<T>(this IEnumerable<T> items, out List<T> list)
        {
            var pooled = PoolableList<T>.Pool(out list);
            if (items != null) list.AddRange(items);
            return pooled;
        }

        public static void FreeOrGetCount<T>(this List<T> list, int count) where T : IPoolable, new()
        {
            while (list.Count > count)
            {
                StaticPooler.Free(list[list.Count - 1]);
                list.RemoveAt(list.Count - 1);
            }
            while (list.Count < count) list.Add(StaticPooler<T>.Get());
        }

        public static void FreeAndClear<T>(this List<T> list) where T : IPoolable, new()
        {
            if (list == null) return;
            foreach (var item in list) StaticPooler.Free(item);
            list.Clear();
        }
    }

    public static class ListExtensions
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> items) => items == null || !items.Any();

        public static int SafeCount<T>(this ICollection<T> list) => list?.Count ?? 0;

        public static T SafeGet<T>(this IList<T> list, int index) =>
            list.SafeCount() == 0 ? default : list[Mathf.Clamp(index, 0, list.Count - 1)];

        public static T SafeGetWithDefault<T>(this IList<T> list, int index) =>
            index >= 0 && index < list.SafeCount() ? list[index] : default;

        public static void RemoveAllAfterElement<T>(this List<T> list, int index, bool inclusive)
        {
            var start = Mathf.Max(inclusive ? index : index + 1, 0);
            if (start < list.Count) list.RemoveRange(start, list.Count - start);
        }

        public static void AddNotNullNoDuplicate<T>(this ICollection<T> list, T item)
        {
            if (IsNotNull(item) && !list.Contains(item)) list.Add(item);
        }

        public static void AddRangeNotNull<T>(this ICollection<T> list, IEnumerable<T> items)
        {
            foreach (var item in items)
                if (IsNotNull(item)) list.Add(item);
        }

        public static void AddRangeNotNullNoDuplicate<T>(this ICollection<T> list, IEnumerable<T> items)
        {
            foreach (var item in items) list.AddNotNullNoDuplicate(item);
        }

        static bool IsNotNull<T>(T item) => item is Object obj ? obj.IsNotNull() : item != null;
    }

    [Serializable]
    public class Pair<TKey, TValue>
    {
        public TKey key;
        public TValue value;
    }

    [Serializable]
    public class SerializedDictionary<TKey, TValue, TPair> where TPair : Pair<TKey, TValue>, new()
    {
        [SerializeField] List<TPair> _pairs;

        public TValue this[TKey key]
        {
            get => TryGetValue(key, out var value) ? value : throw new KeyNotFoundException($"{key}");
            set
            {
                var pair = Find(key);
                if (pair == null) _pairs.Add(pair = new TPair { key = key });
                pair.value = value;
            }
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            var pair = Find(key);
            value = pair != null ? pair.value : default;
            return pair != null;
        }

        public bool Remove(TKey key) => _pairs.Remove(Find(key));

        TPair Find(TKey key) => _pairs.Find(pair => Equals(pair.key, key));
    }

    public static class AssetExtensions
    {
        // Marks an asset for saving in the editor; a player has nothing to save, so this does nothing.
        public static void RentetorSetDirty(this Object asset, bool saveNow) { }
    }

    public class ContextualizedTextAttribute : Attribute { }

    public class LObsoleteAttribute : Attribute
    {
        public LObsoleteAttribute(string message) { }
    }

    public class ContextualizableAssetWrapper<T> { }

    public class TextTableSource<T, TTable> { }
}
