/*
 * Stand-in for the Java reporting server: a plain replacement for the report calls of its process bridge.
 */
package com.inet.report.processbridge.api;

import java.math.BigDecimal;
import java.nio.ByteBuffer;
import java.nio.ByteOrder;
import java.nio.charset.StandardCharsets;
import java.time.Instant;
import java.time.LocalDateTime;
import java.time.LocalTime;
import java.time.ZoneOffset;
import java.util.ArrayList;
import java.util.Arrays;
import java.util.List;

import com.inet.process.ConsoleProcessBridge.Failure;
import com.inet.report.Engine;

public class ApiHelper {

    private static final List<String> FORMATS = Arrays.asList("pdf", "rtf", "htm", "xls", "xlsx", "xml", "txt", "csv", "ps", "ps2", "ps3", "data", "svg", "png", "gif", "jpg", "bmp", "ods");

    public static Engine createEngine(String format) {
        if (!FORMATS.contains(format)) {
            throw new Failure("Unknown export format: " + format, 13);
        }
        return new Engine(format);
    }

    public static void setReportFile(Engine engine, String file) {
        engine.reportFile = file;
    }

    public static void setPrompt(Engine engine, String name, String value) {
        engine.prompts.put(name, value);
    }

    /** Reads rowCount rows of one cell a column from the cell stream that the C# Engine.SetData writes. */
    public static void setData(Engine engine, String[] columns, int rowCount, byte[] data) {
        ByteBuffer in = ByteBuffer.wrap(data).order(ByteOrder.LITTLE_ENDIAN);
        List<Object[]> rows = new ArrayList<>();
        for (int r = 0; r < rowCount; r++) {
            Object[] row = new Object[columns.length];
            for (int i = 0; i < row.length; i++) {
                row[i] = readCell(in);
            }
            rows.add(row);
        }
        engine.columns = columns;
        engine.rows = rows;
    }

    private static Object readCell(ByteBuffer in) {
        byte tag = in.get();
        switch (tag) {
            case 0: return null;
            case 1: return in.get();
            case 2: return in.getShort();
            case 3: return in.getInt();
            case 4: return in.getLong();
            case 5: return in.getFloat();
            case 6: return in.getDouble();
            case 7: return in.get() != 0;
            case 8: return new BigDecimal(readString(in));
            case 9: return readString(in);
            case 10: return LocalDateTime.ofInstant(Instant.ofEpochMilli(in.getLong()), ZoneOffset.UTC);
            case 11: return LocalTime.ofSecondOfDay(in.getInt());
            case 12:
                byte[] bytes = new byte[in.getInt()];
                in.get(bytes);
                return bytes;
            default:
                throw new Failure("Unknown cell type " + tag, 21);
        }
    }

    /** A UTF-8 string after its length in 7-bit groups, low group first. */
    private static String readString(ByteBuffer in) {
        int length = 0;
        for (int shift = 0, b = 0x80; (b & 0x80) != 0; shift += 7) {
            b = in.get();
            length |= (b & 0x7F) << shift;
        }
        byte[] bytes = new byte[length];
        in.get(bytes);
        return new String(bytes, StandardCharsets.UTF_8);
    }

    /** @return the names in the system property "printers", comma-separated */
    public static List<String> getAvailablePrinters() {
        String printers = System.getProperty("printers");
        return printers == null ? new ArrayList<>() : Arrays.asList(printers.split(","));
    }

    /** Prints each page of the engine to stderr under a line that names the printer and the page. "dummy" is the first printer. */
    public static void printToPrinter(Engine engine, String printer) {
        List<String> printers = getAvailablePrinters();
        if ("dummy".equals(printer) && !printers.isEmpty()) {
            printer = printers.get(0);
        }
        if (!printers.contains(printer)) {
            throw new Failure("Unknown printer: " + printer, 71);
        }
        for (int page = 1; page <= engine.getPageCount(); page++) {
            System.err.println("Printer " + printer + ", page " + page + ":");
            System.err.println(new String(engine.getPageData(page), StandardCharsets.UTF_8));
        }
    }
}
