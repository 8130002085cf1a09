/*
 * Stand-in for the Java reporting server: a plain replacement for the core calls of its process bridge.
 */
package com.inet.processbridge.handler;

import java.io.IOException;
import java.io.InputStream;
import java.net.URL;
import java.util.HashMap;
import java.util.Map;
import java.util.Properties;

import com.inet.config.Configuration;
import com.inet.config.ConfigurationManager;

public class BridgeCoreApi {

    /** Loads a properties file from the URL and does with it what setTemporaryProperties does. */
    public static Configuration setTemporaryPropertiesFromURL(ConfigurationManager manager, String url) throws IOException {
        Properties properties = new Properties();
        try (InputStream in = new URL(url).openStream()) {
            properties.load(in);
        }
        Map<String, String> map = new HashMap<>();
        for (String key : properties.stringPropertyNames()) {
            map.put(key, properties.getProperty(key));
        }
        return manager.setTemporaryProperties(map);
    }
}
