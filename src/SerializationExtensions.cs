/*
 * SimpleSerialize takes each field from SerializedFields, turns its value into plain data with
 * ToData and keys it by field name. LoadFromDictionary walks the same fields and rebuilds each
 * value with FromData, passing in the field's current value so nested objects are filled in place.
 * Both conversions recurse, so an object tree becomes nested dictionaries and lists. SaveLocal
 * stores the object's own Save output as JSON in PlayerPrefs under the key, and LoadFromLocal
 * feeds that JSON back to Load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.MiniJSON;
using UnityEngine;

// Saves the public and [SerializeField] fields of an ISerializable as a dictionary and loads them back.
public static class SerializationExtensions
{
    public static Dictionary<string, object> SimpleSerialize(this ISerializable obj)
    {
        var data = new Dictionary<string, object>();
        foreach (FieldInfo field in SerializedFields(obj.GetType()))
        {
            object value = ToData(field.GetValue(obj));
            // Fields whose value is null, or that ToData cannot save, get no key at all.
            if (value != null)
                data[field.Name] = value;
        }
        return data;
    }

    // Fields missing from data keep their values.
    public static void LoadFromDictionary(this ISerializable obj, Dictionary<string, object> data)
    {
        foreach (FieldInfo field in SerializedFields(obj.GetType()))
        {
            object value;
            // A key that holds null counts as missing, so the field keeps its value.
            if (data.TryGetValue(field.Name, out value) && value != null)
                field.SetValue(obj, FromData(value, field.FieldType, field.GetValue(obj)));
        }
    }

    public static string SaveLocal(this ISerializable obj, string key)
    {
        string json = Json.Serialize(obj.Save());
        PlayerPrefs.SetString(key, json);
        return json;
    }

    public static void LoadFromLocal(this ISerializable obj, string key)
    {
        string json = PlayerPrefs.GetString(key);
        // Nothing is loaded when no string is stored under the key.
        if (!string.IsNullOrEmpty(json))
            obj.Load(Json.Deserialize(json) as Dictionary<string, object>);
    }

    // The whole class chain, for the private [SerializeField] fields of base classes.
    static IEnumerable<FieldInfo> SerializedFields(Type type)
    {
        // Each class is read with DeclaredOnly, so no field is returned twice, and the walk stops
        // before MonoBehaviour and object.
        for (; type != null && type != typeof(object) && type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Readonly, [NonSerialized] and delegate fields are never saved.
                if ((field.IsPublic || field.IsDefined(typeof(SerializeField), true))
                    && !field.IsNotSerialized && !field.IsInitOnly
                    && !typeof(Delegate).IsAssignableFrom(field.FieldType))
                    yield return field;
            }
        }
    }

    // Numbers, strings and bools as they are, enums and obscured numbers as numbers, nested items as
    // dictionaries, lists as lists; anything else is not saved (null).
    static object ToData(object value)
    {
        if (value == null || value is string || value.GetType().IsPrimitive)
            return value;
        // An enum is saved as its number, so a member of value 2 is saved as 2.
        if (value is Enum)
            return Convert.ToInt64(value);
        if (value is ObscuredInt)
            return (int)(ObscuredInt)value;
        if (value is ObscuredFloat)
            return (float)(ObscuredFloat)value;
        if (value is ISerializable)
            return ((ISerializable)value).Save();
        if (value is IList)
        {
            var list = new List<object>();
            // Items are converted one by one, and an item that cannot be saved stays in the list
            // as null, so the positions of the others do not shift.
            foreach (object item in (IList)value)
                list.Add(ToData(item));
            return list;
        }
        return null;
    }

    static object FromData(object data, Type type, object current)
    {
        if (type.IsEnum)
        {
            if (data is string)
                return Enum.Parse(type, (string)data);
            return Enum.ToObject(type, Convert.ToInt64(data));
        }
        if (type == typeof(ObscuredInt))
            return (ObscuredInt)Convert.ToInt32(data);
        if (type == typeof(ObscuredFloat))
            return (ObscuredFloat)Convert.ToSingle(data);
        if (typeof(ISerializable).IsAssignableFrom(type))
        {
            // A nested object already in the field is loaded in place, so its own missing keys
            // keep their values; otherwise a new one is made with its parameterless constructor.
            var item = (current as ISerializable) ?? (ISerializable)Activator.CreateInstance(type);
            item.Load((Dictionary<string, object>)data);
            return item;
        }
        if (type != typeof(string) && typeof(IList).IsAssignableFrom(type))
        {
            // This gives int for both int[] and List<int>; the items go into a List of that type,
            // which is copied into an array when the field is an array.
            Type elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
            foreach (object item in (IList)data)
                list.Add(item == null ? null : FromData(item, elementType, null));
            if (!type.IsArray)
                return list;
            Array array = Array.CreateInstance(elementType, list.Count);
            list.CopyTo(array, 0);
            return array;
        }
        // Other values go through Convert.ChangeType with the invariant culture, so a stored 3 of
        // any number type gives 3 in an int field.
        return Convert.ChangeType(data, type, CultureInfo.InvariantCulture);
    }
}
