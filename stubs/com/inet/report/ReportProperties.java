/*
 * Stand-in for the Java reporting server: a plain replacement for the properties of a report. It keeps every value
 * that is set; the defaults are false, 0, null and an empty array.
 */
package com.inet.report;

public class ReportProperties {

    private boolean suppressIfNoRows, distinct, convertNullValuesToDefault, showSuppressedGroupTreeNodes, acrossThenDown,
        formatGroupsWithMultipleColumn, formatWithMultipleColumns, hidePageFooterInsideReportHeader, formPrint,
        printingEnabled, clipboardEnabled, exportEnabled, groupTreeVisible, saveDatasource;

    private int rowBufferSize, paperHeight, paperWidth, labelWidth, labelHeight, horizontal, vertical,
        marginTop, marginBottom, marginLeft, marginRight;

    /** The paper size of setPaperOrient and the paper format of setPaperSize. */
    private int paperOrient, paperSize, paperFormat;

    private String labelName;

    private String[] enabledFormats = new String[0];

    public boolean isSuppressIfNoRows() { return suppressIfNoRows; }
    public void setSuppressIfNoRows(boolean value) { suppressIfNoRows = value; }

    public boolean isDistinct() { return distinct; }
    public void setDistinct(boolean value) { distinct = value; }

    public boolean isConvertNullValuesToDefault() { return convertNullValuesToDefault; }
    public void setConvertNullValuesToDefault(boolean value) { convertNullValuesToDefault = value; }

    public boolean isShowSuppressedGroupTreeNodes() { return showSuppressedGroupTreeNodes; }
    public void setShowSuppressedGroupTreeNodes(boolean value) { showSuppressedGroupTreeNodes = value; }

    public boolean isAcrossThenDown() { return acrossThenDown; }
    public void setAcrossThenDown(boolean value) { acrossThenDown = value; }

    public boolean isFormatGroupsWithMultipleColumn() { return formatGroupsWithMultipleColumn; }
    public void setFormatGroupsWithMultipleColumn(boolean value) { formatGroupsWithMultipleColumn = value; }

    public boolean isFormatWithMultipleColumns() { return formatWithMultipleColumns; }
    public void setFormatWithMultipleColumns(boolean value) { formatWithMultipleColumns = value; }

    public boolean isHidePageFooterInsideReportHeader() { return hidePageFooterInsideReportHeader; }
    public void setHidePageFooterInsideReportHeader(boolean value) { hidePageFooterInsideReportHeader = value; }

    public boolean isFormPrint() { return formPrint; }
    public void setFormPrint(boolean value) { formPrint = value; }

    public boolean isPrintingEnabled() { return printingEnabled; }
    public void setPrintingEnabled(boolean value) { printingEnabled = value; }

    public boolean isClipboardEnabled() { return clipboardEnabled; }
    public void setClipboardEnabled(boolean value) { clipboardEnabled = value; }

    public boolean isExportEnabled() { return exportEnabled; }
    public void setExportEnabled(boolean value) { exportEnabled = value; }

    public boolean isGroupTreeVisible() { return groupTreeVisible; }
    public void setGroupTreeVisible(boolean value) { groupTreeVisible = value; }

    public boolean isSaveDatasource() { return saveDatasource; }
    public void setSaveDatasource(boolean value) { saveDatasource = value; }

    public int getRowBufferSize() { return rowBufferSize; }
    public void setRowBufferSize(int value) { rowBufferSize = value; }

    public int getPaperHeight() { return paperHeight; }
    public void setPaperHeight(int value) { paperHeight = value; }

    public int getPaperWidth() { return paperWidth; }
    public void setPaperWidth(int value) { paperWidth = value; }

    public int getLabelWidth() { return labelWidth; }
    public void setLabelWidth(int value) { labelWidth = value; }

    public int getLabelHeight() { return labelHeight; }
    public void setLabelHeight(int value) { labelHeight = value; }

    public int getHorizontal() { return horizontal; }
    public void setHorizontal(int value) { horizontal = value; }

    public int getVertical() { return vertical; }
    public void setVertical(int value) { vertical = value; }

    public int getMarginTop() { return marginTop; }
    public void setMarginTop(int value) { marginTop = value; }

    public int getMarginBottom() { return marginBottom; }
    public void setMarginBottom(int value) { marginBottom = value; }

    public int getMarginLeft() { return marginLeft; }
    public void setMarginLeft(int value) { marginLeft = value; }

    public int getMarginRight() { return marginRight; }
    public void setMarginRight(int value) { marginRight = value; }

    public String getLabelName() { return labelName; }
    public void setLabelName(String value) { labelName = value; }

    public String[] getEnabledFormats() { return enabledFormats; }
    public void setEnabledFormats(String[] value) { enabledFormats = value; }

    /** @return true when the row buffer size is above 0 */
    public boolean isValidForRowBuffer() {
        return rowBufferSize > 0;
    }

    public void setPaperOrient(int paperOrient, int paperSize) {
        this.paperOrient = paperOrient;
        this.paperSize = paperSize;
    }

    public void setPaperSize(int paperOrient, int paperFormat) {
        this.paperOrient = paperOrient;
        this.paperFormat = paperFormat;
    }

    public int getPaperOrient() { return paperOrient; }
}
