using System;

namespace sytavel.ProcessBridge.Json
{
    /// <summary>
    /// A JSON text that can't be read, or can't be read into the requested type.
    /// </summary>
    public class JsonException : Exception
    {
        internal JsonException(String message) : base(message)
        {
        }
    }
}
