using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using sytavel.ProcessBridge.Handler;

namespace sytavel.Reporting
{
    /// <summary>
    /// <para>The Engine is a API that gives access access to the complete system.
    /// Same as the JavaDocs for API Users</para>
    ///
    /// </summary>
    /// <seealso href="Javadocs/com.inet.report/Engine.html">Javadoc</seealso>
    public class Engine : BridgedObject
    {
        /// <summary>
        /// Remote class whose methods are called by name. These strings must match the remote
        /// method names exactly, since a mismatch only shows at runtime.
        /// </summary>
        private const String CLASS = "com.inet.report.Engine";

        /// <summary>
        /// Remote helper class for the calls that do not go to the engine class itself. It is
        /// internal so other wrappers in this assembly can use it.
        /// </summary>
        internal const String API_HELPER = "com.inet.report.processbridge.api.ApiHelper";

        /// <summary>
        /// The export constants are the format strings passed to the constructor, and that format
        /// decides what PageData returns. HTML is "htm", not "html".
        /// </summary>
        public const String EXPORT_PDF = "pdf";

        public const String EXPORT_RTF = "rtf";

        public const String EXPORT_HTML = "htm";

        public const String EXPORT_XLS = "xls";

        public const String EXPORT_XLSX = "xlsx";

        public const String EXPORT_XML = "xml";

        public const String EXPORT_TXT = "txt";

        public const String EXPORT_CSV = "csv";

        public const String EXPORT_PS = "ps";

        public const String EXPORT_PS2 = "ps2";

        public const String EXPORT_PS3 = "ps3";

        public const String EXPORT_DATA = "data";

        public const String EXPORT_SVG = "svg";

        public const String EXPORT_PNG = "png";

        public const String EXPORT_GIF = "gif";

        public const String EXPORT_JPG = "jpg";

        public const String EXPORT_BMP = "bmp";

        /// @since 23.2
        public const String EXPORT_ODS = "ods";

        private readonly Dictionary<String, String> properties = new Dictionary<String, String>();

        /// <summary>
        /// Create a new ReportEngine.
        /// </summary>
        /// <param name="format">The export format for the report e.g. EXPORT_HTML</param>
        /// <exception cref="ProcessException">On any server error</exception>
        public Engine(String format) :
            base(API_HELPER, "createEngine", format)
        {
        }

        /// <value>Sets the file name for the background loader.</value>
        /// <seealso cref="I:com.inet.report.BackgroundLoader"></seealso>
        public string ReportFile
        {
            get
            {
                // The getter reads from the engine class, while the setter goes through the helper
                // class.
                return Handle<string>(CLASS, "getReportFile", GetReference());
            }
            set
            {
                HandleAsync<Object>(API_HELPER, "setReportFile", GetReference(), value);
            }
        }

        /// <summary>
        /// The properties of the report file.
        /// </summary>
        /// <value>The properties of the report file</value>
        /// <seealso cref="I:com.inet.report.ReportProperties"></seealso>
        /// @since 22.0.107
        public ReportProperties ReportProperties
        {
            get
            {
                // Each read makes a new remote call and wraps the result in a new ReportProperties
                // object.
                return new ReportProperties(HandleAsync<RefObject>(CLASS, "getReportProperties", GetReference()));
            }
        }

        /// <summary>
        /// <para>Set a prompt for the report. Same as ReportEngine.getSubreportEngine(name).setPrompt(prompt, value) in Java API.</para>
        /// <para>
        /// In some export formats you get a web server with the report. Prompts in the report with export format HTML, PRODIGY, EXCEL or XLSX can changed in the web user interface.
        /// </para>
        /// </summary>
        /// <param name="name">The prompt group name or prompt name</param>
        /// <param name="value">the new value </param>
        public void Prompt(String name, String value)
        {
            // The name may be a prompt group name or a single prompt name, and the value is always
            // sent as a string.
            HandleAsync<Object>(API_HELPER, "setPrompt", GetReference(), name, value);
        }

        /// <summary>
        /// Executes the report.
        /// </summary>
        /// <exception cref="ProcessException">For any error</exception>
        public void Execute()
        {
            Handle<Object>(CLASS, "execute", GetReference());
        }

        /// <value>The page count of the report.</value>
        public int PageCount
        {
            get
            {
                return Handle<int>(CLASS, "getPageCount", GetReference());
            }
        }

        /// <value>
        /// Returns the page count of the document.In the Reporting environment this is the scrollable page count.
        /// This count can be lower, if the design is optimized for paper and not for UI views.
        /// </value>
        public int DocumentPageCount
        {
            get
            {
                return Handle<int>(CLASS, "getDocumentPageCount", GetReference());
            }
        }

        /// <summary>
        /// Returns the available printers on the server system.
        /// </summary>
        /// <returns>The names of the available printers or empty list, but never null.</returns>
        /// @since 22.0.102
        public List<String> GetAvailablePrinters()
        {
            // No engine reference is passed, so this call does not depend on a loaded report.
            return Handle<List<String>>(API_HELPER, "getAvailablePrinters");
        }

        /// <summary>Prints directly to a printer. Use <code>Engine.getAvailablePrinters()</code>
        /// to get the recognized printers
        /// </summary>
        /// <param name="printer">The printer device name. Or dummy for the default printer.</param>
        /// <exception cref="ProcessException">If something went wrong</exception>
        public void Print(String printer)
        {
            Handle<Object>(API_HELPER, "printToPrinter", GetReference(), printer);
        }

        /// <summary>
        /// Returns the page data from the calculated pages.
        /// The data is in the export format type given in the Engine constructor.
        /// </summary>
        /// <param name="page">The page number. Page numbers started with 1</param>
        /// <returns>The page data</returns>
        public byte[] PageData(int page)
        {
            // The bridge returns signed bytes. The CLR lets an sbyte[] be cast to byte[] through
            // object, so the array is reinterpreted without a copy and every value keeps its bit
            // pattern.
            return (byte[])(Object)Handle<sbyte[]>(CLASS, "getPageData", GetReference(), page);
        }

        /// <summary>
        /// Set the data for a report.
        /// </summary>
        /// <param name="columns">Set the names of the columns</param>
        /// <param name="data">Set the data as Object[rows][columns]</param>
        public void SetData(String[] columns, Object[][] data)
        {
            // Every row is written as exactly columnCount cells: surplus values are dropped and
            // missing ones are padded with null markers, so the receiver can split the stream by
            // column count alone. A null columns array throws here.
            int columnCount = columns.Length;

            MemoryStream output = new MemoryStream();
            // Each cell is one type tag byte followed by its payload, in BinaryWriter's
            // little-endian layout.
            using (BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8))
            {
                foreach (Object[] row in data)
                {
                    int len = Math.Min(row.Length, columnCount);  // ensure not more columns than define
                    for (int i = 0; i < len; i++)
                    {
                        Object value = row[i];
                        if (value == null)
                        {
                            // Tag 0 is a null cell with no payload.
                            writer.Write((byte)0);
                        }
                        else if (value is sbyte)
                        {
                            sbyte v = (sbyte)value;
                            writer.Write((byte)1);
                            writer.Write(v);
                        }
                        else if (value is byte)
                        {
                            byte v = (byte)value;
                            // A byte is unsigned (0..255) and would not fit a signed byte, so it
                            // is widened and sent with the same tag as short.
                            writer.Write((byte)2);
                            writer.Write((short)v);
                        }
                        else if (value is short)
                        {
                            short v = (short)value;
                            writer.Write((byte)2);
                            writer.Write(v);
                        }
                        else if (value is int)
                        {
                            int v = (int)value;
                            writer.Write((byte)3);
                            writer.Write(v);
                        }
                        else if (value is long)
                        {
                            long v = (long)value;
                            writer.Write((byte)4);
                            writer.Write(v);
                        }
                        else if (value is float)
                        {
                            float v = (float)value;
                            writer.Write((byte)5);
                            writer.Write(v);
                        }
                        else if (value is double)
                        {
                            double v = (double)value;
                            writer.Write((byte)6);
                            writer.Write(v);
                        }
                        else if (value is bool)
                        {
                            bool v = (bool)value;
                            writer.Write((byte)7);
                            writer.Write(v);
                        }
                        else if (value is decimal)
                        {
                            decimal v = (decimal)value;
                            writer.Write((byte)8);
                            // Sent as invariant-culture text, so 1234.5m becomes "1234.5". No
                            // precision is lost and no locale decimal separator gets in.
                            writer.Write(v.ToString(CultureInfo.InvariantCulture));
                        }
                        else if (value is String)
                        {
                            String v = (String)value;
                            writer.Write((byte)9);
                            // BinaryWriter writes the string as UTF-8 bytes with a 7-bit encoded
                            // length prefix.
                            writer.Write(v);
                        }
                        else if (value is DateTime)
                        {
                            DateTime v = (DateTime)value;
                            writer.Write((byte)10);
                            // Ticks count from 0001-01-01, and 62135596800000 ms is the distance
                            // from there to 1970-01-01, so new DateTime(1970, 1, 1) is sent as 0.
                            // The Kind of the value is not looked at.
                            writer.Write(v.Ticks / TimeSpan.TicksPerMillisecond - 62135596800000L);  // milliseconds since the epoch
                        }
                        else if (value is TimeSpan)
                        {
                            TimeSpan v = (TimeSpan)value;
                            // Only whole seconds within one day are sent: 1 day 2 h gives 93600 %
                            // 86400 = 7200. Fractions of a second are dropped.
                            writer.Write((byte)11);
                            // only the time part are transfered
                            writer.Write((int)v.TotalSeconds % (24 * 60 * 60));
                        }
                        else if (value is byte[])
                        {
                            byte[] v = (byte[])value;
                            writer.Write((byte)12);
                            // A 4-byte int length comes first, then the raw bytes.
                            writer.Write(v.Length);
                            writer.Write(v);
                        }
                        else
                        {
                            // Thrown before the setData call is made, so nothing is sent for this
                            // call.
                            throw new ArgumentException("Not supportet type for SetData: " + value.GetType());
                        }
                    }

                    for (int i = len; i < columnCount; i++)
                    {
                        writer.Write((byte)0);
                    }
                }
            }

            // The remote side takes signed bytes, so values 128..255 come out negative with the
            // same bits.
            sbyte[] buffer = Array.ConvertAll(output.ToArray(), b => (sbyte)b); // is faster as default cast (Array.Copy no copy)
            // The row count travels with the column names so the receiver knows how many cells to
            // read.
            Handle<Object>(API_HELPER, "setData", GetReference(), columns, data.Length, buffer);
        }
    }
}
