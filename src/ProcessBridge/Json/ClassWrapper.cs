using System;
using System.Collections.Generic;
using System.Reflection;

namespace sytavel.ProcessBridge.Json
{
    /// <summary>
    /// Gives the parser access to the fields and the construction of a class that a JSON object is read into.
    /// </summary>
    internal class ClassWrapper
    {
        private readonly Type type;

        private ClassWrapper(Type type)
        {
            this.type = type;
        }

        internal static ClassWrapper GetWrapper(Type type)
        {
            return new ClassWrapper(type);
        }

        /// <returns>The wrapped type, or the type that it picks for these values if it is a <see cref="JsonSubTypeResolver"/>.</returns>
        internal Type GetTypeFor(Dictionary<String, Object> fieldValues, Dictionary<String, Object> extraFieldValues)
        {
            if (typeof(JsonSubTypeResolver).IsAssignableFrom(type))
            {
                return ((JsonSubTypeResolver)Create()).getTypeFor(fieldValues, extraFieldValues);
            }
            return type;
        }

        /// <returns>A new instance, made with the constructor without parameters, also a non-public one.</returns>
        internal Object Create()
        {
            return Activator.CreateInstance(type, true);
        }

        /// <returns>The instance field of that name, or null.</returns>
        internal FieldInfo FindField(String name)
        {
            return type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
    }
}
