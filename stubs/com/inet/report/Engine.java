/*
 * Stand-in for the Java reporting server: a plain replacement for its report engine. It reads nothing from the
 * report file; its pages are plain UTF-8 text made from the data, whatever the format.
 */
package com.inet.report;

import java.io.File;
import java.nio.charset.StandardCharsets;
import java.time.LocalDateTime;
import java.time.LocalTime;
import java.time.format.DateTimeFormatter;
import java.util.ArrayList;
import java.util.LinkedHashMap;
import java.util.List;
import java.util.Map;
import java.util.Objects;

import com.inet.process.ConsoleProcessBridge.Failure;

public class Engine {

    private static final int ROWS_PER_PAGE = 20;

    private final String format;

    /** Set by ApiHelper. */
    public String reportFile;

    public String[] columns = new String[0];

    public List<Object[]> rows = new ArrayList<>();

    public final Map<String, String> prompts = new LinkedHashMap<>();

    private final ReportProperties properties = new ReportProperties();

    private List<String> pages;

    /** Why the last execute failed, or null. */
    private String failure;

    public Engine(String format) {
        this.format = format;
    }

    public String getReportFile() {
        return reportFile;
    }

    public ReportProperties getReportProperties() {
        return properties;
    }

    /** Makes the pages: a head with the report file, the format, the prompts and the columns, then 20 rows a page. */
    public void execute() {
        pages = null;
        failure = reportFile != null && !new File(reportFile).exists() ? "The report file " + reportFile + " doesn't exist." : null;
        if (failure != null) {
            throw new Failure(failure, 31);
        }
        StringBuilder head = new StringBuilder("Report: " + Objects.toString(reportFile, "(none)") + ", format: " + format + "\n");
        prompts.forEach((name, value) -> head.append(name).append(": ").append(value).append('\n'));
        head.append(String.join("\t", columns)).append('\n');
        pages = new ArrayList<>();
        for (int first = 0; first == 0 || first < rows.size(); first += ROWS_PER_PAGE) {
            StringBuilder page = new StringBuilder(head);
            for (Object[] row : rows.subList(first, Math.min(first + ROWS_PER_PAGE, rows.size()))) {
                for (int i = 0; i < row.length; i++) {
                    page.append(i == 0 ? "" : "\t").append(text(row[i]));
                }
                page.append('\n');
            }
            pages.add(page.toString());
        }
    }

    public int getPageCount() {
        return pages().size();
    }

    public int getDocumentPageCount() {
        return pages().size();
    }

    /** @param page counted from 1 */
    public byte[] getPageData(int page) {
        if (page < 1 || page > pages().size()) {
            throw new Failure("There is no page " + page + " of " + pages.size() + ".", 61);
        }
        return pages.get(page - 1).getBytes(StandardCharsets.UTF_8);
    }

    private List<String> pages() {
        if (pages == null) {
            throw new Failure("The report is not executed" + (failure == null ? "." : ": " + failure), 51);
        }
        return pages;
    }

    /** @return the cell as text: null empty, dates ISO-8601, bytes in hex */
    private static String text(Object cell) {
        if (cell == null) {
            return "";
        } else if (cell instanceof LocalDateTime) {
            return DateTimeFormatter.ISO_LOCAL_DATE_TIME.format((LocalDateTime)cell);
        } else if (cell instanceof LocalTime) {
            return DateTimeFormatter.ISO_LOCAL_TIME.format((LocalTime)cell);
        } else if (cell instanceof byte[]) {
            StringBuilder hex = new StringBuilder();
            for (byte b : (byte[])cell) {
                hex.append(String.format("%02x", b));
            }
            return hex.toString();
        }
        return cell.toString();
    }
}
