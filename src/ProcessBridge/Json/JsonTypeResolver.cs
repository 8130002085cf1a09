using System;
using System.Reflection;

namespace sytavel.ProcessBridge.Json
{
    /// <summary>
    /// Gives the type that the JSON value of a field is read into.
    /// </summary>
    internal class JsonTypeResolver
    {
        /// <param name="obj">The object that gets the value</param>
        /// <param name="field">The field of that object</param>
        /// <returns>The field type; for a field of a generic class this is the type argument that the class was made with.</returns>
        internal Type GetGenericType(Object obj, FieldInfo field)
        {
            return field.FieldType;
        }
    }
}
