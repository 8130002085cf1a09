using System;
using System.Collections.Generic;
using sytavel.ProcessBridge.Handler;

namespace sytavel.Config
{
    /// <summary>
    /// ConfigurationManager is the entry point for the reporting configuration
    /// </summary>
    public sealed class ConfigurationManager : BridgedObject
    {
        private const string CLASS = "com.inet.config.ConfigurationManager";

        /// <summary>
        /// Created lazily on first access to Instance, and reused after that.
        /// </summary>
        private static ConfigurationManager instance;

        /// <summary>
        /// The remote instance comes from the static getInstance call.
        /// </summary>
        private ConfigurationManager() : base(CLASS, "getInstance")
        {
        }

        /// <value>The one ConfigurationManager instance</value>
        public static ConfigurationManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new ConfigurationManager();
                return instance;
            }
        }

        /// <value>The current Configuration</value>
        public Configuration Current
        {
            get
            {
                // Each read makes a new remote call and returns a new wrapper, so two reads give
                // distinct C# objects.
                return new Configuration(HandleAsync<RefObject>(CLASS, "getCurrent", GetReference()));
            }
            set
            {
                // A null value is passed through as a null reference to setCurrent.
                RefObject conf = value == null ? null : value.GetReference();
                HandleAsync<RefObject>(CLASS, "setCurrent", GetReference(), conf);
            }
        }

        /// <summary>
        /// Set the Current Configuration to a temporary variant.
        /// </summary>
        /// <param name="props">the temporary java.util.Properties</param>
        /// <returns>A new Configuration that can be used in the try clause for the change</returns>
        public Configuration SetTemporaryProperties(IDictionary<String, String> props)
        {
            return new Configuration(HandleAsync<RefObject>(CLASS, "setTemporaryProperties", GetReference(), props));
        }

        /// <summary>
        /// Set the Current Configuration to a temporary variant.
        /// </summary>
        /// <param name="propsURL">the URL to the property file</param>
        /// <returns>A new Configuration that can be used in the try clause for the change</returns>
        public Configuration SetTemporaryPropertiesFromUri(Uri propsURL)
        {
            // This call goes to a different remote class and sends the Uri as a string. A null
            // propsURL throws here, before anything is sent.
            return new Configuration(HandleAsync<RefObject>("com.inet.processbridge.handler.BridgeCoreApi", "setTemporaryPropertiesFromURL", GetReference(), propsURL.ToString()));
        }
    }
}
