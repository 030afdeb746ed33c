// Stand-in for the Unity engine (UnityEngine): its deserializer, as it leaves the serialized fields of a new object,
// and its copy of them when an object is instantiated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Fills in the null serialized fields of new objects and copies serialized fields on
    /// instantiation, swapping each engine object for its entry in the copies map. Public fields
    /// marked [NonSerialized] are still filled and copied in this stub, unlike Unity, which skips
    /// them, because the field filter checks only for public or [SerializeField].
    /// </summary>
    static class SerializedFields
    {
        // A new instance whose serialized fields that are still null get "", an empty list, or a new [Serializable] object.
        internal static object Create(Type type)
        {
            var constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            var instance = constructor != null ? constructor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
            foreach (var field in Fields(type))
            {
                var fieldType = field.FieldType;
                if (field.GetValue(instance) != null) continue;
                if (fieldType == typeof(string)) field.SetValue(instance, "");
                else if (IsList(fieldType) || IsSerializable(fieldType)) field.SetValue(instance, Create(fieldType));
            }
            return instance;
        }

        internal static void Copy(object from, object to, Dictionary<Object, Object> copies)
        {
            foreach (var field in Fields(from.GetType())) field.SetValue(to, Clone(field.GetValue(from), copies));
        }

        static object Clone(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object obj) return copies.TryGetValue(obj, out var copy) ? copy : obj;
            if (value == null || !IsList(value.GetType()) && !IsSerializable(value.GetType())) return value;

            var clone = Create(value.GetType());
            if (clone is IList list) foreach (var item in (IList)value) list.Add(Clone(item, copies));
            else Copy(value, clone, copies);
            return clone;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (; type != null && type != typeof(Object); type = type.BaseType)
                foreach (var field in type.GetFields(flags))
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly)
                        yield return field;
        }

        static bool IsList(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);

        static bool IsSerializable(Type type) => type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false);
    }
}
