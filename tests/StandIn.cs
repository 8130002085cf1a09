using System;
using System.IO;
using System.Runtime.CompilerServices;
using sytavel.ProcessBridge;

namespace sytavel.Tests
{
    /// <summary>
    /// Points ProcessConfig at the stand-in server in stubs/ before any test makes the first call.
    /// </summary>
    internal static class StandIn
    {
        [ModuleInitializer]
        internal static void Use()
        {
            ProcessConfig.BaseDirectory = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs"));
            ProcessConfig.JavaCommandLineSwitches = "-Dprinters=Office,Labels";
        }
    }
}
