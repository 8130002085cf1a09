using System;
using System.IO;
using System.Text;
using sytavel.ProcessBridge;
using sytavel.Reporting;

// Makes a small report through the stand-in server in stubs/ and prints its page count and first page.
ProcessConfig.BaseDirectory = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs"));
ProcessConfig.ProcessConsole = null;

Engine engine = new Engine(Engine.EXPORT_TXT);
engine.Prompt("Title", "Orders of the week");
engine.SetData(new[] { "Order", "Customer", "Amount", "Date" }, new[]
{
    new Object[] { 1001, "Müller GmbH", 249.90m, new DateTime(2026, 12, 7) },
    new Object[] { 1002, "Smith & Sons", 1200m, new DateTime(2026, 12, 9) },
    new Object[] { 1003, "Dupont", 75.5m, new DateTime(2026, 12, 11) }
});
engine.Execute();
Console.WriteLine("Pages: " + engine.PageCount);
Console.Write(Encoding.UTF8.GetString(engine.PageData(1)));
