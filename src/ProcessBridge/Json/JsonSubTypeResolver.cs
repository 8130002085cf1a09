using System;
using System.Collections.Generic;

namespace sytavel.ProcessBridge.Json
{
    /// <summary>
    /// Interface that resolves the requested runtime representation object type for an parsed JSON subobject.
    /// </summary>
    /// <since>18.1.1063</since>
    public interface JsonSubTypeResolver
    {
        /// <summary>
        /// Reolve the object type of the parsed json object.
        /// </summary>
        /// <param name="fieldValues">The identifying json fields with there values.</param>
        /// <param name="extraFieldValues">The extra json fiels with there values.</param>
        /// <since>18.1.1063</since>
        Type getTypeFor(IDictionary<string, object> fieldValues, Dictionary<string, object> extraFieldValues);
    }
}
