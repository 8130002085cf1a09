/*
 * Stand-in for the Java reporting server: a plain replacement for its process bridge, so that the C# library runs.
 */
package com.inet.process;

import java.io.BufferedReader;
import java.io.FileDescriptor;
import java.io.FileOutputStream;
import java.io.IOException;
import java.io.InputStreamReader;
import java.io.PrintStream;
import java.lang.reflect.InvocationTargetException;
import java.lang.reflect.Method;
import java.lang.reflect.Modifier;
import java.nio.charset.StandardCharsets;
import java.util.ArrayList;
import java.util.Arrays;
import java.util.Collection;
import java.util.IdentityHashMap;
import java.util.LinkedHashMap;
import java.util.List;
import java.util.Map;
import java.util.StringJoiner;

/**
 * Reads one JSON request a line from stdin until it closes, calls the named Java method by reflection and writes
 * one JSON answer a line to stdout. Each object that it hands out is kept in a table under one id.
 */
public class ConsoleProcessBridge {

    /** An error with the two-digit code of the C# ProcessException. */
    public static class Failure extends RuntimeException {
        private final int code;

        public Failure(String message, int code) {
            super(message);
            this.code = code;
        }
    }

    private final List<Object> objects = new ArrayList<>();

    private final Map<Object, Integer> ids = new IdentityHashMap<>();

    public static void main(String[] args) throws IOException {
        PrintStream out = new PrintStream(new FileOutputStream(FileDescriptor.out), true, StandardCharsets.UTF_8);
        System.setErr(new PrintStream(new FileOutputStream(FileDescriptor.err), true, StandardCharsets.UTF_8));
        System.setOut(System.err); // stdout carries the answers only
        System.err.println("Stand-in reporting server started: " + String.join(" ", args));
        BufferedReader in = new BufferedReader(new InputStreamReader(System.in, StandardCharsets.UTF_8));
        ConsoleProcessBridge bridge = new ConsoleProcessBridge();
        for (String line; (line = in.readLine()) != null;) {
            out.println(bridge.answer(line));
        }
    }

    private String answer(String line) {
        Object id = null;
        try {
            Map<?, ?> request = (Map<?, ?>)new Json(line).value();
            id = request.get("id");
            Object result = call((String)request.get("class"), (String)request.get("method"), (List<?>)request.get("args"));
            return "{\"id\":" + id + ",\"result\":" + write(result) + "}";
        } catch (RuntimeException e) {
            Failure failure = e instanceof Failure ? (Failure)e : new Failure(e.toString(), 10);
            return "{\"id\":" + id + ",\"error\":" + write(failure.getMessage()) + ",\"code\":" + failure.code + "}";
        }
    }

    /** A static method gets all args, an instance method is called on args[0] with the rest. */
    private Object call(String className, String name, List<?> args) {
        Class<?> type;
        try {
            type = Class.forName(className);
        } catch (ClassNotFoundException e) {
            throw new Failure("No class " + className, 11);
        }
        for (Method method : type.getMethods()) {
            int first = Modifier.isStatic(method.getModifiers()) ? 0 : 1;
            if (!method.getName().equals(name) || method.getParameterCount() != args.size() - first) {
                continue;
            }
            Object[] values = new Object[method.getParameterCount()];
            Object target;
            try {
                target = first == 0 ? null : convert(args.get(0), type);
                for (int i = 0; i < values.length; i++) {
                    values[i] = convert(args.get(i + first), method.getParameterTypes()[i]);
                }
            } catch (RuntimeException e) {
                continue; // the args don't fit this method
            }
            try {
                return method.invoke(target, values);
            } catch (InvocationTargetException e) {
                Throwable cause = e.getCause();
                throw cause instanceof Failure ? (Failure)cause : new Failure(cause.toString(), 20);
            } catch (IllegalAccessException e) {
                throw new Failure(e.toString(), 12);
            }
        }
        throw new Failure("No method " + name + " for " + args.size() + " args in " + className, 12);
    }

    /** Converts a JSON value to the type that the Java method expects. */
    private Object convert(Object value, Class<?> type) {
        if (value == null) {
            return null;
        } else if (type == int.class) {
            return ((Number)value).intValue();
        } else if (type == boolean.class) {
            return (Boolean)value;
        } else if (type == String[].class) {
            return ((List<?>)value).toArray(new String[0]);
        } else if (type == byte[].class) {
            List<?> list = (List<?>)value;
            byte[] bytes = new byte[list.size()];
            for (int i = 0; i < bytes.length; i++) {
                bytes[i] = ((Number)list.get(i)).byteValue();
            }
            return bytes;
        } else if (type.isInstance(value)) {
            return value;
        }
        Object object = objects.get(((Number)((Map<?, ?>)value).get("id")).intValue());
        return type.cast(object);
    }

    /** Writes a value as JSON; an object that is no JSON value is written as its reference. */
    private String write(Object value) {
        if (value == null || value instanceof Boolean || value instanceof Number) {
            return String.valueOf(value);
        } else if (value instanceof String) {
            StringBuilder json = new StringBuilder("\"");
            for (char c : ((String)value).toCharArray()) {
                json.append(c == '"' || c == '\\' ? "\\" + c : c < ' ' ? String.format("\\u%04x", (int)c) : String.valueOf(c));
            }
            return json.append('"').toString();
        } else if (value instanceof byte[]) {
            StringJoiner json = new StringJoiner(",", "[", "]");
            for (byte b : (byte[])value) {
                json.add(String.valueOf(b));
            }
            return json.toString();
        } else if (value instanceof Object[]) {
            return write(Arrays.asList((Object[])value));
        } else if (value instanceof Collection) {
            StringJoiner json = new StringJoiner(",", "[", "]");
            for (Object item : (Collection<?>)value) {
                json.add(write(item));
            }
            return json.toString();
        } else if (value instanceof Map) {
            StringJoiner json = new StringJoiner(",", "{", "}");
            for (Map.Entry<?, ?> entry : ((Map<?, ?>)value).entrySet()) {
                json.add(write(String.valueOf(entry.getKey())) + ":" + write(entry.getValue()));
            }
            return json.toString();
        }
        Integer id = ids.get(value);
        if (id == null) {
            id = objects.size();
            objects.add(value);
            ids.put(value, id);
        }
        return "{\"id\":" + id + "}";
    }

    /** Reads one JSON value: maps, lists, Long, Double, String, Boolean and null. */
    private static class Json {
        private final String text;

        private int pos;

        private Json(String text) {
            this.text = text;
        }

        private Object value() {
            char c = next();
            if (c == '{') {
                Map<String, Object> map = new LinkedHashMap<>();
                pos++;
                if (next() == '}') {
                    pos++;
                } else {
                    do {
                        String key = (String)value();
                        expect(':');
                        map.put(key, value());
                    } while (more('}'));
                }
                return map;
            } else if (c == '[') {
                List<Object> list = new ArrayList<>();
                pos++;
                if (next() == ']') {
                    pos++;
                } else {
                    do {
                        list.add(value());
                    } while (more(']'));
                }
                return list;
            } else if (c == '"') {
                StringBuilder string = new StringBuilder();
                for (pos++; (c = text.charAt(pos++)) != '"'; string.append(c)) {
                    if (c == '\\') {
                        c = text.charAt(pos++);
                        switch (c) {
                            case 'b': c = '\b'; break;
                            case 'f': c = '\f'; break;
                            case 'n': c = '\n'; break;
                            case 'r': c = '\r'; break;
                            case 't': c = '\t'; break;
                            case 'u': c = (char)Integer.parseInt(text.substring(pos, pos += 4), 16); break;
                            default:
                        }
                    }
                }
                return string.toString();
            }
            for (String word : new String[] { "true", "false", "null" }) {
                if (text.startsWith(word, pos)) {
                    pos += word.length();
                    return word.equals("null") ? null : Boolean.valueOf(word);
                }
            }
            int start = pos;
            while (pos < text.length() && "+-0123456789.eE".indexOf(text.charAt(pos)) >= 0) {
                pos++;
            }
            String number = text.substring(start, pos);
            return number.matches("[^.eE]+") ? (Object)Long.valueOf(number) : Double.valueOf(number);
        }

        /** @return true after a comma, false after the given end character */
        private boolean more(char end) {
            if (next() == ',') {
                pos++;
                return true;
            }
            expect(end);
            return false;
        }

        private void expect(char c) {
            if (next() != c) {
                throw new IllegalArgumentException("Expected '" + c + "' at " + pos + " in " + text);
            }
            pos++;
        }

        private char next() {
            while (Character.isWhitespace(text.charAt(pos))) {
                pos++;
            }
            return text.charAt(pos);
        }
    }
}
