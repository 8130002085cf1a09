/*
 * Runs the reporting Engine end to end: paging of data rows, the report file, prompts, report
 * properties, printers and printing, and a rejected data type. Page decodes a page as UTF-8 and
 * splits it into lines. The expected layout is a first line naming the format or the file, a
 * header line of tab-joined column names, then one line per row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using sytavel.ProcessBridge;
using sytavel.Reporting;
using Xunit;

namespace sytavel.Tests
{
    public class ReportTests
    {
        private static String[] Page(Engine engine, int page)
        {
            return Encoding.UTF8.GetString(engine.PageData(page)).Split('\n');
        }

        [Fact]
        public void ExecuteMakesThePagesFromTheData()
        {
            Engine engine = new Engine(Engine.EXPORT_PDF);
            // The first row carries one value of each listed type, one per column, to check how
            // each type is rendered.
            String[] columns = { "null", "sbyte", "byte", "short", "int", "long", "float", "double", "bool", "decimal", "string", "date", "time", "bytes" };
            List<Object[]> rows = new List<Object[]>
            {
                new Object[] { null, (sbyte)-5, (byte)200, (short)-300, 70000, 1234567890123L, 1.5f, 2.25, true, 1234.5m, "grüße €", new DateTime(2024, 5, 6, 7, 8, 9), new TimeSpan(1, 2, 3, 4), new byte[] { 0, 255, 16 } }
            };
            // Twenty rows with only the first column follow, for 21 data rows in all.
            for (int i = 1; i <= 20; i++)
            {
                rows.Add(new Object[] { "row " + i });
            }
            engine.SetData(columns, rows.ToArray());
            engine.Execute();

            Assert.Equal(2, engine.PageCount);
            Assert.Equal(2, engine.DocumentPageCount);
            String[] first = Page(engine, 1);
            Assert.Contains("pdf", first[0]);
            Assert.Equal(String.Join("\t", columns), first[1]);
            // A null renders as an empty cell and the byte array as lowercase hex. The TimeSpan of
            // 1 day 2:03:04 is expected as 02:03:04.
            Assert.Equal("\t-5\t200\t-300\t70000\t1234567890123\t1.5\t2.25\ttrue\t1234.5\tgrüße €\t2024-05-06T07:08:09\t02:03:04\t00ff10", first[2]);
            // A row with one value is padded to 14 columns, hence 13 tabs.
            Assert.Equal("row 19" + new String('\t', 13), first[21]);
            String[] second = Page(engine, 2);
            Assert.Equal(first[1], second[1]);
            Assert.Equal("row 20" + new String('\t', 13), second[2]);
            // Asking for a page past the last one is expected to fail with error code 61.
            Assert.Equal(61, Assert.Throws<ProcessException>(() => engine.PageData(3)).ErrorCode);
        }

        [Fact]
        public void ReportFileIsKeptAndAMissingOneFailsExecute()
        {
            // GetTempFileName creates an empty file, so the report file exists for the first
            // Execute.
            String file = Path.GetTempFileName();
            Engine engine = new Engine(Engine.EXPORT_HTML);
            engine.ReportFile = file;
            Assert.Equal(file, engine.ReportFile);
            engine.Execute();
            Assert.Contains(file, Page(engine, 1)[0]);

            File.Delete(file);
            // Once the file is gone, Execute is expected to fail with a code in the thirties.
            // PageCount is expected to fail with one in the fifties and a message that names the
            // file.
            ProcessException error = Assert.Throws<ProcessException>(() => engine.Execute());
            Assert.Equal(3, error.ErrorCode / 10);
            error = Assert.Throws<ProcessException>(() => engine.PageCount);
            Assert.Equal(5, error.ErrorCode / 10);
            Assert.Contains(file, error.Message);
            // An engine with the format "doc" that was never executed is expected to throw on
            // PageCount.
            Assert.Throws<ProcessException>(() => new Engine("doc").PageCount);
        }

        [Fact]
        public void APromptShowsOnThePage()
        {
            Engine engine = new Engine(Engine.EXPORT_TXT);
            engine.Prompt("Region", "Nord");
            engine.SetData(new[] { "a" }, new Object[0][]);
            // With no rows, the report is still expected to have one page.
            engine.Execute();
            Assert.Equal(1, engine.PageCount);
            Assert.Equal(new[] { "Region: Nord", "a", "" }, Page(engine, 1)[1..]);
        }

        [Fact]
        public void ReportPropertiesKeepWhatIsSet()
        {
            Engine engine = new Engine(Engine.EXPORT_PDF);
            ReportProperties properties = engine.ReportProperties;
            // IsValidForRowBuffer is expected to be false at first and true once the values below
            // are set.
            Assert.False(properties.IsValidForRowBuffer());
            properties.SuppressIfNoRows = properties.Distinct = properties.ConvertNullValuesToDefault = properties.ShowSuppressedGroupTreeNodes = true;
            properties.AcrossThenDown = properties.FormatGroupsWithMultipleColumn = properties.FormatWithMultipleColumns = true;
            properties.HidePageFooterInsideReportHeader = properties.FormPrint = properties.PrintingEnabled = properties.ClipboardEnabled = true;
            properties.ExportEnabled = properties.GroupTreeVisible = properties.SaveDatasource = true;
            properties.RowBufferSize = 1;
            properties.PaperHeight = 2;
            properties.PaperWidth = 3;
            properties.LabelWidth = 4;
            properties.LabelHeight = 5;
            properties.Horizontal = 6;
            properties.Vertical = 7;
            properties.MarginTop = 8;
            properties.MarginBottom = 9;
            properties.MarginLeft = 10;
            properties.MarginRight = 11;
            properties.LabelName = "UserLabels-Ticket";
            properties.EnabledFormats = new[] { "pdf", "htm" };

            // A fresh read of ReportProperties is expected to return what the setters on the
            // earlier object stored.
            ReportProperties read = engine.ReportProperties;
            Assert.All(new[] { read.SuppressIfNoRows, read.Distinct, read.ConvertNullValuesToDefault, read.ShowSuppressedGroupTreeNodes,
                read.AcrossThenDown, read.FormatGroupsWithMultipleColumn, read.FormatWithMultipleColumns, read.HidePageFooterInsideReportHeader,
                read.FormPrint, read.PrintingEnabled, read.ClipboardEnabled, read.ExportEnabled, read.GroupTreeVisible, read.SaveDatasource }, Assert.True);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 }, new[] { read.RowBufferSize, read.PaperHeight, read.PaperWidth, read.LabelWidth,
                read.LabelHeight, read.Horizontal, read.Vertical, read.MarginTop, read.MarginBottom, read.MarginLeft, read.MarginRight });
            Assert.Equal("UserLabels-Ticket", read.LabelName);
            Assert.Equal(new[] { "pdf", "htm" }, read.EnabledFormats);
            Assert.True(read.IsValidForRowBuffer());
            read.SetPaperOrient(2, 9);
            Assert.Equal(2, read.GetPaperOrient());
            // SetPaperSize is expected to change what GetPaperOrient returns, to its first
            // argument.
            read.SetPaperSize(1, 5);
            Assert.Equal(1, read.GetPaperOrient());
        }

        [Fact]
        public void PrintersComeFromTheSwitchesAndPrintWritesThePages()
        {
            Engine engine = new Engine(Engine.EXPORT_PDF);
            Assert.Equal(new List<String> { "Office", "Labels" }, engine.GetAvailablePrinters());
            engine.SetData(new[] { "name" }, new[] { new Object[] { "printed line" } });
            engine.Execute();
            StringWriter console = new StringWriter();
            TextWriter before = ProcessConfig.ProcessConsole;
            // Process error output reaches ProcessConsole from an event on another thread. That is
            // why the writer is synchronized and the test polls for up to ten seconds.
            ProcessConfig.ProcessConsole = TextWriter.Synchronized(console);
            try
            {
                engine.Print("dummy");
                Assert.True(SpinWait.SpinUntil(() => console.ToString().Contains("printed line"), 10000));
                Assert.Contains("Printer Office, page 1:", console.ToString());
            }
            finally
            {
                // ProcessConsole is static, so it is put back for the other tests.
                ProcessConfig.ProcessConsole = before;
            }
            // An unknown printer is expected to fail with a code in the seventies.
            Assert.Equal(7, Assert.Throws<ProcessException>(() => engine.Print("Nowhere")).ErrorCode / 10);
        }

        [Fact]
        public void SetDataRefusesATypeThatItDoesNotTake()
        {
            Engine engine = new Engine(Engine.EXPORT_PDF);
            // A Guid is not a type that SetData takes, and the failure is expected as an
            // ArgumentException rather than a ProcessException.
            Assert.Throws<ArgumentException>(() => engine.SetData(new[] { "id" }, new[] { new Object[] { Guid.NewGuid() } }));
        }
    }
}
