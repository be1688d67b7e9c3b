// Stand-in for Unity's JsonUtility (UnityEngine): Unity's serializer rules (public and [SerializeField] fields, base classes first,
// nested [Serializable] types, arrays and lists, enums as ints, objects as instance ids) over System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        const int depthLimit = 10;

        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return "";
            }
            var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, SkipValidation = true }))
            {
                WriteFields(writer, obj, 0);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            JsonDocument document;
            try
            {
                document = JsonDocument.Parse(json);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            using (document)
            {
                if (document.RootElement.ValueKind != JsonValueKind.Object)
                {
                    throw new ArgumentException("JSON must represent an object type.");
                }
                // A target type derived from Object gives null here, where Unity throws and
                // requires FromJsonOverwrite for MonoBehaviour and ScriptableObject types.
                return (T)Read(document.RootElement, typeof(T), null);
            }
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized && Supported(f.FieldType))
                    {
                        yield return f;
                    }
                }
            }
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            }
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        static bool Supported(Type t)
        {
            Type element = ElementType(t);
            if (element != null)
            {
                return ElementType(element) == null && Supported(element);
            }
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            bool outside = t.Namespace == null || !t.Namespace.StartsWith("System");
            return outside && !t.IsAbstract && !t.IsArray && (t.IsDefined(typeof(SerializableAttribute), false) || t.IsValueType && t.Assembly == typeof(JsonUtility).Assembly);
        }

        static object Create(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }

        static void WriteFields(Utf8JsonWriter writer, object obj, int depth)
        {
            (obj as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            writer.WriteStartObject();
            if (depth < depthLimit)
            {
                foreach (FieldInfo f in Fields(obj.GetType()))
                {
                    writer.WritePropertyName(f.Name);
                    Write(writer, f.FieldType, f.GetValue(obj), depth + 1);
                }
            }
            writer.WriteEndObject();
        }

        static void Write(Utf8JsonWriter writer, Type type, object value, int depth)
        {
            Type element = ElementType(type);
            if (type == typeof(string))
            {
                writer.WriteStringValue((string)value ?? "");
            }
            else if (type == typeof(bool))
            {
                writer.WriteBooleanValue((bool)value);
            }
            else if (type == typeof(float))
            {
                writer.WriteRawValue(((float)value).ToString("R", CultureInfo.InvariantCulture), true);
            }
            else if (type == typeof(double))
            {
                writer.WriteRawValue(((double)value).ToString("R", CultureInfo.InvariantCulture), true);
            }
            else if (type.IsEnum || type.IsPrimitive)
            {
                object number = type == typeof(char) ? (int)(char)value : type.IsEnum ? Convert.ChangeType(value, Enum.GetUnderlyingType(type)) : value;
                writer.WriteRawValue(Convert.ToString(number, CultureInfo.InvariantCulture), true);
            }
            else if (typeof(Object).IsAssignableFrom(type))
            {
                writer.WriteStartObject();
                writer.WriteNumber("instanceID", value is Object o && o ? o.GetInstanceID() : 0);
                writer.WriteEndObject();
            }
            else if (element != null)
            {
                writer.WriteStartArray();
                if (value != null)
                {
                    foreach (object item in (IList)value)
                    {
                        Write(writer, element, item, depth);
                    }
                }
                writer.WriteEndArray();
            }
            else
            {
                WriteFields(writer, value ?? RuntimeHelpers.GetUninitializedObject(type), depth);
            }
        }

        static object Read(JsonElement e, Type type, object current)
        {
            Type element = ElementType(type);
            switch (e.ValueKind)
            {
                case JsonValueKind.String:
                    return type == typeof(string) ? e.GetString() : current;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return type == typeof(bool) ? e.GetBoolean() : current;
                case JsonValueKind.Number:
                    if (type == typeof(float) || type == typeof(double))
                    {
                        return Convert.ChangeType(e.GetDouble(), type);
                    }
                    if (type.IsEnum || type.IsPrimitive && type != typeof(bool))
                    {
                        long number = e.TryGetInt64(out long whole) ? whole : (long)e.GetDouble();
                        return type.IsEnum ? Enum.ToObject(type, number) : Convert.ChangeType(number, type);
                    }
                    return current;
                case JsonValueKind.Array:
                    if (element == null)
                    {
                        return current;
                    }
                    var items = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        items.Add(Read(item, element, null));
                    }
                    IList list = type.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
                    for (int i = 0; i < items.Count; i++)
                    {
                        if (type.IsArray)
                        {
                            list[i] = items[i];
                        }
                        else
                        {
                            list.Add(items[i]);
                        }
                    }
                    return list;
                case JsonValueKind.Object:
                    if (element != null || type == typeof(string) || type.IsPrimitive || type.IsEnum || typeof(Object).IsAssignableFrom(type))
                    {
                        return current;
                    }
                    object obj = current ?? Create(type);
                    foreach (FieldInfo f in Fields(type))
                    {
                        if (e.TryGetProperty(f.Name, out JsonElement value))
                        {
                            f.SetValue(obj, Read(value, f.FieldType, f.GetValue(obj)));
                        }
                    }
                    (obj as ISerializationCallbackReceiver)?.OnAfterDeserialize();
                    return obj;
                default:
                    return current;
            }
        }
    }
}
