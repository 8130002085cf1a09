/*
 * Reads JSON text one character at a time and builds .NET values shaped by the requested type.
 * ParseValue peeks at the first non-blank character and hands off to ParseObject, ParseArray,
 * ReadString or ReadNumber. Those call back into ParseValue for nested values and pass scalars
 * through Convert. An object becomes a dictionary when the target is Object or a dictionary type.
 * Otherwise its known fields, and the raw text of unknown ones, are gathered in the base class's
 * JsonObject. Next only peeks past white space, while Read consumes characters and records them
 * during parseExtraFieldValue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace sytavel.ProcessBridge.Json
{
    /// <summary>
    /// Reads a JSON text into objects of the requested types: primitives and strings, arrays and lists, dictionaries,
    /// and classes through <see cref="BaseParser.JsonObject"/>.
    /// </summary>
    internal class JsonParser : BaseParser
    {
        private readonly TextReader reader;

        /// <summary>
        /// Collects the text that is read while <see cref="parseExtraFieldValue"/> reads a value, else null.
        /// </summary>
        private StringBuilder capture;

        internal JsonParser(TextReader reader, IDictionary<Object, IDictionary<String, Object>> extraFields, JsonTypeResolver typeResolver) : base(extraFields, typeResolver)
        {
            this.reader = reader;
        }

        /// <summary>
        /// Reads the next value.
        /// </summary>
        /// <param name="type">The type that the value is read into; <code>typeof(Object)</code> gives dictionaries, lists, long, double, string and bool.</param>
        /// <returns>The value, or null</returns>
        internal Object ParseValue(Type type)
        {
            // Next throws JsonException at the end of the text, so blank input never yields null.
            // Any character not matched below is taken as the start of a number.
            switch (Next())
            {
                case '{':
                    return ParseObject(type);
                case '[':
                    return ParseArray(type);
                case '"':
                    return Convert(ReadString(), type);
                case 't':
                    Expect("true");
                    return Convert(true, type);
                case 'f':
                    Expect("false");
                    return Convert(false, type);
                case 'n':
                    Expect("null");
                    // Null is returned as it is, without Convert, whatever the requested type.
                    return null;
                default:
                    // ReadNumber throws for a character that can't start a number, for example the
                    // ']' after a trailing comma in "[1,]".
                    return Convert(ReadNumber(), type);
            }
        }

        /// <returns>The JSON text of the next value.</returns>
        internal override Object parseExtraFieldValue()
        {
            Next();
            capture = new StringBuilder();
            // Reading as Object only ever builds dictionaries and lists, so no nested call
            // replaces capture. Only characters taken by Read are recorded, so "[2, 3]" is
            // captured as "[2,3]", while escapes inside strings stay as written.
            ParseValue(typeof(Object));
            String text = capture.ToString();
            capture = null;
            return text;
        }

        private Object ParseObject(Type type)
        {
            Read();
            // Object as target gives Dictionary<String, Object>. A type that is or implements
            // IDictionary<K,V> gives Dictionary<K,V>. Any other type is read as a class.
            Type[] mapTypes = type == typeof(Object) ? new Type[] { typeof(String), typeof(Object) } : GenericArguments(type, typeof(IDictionary<,>));
            IDictionary map = mapTypes == null ? null : (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(mapTypes));
            JsonObject json = map == null ? new JsonObject(this, ClassWrapper.GetWrapper(type)) : null;
            // An empty object is consumed here, because the loop below always demands a key.
            if (Next() == '}')
            {
                Read();
            }
            else
            {
                do
                {
                    String key = ReadString();
                    Expect(":");
                    // json is null for a dictionary, so field is null there. For a class, the key
                    // is looked up as an instance field, public or not.
                    FieldInfo field = json?.wrapper.FindField(key);
                    if (map != null)
                    {
                        // Keys pass through Convert too, so for int keys the text "5" becomes 5.
                        map[Convert(key, mapTypes[0])] = ParseValue(mapTypes[1]);
                    }
                    else if (field != null)
                    {
                        json.fieldValues[key] = ParseValue(field.FieldType);
                    }
                    else
                    {
                        // A key with no matching field keeps its value as JSON text, for the
                        // JsonObject to use or reject when it builds the result.
                        json.extraFieldValues[key] = parseExtraFieldValue();
                    }
                } while (More('}'));
            }
            return map ?? json.create();
        }

        private Object ParseArray(Type type)
        {
            Read();
            // An array target uses its element type, a generic collection uses its IEnumerable<T>
            // argument, and anything else, Object included, gets Object elements.
            Type element = type.IsArray ? type.GetElementType() : (GenericArguments(type, typeof(IEnumerable<>)) ?? new Type[] { typeof(Object) })[0];
            // Items are collected in a List<T> first, because the length is only known at the
            // closing bracket.
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
            if (Next() == ']')
            {
                Read();
            }
            else
            {
                do
                {
                    list.Add(ParseValue(element));
                } while (More(']'));
            }
            if (!type.IsArray)
            {
                return list;
            }
            // For example, "[1,2]" into sbyte[] fills a List<sbyte> through Convert and is then
            // copied into a new sbyte[2].
            Array array = Array.CreateInstance(element, list.Count);
            list.CopyTo(array, 0);
            return array;
        }

        /// <returns>The type arguments with which the type is, or implements, the generic definition, else null.</returns>
        private static Type[] GenericArguments(Type type, Type definition)
        {
            // The type itself is checked first, because an interface such as IDictionary<,>
            // doesn't list itself among its own interfaces.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == definition)
            {
                return type.GetGenericArguments();
            }
            foreach (Type it in type.GetInterfaces())
            {
                if (it.IsGenericType && it.GetGenericTypeDefinition() == definition)
                {
                    return it.GetGenericArguments();
                }
            }
            return null;
        }

        private static Object Convert(Object value, Type type)
        {
            if (type == typeof(Object) || type.IsInstanceOfType(value))
            {
                return value;
            }
            // Nullable<T> is unwrapped and the value is converted with the invariant culture. A
            // long 3 into an int? field becomes int 3, while 300 into sbyte makes ChangeType
            // throw.
            return System.Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
        }

        private String ReadString()
        {
            Expect("\"");
            StringBuilder text = new StringBuilder();
            for (char c = Read(); c != '"'; c = Read())
            {
                if (c == '\\')
                {
                    c = Read();
                    // Any escaped character not listed here, such as a quote, a backslash or a
                    // slash, is kept as it is.
                    switch (c)
                    {
                        case 'b': c = '\b'; break;
                        case 'f': c = '\f'; break;
                        case 'n': c = '\n'; break;
                        case 'r': c = '\r'; break;
                        case 't': c = '\t'; break;
                        case 'u': c = (char)int.Parse("" + Read() + Read() + Read() + Read(), NumberStyles.HexNumber); break;
                    }
                }
                text.Append(c);
            }
            return text.ToString();
        }

        private Object ReadNumber()
        {
            StringBuilder text = new StringBuilder();
            while (reader.Peek() >= 0 && "+-0123456789.eE".IndexOf((char)reader.Peek()) >= 0)
            {
                text.Append(Read());
            }
            if (text.Length == 0)
            {
                throw Unexpected();
            }
            String number = text.ToString();
            // A point or an exponent makes a double, so "-2.5e0" gives -2.5. Otherwise the result
            // is a long, so "1" gives 1L.
            if (number.IndexOfAny(new char[] { '.', 'e', 'E' }) >= 0)
            {
                return double.Parse(number, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            return long.Parse(number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads the word after any white space.
        /// </summary>
        private void Expect(String word)
        {
            Next();
            foreach (char c in word)
            {
                // The character is compared before it is read, so a mismatch is still there for
                // Unexpected to name.
                if (reader.Peek() != c)
                {
                    throw Unexpected();
                }
                Read();
            }
        }

        /// <returns>True after a comma, false after the end character of the object or array.</returns>
        private bool More(char end)
        {
            char c = Next();
            if (c != ',' && c != end)
            {
                throw Unexpected();
            }
            Read();
            return c == ',';
        }

        /// <returns>The next character that is not white space, without reading it.</returns>
        private char Next()
        {
            // White space is dropped with reader.Read rather than Read, so it never enters
            // capture.
            while (reader.Peek() >= 0 && Char.IsWhiteSpace((char)reader.Peek()))
            {
                reader.Read();
            }
            if (reader.Peek() < 0)
            {
                throw new JsonException("Unexpected end of the JSON text.");
            }
            return (char)reader.Peek();
        }

        private char Read()
        {
            int c = reader.Read();
            if (c < 0)
            {
                throw new JsonException("Unexpected end of the JSON text.");
            }
            capture?.Append((char)c);
            return (char)c;
        }

        private JsonException Unexpected()
        {
            return new JsonException("Unexpected character '" + (char)reader.Peek() + "' in the JSON text.");
        }
    }
}
