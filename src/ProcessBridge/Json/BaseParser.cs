/*
 * Holds the state shared by the JSON decoders: a pool that maps equal objects to one instance, a
 * store of values for fields the target type lacks, and a type resolver. Subclasses supply
 * parseExtraFieldValue. The nested JsonObject gathers the values read for one object; create then
 * picks the concrete type from them, builds the instance and assigns them, sending unknown names
 * to saveExtraField. Extra values read by a JsonParser arrive as text and are parsed again against
 * the field's generic type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace sytavel.ProcessBridge.Json
{
    /// <summary>
    /// This is the BaseClass for the generic Parser machine to encode and decode strings to objects.
    /// </summary>
    internal abstract class BaseParser
    {
        /// <summary>
        /// Keyed by the object that owns the unknown fields; when it is null, any unknown field
        /// raises a JsonException.
        /// </summary>
        private readonly IDictionary<Object, IDictionary<String, Object>> extraFields;

        private readonly Dictionary<Object, Object> objectPool = new Dictionary<object, object>();

        internal readonly JsonTypeResolver typeResolver;

        internal BaseParser(IDictionary<Object, IDictionary<String, Object>> extraFields, JsonTypeResolver typeResolver)
        {
            this.extraFields = extraFields;
            this.typeResolver = typeResolver;
        }

        /// <summary>
        /// Returns the first stored instance equal to obj, so repeated equal values share one
        /// object; a value not yet seen is stored as its own key and returned.
        /// </summary>
        internal virtual T Pool<T>(T obj)
        {
            Object value;
            if (objectPool.TryGetValue(obj, out value))
            {
                return (T)value;
            }
            objectPool[obj] = obj;
            return obj;
        }

        internal virtual void saveExtraField(Object obj, String fieldName)
        {
            saveExtraField(obj, fieldName, null, true);
        }

        /// <summary>
        /// When valueNeedParse is true, the passed value is ignored and the next value is read from
        /// the input by parseExtraFieldValue. A later value for the same field name replaces the
        /// earlier one.
        /// </summary>
        internal virtual void saveExtraField(Object obj, String fieldName, Object value, bool valueNeedParse)
        {
            if (extraFields == null)
            {
                throw new JsonException("Field '" + fieldName + "' not found in " + obj.GetType().FullName + ".");
            }
            IDictionary<String, Object> fields;
            if (!extraFields.TryGetValue(obj, out fields))
            {
                fields = new Dictionary<String, Object>();
                extraFields[obj] = fields;
            }
            if (valueNeedParse)
            {
                value = parseExtraFieldValue();
            }
            fields[fieldName] = value;
        }

        /// <summary>
        /// This is the internal JSON object wrapper for the current JOSN parse process.
        /// It will save all temporary data in this object.
        /// </summary>
        internal class JsonObject
        {
            private readonly BaseParser parser;

            /// <summary>
            /// the type wrapper for the currently loaded type
            /// </summary>
            internal ClassWrapper wrapper;

            /// <summary>
            /// all readed field values
            /// </summary>
            internal Dictionary<String, Object> fieldValues = new Dictionary<string, object>();

            /// <summary>
            /// all readed extra values by objects
            /// </summary>
            internal Dictionary<String, Object> extraFieldValues = new Dictionary<string, object>();

            internal JsonObject(BaseParser parser, ClassWrapper wrapper)
            {
                this.parser = parser;
                this.wrapper = wrapper;
            }

            internal virtual Object create()
            {
                // The type is chosen only after all values are read, since GetTypeFor decides from
                // them; the wrapper is replaced so that FindField looks up fields on the resolved
                // type.
                wrapper = ClassWrapper.GetWrapper(wrapper.GetTypeFor(fieldValues, extraFieldValues));
                Object obj = wrapper.Create();
                setFields(obj, fieldValues, false);
                setFields(obj, extraFieldValues, true);
                return obj;
            }

            internal virtual void setFields(Object obj, Dictionary<String, Object> values, bool isExtra)
            {
                foreach (KeyValuePair<String, Object> it in values)
                {
                    String fieldName = it.Key;
                    FieldInfo fi = wrapper.FindField(fieldName);
                    Object value = it.Value;
                    if (fi == null)
                    {
                        parser.saveExtraField(obj, fieldName, value.ToString(), false);
                    }
                    else
                    {
                        Type genericType = parser.typeResolver.GetGenericType(obj, fi);
                        // Only when the parser is exactly a JsonParser are extra values raw JSON
                        // text, parsed now by a new parser that shares the extra-field store and
                        // the resolver.
                        if (isExtra && parser.GetType() == typeof(JsonParser))
                        {
                            value = new JsonParser(new StringReader((String)value), parser.extraFields, parser.typeResolver).ParseValue(genericType);
                        }
                        fi.SetValue(obj, value);
                    }
                }
            }
        }

        internal abstract Object parseExtraFieldValue();
    }
}
