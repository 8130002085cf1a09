/*
 * Turns a value into compact JSON text by recursing through Write, which chooses a form by testing
 * the value's type in a fixed order. The order matters: strings, byte arrays and string
 * dictionaries are all enumerable and would otherwise become plain arrays. WriteObject and
 * WriteString write the members and quoted text for both the dictionary and the field branches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace sytavel.ProcessBridge.Json
{
    /// <summary>
    /// Writes the JSON text of a value: null, booleans, numbers, strings, string dictionaries as objects, byte arrays as
    /// signed numbers, other enumerables as arrays and every other object as its fields.
    /// </summary>
    internal static class JsonWriter
    {
        internal static String ToJson(Object value)
        {
            StringBuilder json = new StringBuilder();
            Write(json, value);
            return json.ToString();
        }

        private static void Write(StringBuilder json, Object value)
        {
            if (value == null)
            {
                json.Append("null");
            }
            else if (value is bool)
            {
                json.Append((bool)value ? "true" : "false");
            }
            else if (value is String)
            {
                // This branch sits before the IEnumerable one, which a string would also match, so
                // text isn't written as an array of chars.
                WriteString(json, (String)value);
            }
            else if (value.GetType() == typeof(byte[])) // "is byte[]" would also take an sbyte[]
            {
                // Each byte becomes the sbyte with the same bits, so 128 is written as -128 and
                // 255 as -1. The sbyte[] then takes the array branch.
                Write(json, Array.ConvertAll((byte[])value, b => (sbyte)b));
            }
            else if (value.GetType().IsPrimitive)
            {
                // The invariant culture keeps a point as the decimal separator, so 1.5f gives 1.5.
                json.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
            }
            else if (value is IDictionary<String, String>)
            {
                // Only dictionaries from string to string are written as JSON objects.
                WriteObject(json, ((IDictionary<String, String>)value).Select(entry => new KeyValuePair<String, Object>(entry.Key, entry.Value)));
            }
            else if (value is IEnumerable)
            {
                String separator = "";
                json.Append('[');
                foreach (Object item in (IEnumerable)value)
                {
                    json.Append(separator);
                    separator = ",";
                    Write(json, item);
                }
                json.Append(']');
            }
            else
            {
                // All instance fields, public or not, are written under their declared names, so
                // the Request field @class appears as "class".
                FieldInfo[] fields = value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                WriteObject(json, fields.Select(field => new KeyValuePair<String, Object>(field.Name, field.GetValue(value))));
            }
        }

        private static void WriteObject(StringBuilder json, IEnumerable<KeyValuePair<String, Object>> members)
        {
            String separator = "";
            json.Append('{');
            foreach (KeyValuePair<String, Object> member in members)
            {
                json.Append(separator);
                separator = ",";
                WriteString(json, member.Key);
                json.Append(':');
                Write(json, member.Value);
            }
            json.Append('}');
        }

        private static void WriteString(StringBuilder json, String text)
        {
            json.Append('"');
            foreach (char c in text)
            {
                if (c == '"' || c == '\\')
                {
                    json.Append('\\').Append(c);
                }
                else if (c < ' ')
                {
                    json.Append("\\u").Append(((int)c).ToString("x4"));
                }
                else
                {
                    json.Append(c);
                }
            }
            json.Append('"');
        }
    }
}
