/*
 * Stand-in for the Java reporting server: a plain replacement for its configuration manager.
 */
package com.inet.config;

import java.util.HashMap;
import java.util.Map;

/** Holds the current configuration; at start the one named "Default", with no properties. */
public class ConfigurationManager {

    private static final ConfigurationManager INSTANCE = new ConfigurationManager();

    private final Configuration defaultConfiguration = new Configuration("Default", new HashMap<>());

    private Configuration current = defaultConfiguration;

    public static ConfigurationManager getInstance() {
        return INSTANCE;
    }

    public Configuration getCurrent() {
        return current;
    }

    /** @param configuration the new current configuration, or null for "Default" */
    public void setCurrent(Configuration configuration) {
        current = configuration == null ? defaultConfiguration : configuration;
    }

    /** Makes current, and returns, a configuration "Temporary" with the current properties overlaid by the given ones. */
    public Configuration setTemporaryProperties(Map<String, String> properties) {
        Map<String, String> all = current.getProperties();
        all.putAll(properties);
        current = new Configuration("Temporary", all);
        return current;
    }
}
