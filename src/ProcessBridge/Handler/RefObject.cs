namespace sytavel.ProcessBridge.Handler
{
    /// <summary>
    /// The id of an object in the Java process. It crosses the wire as the JSON object <code>{"id":N}</code>.
    /// </summary>
    internal class RefObject
    {
#pragma warning disable 0169 // set by the JSON parser
        private int id;
#pragma warning restore 0169
    }
}
