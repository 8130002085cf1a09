/*
 * Stand-in for the Java reporting server: a plain replacement for one of its configurations.
 */
package com.inet.config;

import java.util.HashMap;
import java.util.Map;

/** A named set of properties. */
public class Configuration {

    private final String name;

    private final Map<String, String> properties;

    Configuration(String name, Map<String, String> properties) {
        this.name = name;
        this.properties = properties;
    }

    /** @return the value, or null when the key is absent */
    public String get(String key) {
        return properties.get(key);
    }

    /** @return the old value, or null */
    public String put(String key, String value) {
        return properties.put(key, value);
    }

    /** @return a copy of the properties */
    public Map<String, String> getProperties() {
        return new HashMap<>(properties);
    }

    @Override
    public String toString() {
        return name;
    }
}
