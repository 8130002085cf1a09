using System;
using System.Threading.Tasks;
using sytavel.ProcessBridge.Handler;

namespace sytavel.Reporting
{
    /// <summary>
    /// Class for all relevant report properties
    /// @since 22.0.107
    /// </summary>
    public class ReportProperties : BridgedObject
    {
        /// <summary>
        /// Remote class that every member calls by name. Each string must match a remote method
        /// exactly, because a typo only fails at runtime.
        /// </summary>
        private const String CLASS = "com.inet.report.ReportProperties";

        /// <summary>
        /// Created only by Engine.ReportProperties, which passes the pending reference from
        /// getReportProperties.
        /// </summary>
        internal ReportProperties(Task<RefObject> reference) : base(reference)
        {
        }

        /// <value>True if an empty page should be printed if no data was in the report</value>
        public bool SuppressIfNoRows
        {
            get
            {
                // Boolean getters call the remote "is" method and setters the "set" method of the
                // same name. Getters use Handle, setters use HandleAsync.
                return Handle<bool>(CLASS, "isSuppressIfNoRows", GetReference());
            }
            set
            {
                HandleAsync<Object>(CLASS, "setSuppressIfNoRows", GetReference(), value);
            }
        }

        /// <value>True if only unique rows of data should enter the report</value>
        public bool Distinct
        {
            get
            {
                return Handle<bool>(CLASS, "isDistinct", GetReference());
            }
            set
            {
                HandleAsync<Object>(CLASS, "setDistinct", GetReference(), value);
            }
        }

        /// <value>True if all null value columns should be converted to default by their java class type</value>
        public bool ConvertNullValuesToDefault
        {
            get
            {
                return Handle<bool>(CLASS, "isConvertNullValuesToDefault", GetReference());
            }
            set
            {
                HandleAsync<Object>(CLASS, "setConvertNullValuesToDefault", GetReference(), value);
            }
        }

        /// <value>True if suppressed group header's should be shown in the group tree UI element (GTP)</value>
        public bool ShowSuppressedGroupTreeNodes
        {
            get
            {
                return Handle<bool>(CLASS, "isShowSuppressedGroupTreeNodes", GetReference());
            }
            set
            {
                HandleAsync<Object>(CLASS, "setShowSuppressedGroupTreeNodes", GetReference(), value);
            }
        }

        /// <value>The buffer size in rows that the database fetches at a time</value>
        public int RowBufferSize
        {
            get
            {
                // Counted in rows, not bytes.
                return Handle<int>(CLASS, "getRowBufferSize", GetReference());
            }
            set
            {
                HandleAsync<Object>(CLASS, "setRowBufferSize", GetReference(), value);
            }
        }

        /// <summary>
        /// Only valid for a final report for the current table data settings and no other operations
        /// on the underlying data set are possible after this method was called.
        /// 
        /// Use this only for "dumbs" outputs like XML, CSV or plain text output if the generation is taking a long time
        /// and you want to save the data fetched in between and speeds up repeating.
        /// </summary>
        /// <returns>True if the check is successful, otherwise the reason is logged to InetCore.WRITER</returns>
        public bool IsValidForRowBuffer()
        {
            // Only the boolean crosses the bridge. When it is false, the reason is not available
            // here.
            return Handle<bool>(CLASS, "isValidForRowBuffer", GetReference());
        }

        /// <summary>Sets the paper orientation and size </summary>
        /// <param name="paperOrientation">One of the constants <code>PaperOrient.*</code> </param>
        /// <param name="paperSize">One of the constants <code>PaperSize.*</code> </param>
        public void SetPaperOrient(int paperOrientation, int paperSize)
        {
            // Orientation and size always travel together in one call.
            HandleAsync<Object>(CLASS, "setPaperOrient", GetReference(), paperOrientation, paperSize);
        }

        /// <returns>The current paper orientation. One of the constants <code>PaperOrient.*</code> </returns>
        public int GetPaperOrient()
        {
            return Handle<int>(CLASS, "getPaperOrient", GetReference());
        }

        /// <value> the paper height in 1/1000mm</value>
        public int PaperHeight
        {
            get
            {
                // Unit is 1/1000 mm, so a 297 mm page height is 297000.
                return Handle<int>(CLASS, "getPaperHeight", GetReference());
            }
            set
            {
                HandleAsync<Object>(CLASS, "setPaperHeight", GetReference(), value);
            }
        }

        /// <value>the paper width in 1/1000mm</value>
        public int PaperWidth
        {
            get
            {
                // Same unit: a 210 mm page width is 210000.
                return Handle<int>(CLASS, "getPaperWidth", GetReference());
            }
            set
            {
                HandleAsync<Object>(CLASS, "setPaperWidth", GetReference(), value);
            }
        }

        /// <value>the label width in 1/1000mm</value>
        public int LabelWidth
        {
            get
            {
                // Label sizes use the same unit, so a 50 mm label is 50000.
                return Handle<int>(CLASS, "getLabelWidth", GetReference());
            }
            set
            {
                HandleAsync<Object>(CLASS, "setLabelWidth", GetReference(), value);
            }
        }

        /// <value>the label height in 1/1000mm</value>
        public int LabelHeight
        {
            get
            {
                return Handle<int>(CLASS, "getLabelHeight", GetReference());
            }
            set
            {
                HandleAsync<Object>(CLASS, "setLabelHeight", GetReference(), value);
            }
        }

        /// <value>the label horizontal offset in 1/1000mm</value>
        public int Horizontal
        {
            get
            {
                // Offsets use the same unit: a 5 mm offset is 5000.
                return Handle<int>(CLASS, "getHorizontal", GetReference());
            }
            set
            {
                HandleAsync<Object>(CLASS, "setHorizontal", GetReference(), value);
            }
        }

        /// <value>ihe label vertical offset in 1/1000mm</value>
        public int Vertical
        {
            get
            {
                return Handle<int>(CLASS, "getVertical", GetReference());
            }
            set
            {
                HandleAsync<Object>(CLASS, "setVertical", GetReference(), value);
            }
        }

        /// <value>the label name e.g. UserLabels-Ticket for a special predefined paper</value>
        public string LabelName
        {
            get
            {
                return Handle<string>(CLASS, "getLabelName", GetReference());
            }
            set
            {
                HandleAsync<Object>(CLASS, "setLabelName", GetReference(), value);
            }
        }

        /// <value>The paper orientation for a label layout</value>
        public bool AcrossThenDown
        {
            get
            {
                return Handle<bool>(CLASS, "isAcrossThenDown", GetReference());
            }
            set
            {
                HandleAsync<Object>(CLASS, "setAcrossThenDown", GetReference(), value);
            }
        }

        /// <returns>True if groups should multi column formattins used</returns>
        public bool FormatGroupsWithMultipleColumn
        {
            get
            {
                return Handle<bool>(CLASS, "isFormatGroupsWithMultipleColumn", GetReference());
            }
            set
            {
                HandleAsync<Object>(CLASS, "setFormatGroupsWithMultipleColumn", GetReference(), value);
            }
        }

        /// <value>The set top margin in 1/1000mm</value>
        public int MarginTop
        {
            get
            {
                // All four margins use 1/1000 mm, so 10 mm is 10000 and one inch (25.4 mm) is
                // 25400.
                return Handle<int>(CLASS, "getMarginTop", GetReference());
            }
            set
            {
                HandleAsync<Object>(CLASS, "setMarginTop", GetReference(), value);
            }
        }

        /// <value>The set bottom margin in 1/1000mm</value>
        public int MarginBottom
        {
            get
            {
                return Handle<int>(CLASS, "getMarginBottom", GetReference());
            }
            set
            {
                HandleAsync<Object>(CLASS, "setMarginBottom", GetReference(), value);
            }
        }

        /// <value>The set left margin in 1/1000mm</value>
        public int MarginLeft
        {
            get
            {
                return Handle<int>(CLASS, "getMarginLeft", GetReference());
            }
            set
            {
                HandleAsync<Object>(CLASS, "setMarginLeft", GetReference(), value);
            }
        }

        /// <value>The set right margin in 1/1000mm</value>
        public int MarginRight
        {
            get
            {
                return Handle<int>(CLASS, "getMarginRight", GetReference());
            }
            set
            {
                HandleAsync<Object>(CLASS, "setMarginRight", GetReference(), value);
            }
        }

        /// <value>True if multi column formattins is active</value>
        public bool FormatWithMultipleColumns
        {
            get
            {
                return Handle<bool>(CLASS, "isFormatWithMultipleColumns", GetReference());
            }
            set
            {
                HandleAsync<Object>(CLASS, "setFormatWithMultipleColumns", GetReference(), value);
            }
        }

        /// <summary>Sets the paper orientation and size</summary>
        /// <param name="paperOrient"> One of the constants <code>com.inet.reportpaperOrient.*</code> </param>
        /// <param name="paperFormat"> One of the constants <code>com.inet.report.paperFormat.*</code> </param>
        public void SetPaperSize(int paperOrient, int paperFormat)
        {
            // This goes to a different remote method than SetPaperOrient. The second argument is a
            // paper format constant, not a PaperSize one.
            HandleAsync<Object>(CLASS, "setPaperSize", GetReference(), paperOrient, paperFormat);
        }

        /// <value>Gets whether the page footer should be hidden for the first page inside report header.</value>
        public bool HidePageFooterInsideReportHeader
        {
            get
            {
                return Handle<bool>(CLASS, "isHidePageFooterInsideReportHeader", GetReference());
            }
            set
            {
                HandleAsync<Object>(CLASS, "setHidePageFooterInsideReportHeader", GetReference(), value);
            }
        }

        /// <value>True if report is printable with browser print</value>
        public bool FormPrint
        {
            get
            {
                return Handle<bool>(CLASS, "isFormPrint", GetReference());
            }
            set
            {
                HandleAsync<Object>(CLASS, "setFormPrint", GetReference(), value);
            }
        }

        /// <value>True if report has an print button or printing menu entry enabled</value>
        public bool PrintingEnabled
        {
            get
            {
                return Handle<bool>(CLASS, "isPrintingEnabled", GetReference());
            }
            set
            {
                HandleAsync<Object>(CLASS, "setPrintingEnabled", GetReference(), value);
            }
        }

        /// <value>The enabled export formats. Each extension is equal with one exportformat.</value>
        public string[] EnabledFormats
        {
            get
            {
                // The whole array is read at once. To change one format, read the array, change it
                // and write it back.
                return Handle<string[]>(CLASS, "getEnabledFormats", GetReference());
            }
            set
            {
                // The given array replaces the full list of enabled formats.
                HandleAsync<Object>(CLASS, "setEnabledFormats", GetReference(), value);
            }
        }

        /// <value>True if copy and paste is enabled for the ui fields</value>
        public bool ClipboardEnabled
        {
            get
            {
                return Handle<bool>(CLASS, "isClipboardEnabled", GetReference());
            }
            set
            {
                HandleAsync<Object>(CLASS, "setClipboardEnabled", GetReference(), value);
            }
        }

        /// <value>True if the an export action is enabled</value>
        public bool ExportEnabled
        {
            get
            {
                return Handle<bool>(CLASS, "isExportEnabled", GetReference());
            }
            set
            {
                HandleAsync<Object>(CLASS, "setExportEnabled", GetReference(), value);
            }
        }

        /// <value>True if the group tower panel is on default visible</value>
        public bool GroupTreeVisible
        {
            get
            {
                return Handle<bool>(CLASS, "isGroupTreeVisible", GetReference());
            }
            set
            {
                HandleAsync<Object>(CLASS, "setGroupTreeVisible", GetReference(), value);
            }
        }

        /// <value>True if the initial data for XML or preview in the Designer should saved in the report</value>
        public bool SaveDatasource
        {
            get
            {
                return Handle<bool>(CLASS, "isSaveDatasource", GetReference());
            }
            set
            {
                HandleAsync<Object>(CLASS, "setSaveDatasource", GetReference(), value);
            }
        }
    }
}
