using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Threading.Tasks;
using sytavel.ProcessBridge.Handler;



namespace sytavel.Config
{
    /// <summary>
    /// Configuration handles the server properties of the reporting plugin.
    /// </summary>
    public class Configuration : BridgedObject
    {
        private const String CLASS = "com.inet.config.Configuration";

        /// <summary>
        /// Created only inside this assembly, from references handed out by ConfigurationManager.
        /// </summary>
        internal Configuration(Task<RefObject> handle) : base(handle)
        {
        }

        /// <summary>
        /// Returned a copy in the Configuration properties. This can be changed without updating the Configuration.
        /// </summary>
        /// <returns>Returned a collection of all properties</returns>
        public Task<IDictionary<String, String>> GetProperties()
        {
            // Unlike the other members this returns the Task itself, so the caller must await it
            // to get the dictionary.
            return HandleAsync<IDictionary<String, String>>(CLASS, "getProperties", GetReference());
        }

        /// <summary>
        /// Get/set a property value from the Configuration.
        /// </summary>
        /// <param name="key">Property key</param>
        /// <returns>The property value or <code>null</code></returns>
        public String this[String key]
        {
            get
            {
                return Handle<String>(CLASS, "get", GetReference(), key);
            }
            set
            {
                // The returned value of put is not used.
                HandleAsync<string>(CLASS, "put", GetReference(), key, value);
            }
        }

        /// <returns>The full name of the Configuration</returns>
        public String FullName()
        {
            // The full name is whatever the remote object's toString returns.
            return Handle<string>(CLASS, "toString", GetReference());
        }

        /// <returns>the FullName()</returns>
        public override String ToString()
        {
            return FullName();
        }
    }
}
