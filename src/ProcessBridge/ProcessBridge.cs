using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;

namespace sytavel.ProcessBridge
{
    /// <summary>
    /// ProcessConfig is the configuration class for the java process management. It will automatically find the base folder
    /// if the called executable is inside of <code>bin/your_customer_type/</code> in the Reporting directory.
    /// </summary>
    public static class ProcessConfig
    {
        /// <summary>
        /// Null until the first read, then cached.
        /// </summary>
        private static string baseDirectory;

        /// <summary>
        /// The base directory contains the subdirs <code>plugins</code> and <code>core</code>. Only in that folder we can find the
        /// right files for the java process backend. Normal there is no reason to set this value. Use only if you need this ;)
        /// </summary>
        public static string BaseDirectory
        {
            get
            {
                // The search runs lazily. Assigning null makes the next read search again.
                if (baseDirectory == null)
                    baseDirectory = FindBaseDir();
                return baseDirectory;
            }

            set
            {
                baseDirectory = value;
            }
        }

        private static string FindBaseDir()
        {
            string dir = Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName;
            string res = FindBaseDir(dir);
            if (res == null)
            {
                // Trailing separators are removed because Directory.GetParent on "x\y\" returns
                // "x\y" itself, which would waste one of the four search steps.
                res = FindBaseDir(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
            }
            // If neither start folder leads to the marker file, the assembly folder is used
            // anyway.
            return res ?? dir;
        }

        private static string FindBaseDir(string possibleDir)
        {
            // Checks the start folder and up to three parents, e.g. bin/type, then bin, then the
            // install folder, then its parent.
            for (int i = 0; i < 4; i++)
            {
                if (CheckDirectory(possibleDir))
                {
                    return possibleDir;
                }
                try
                {
                    possibleDir = Directory.GetParent(possibleDir).FullName;
                }
                catch
                {
                    // GetParent returns null at a root, so .FullName throws and the search stops
                    // there.
                    break;
                }
            }
            return null;
        }

        private static bool CheckDirectory(string dir)
        {
            ProcessConsole?.WriteLine("Check Directory: " + dir);

            // The only marker is plugins/processbridge.zip. The core jar and the other required
            // files are not checked.
            if (!File.Exists(Path.Combine(dir, "plugins" + Path.DirectorySeparatorChar + "processbridge.zip")))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The path to the java process start archive
        /// </summary>
        public static string JarFile { get; set; }

        /// <summary>
        /// the main class name of the java process
        /// </summary>
        public static string CorePlugin { get; set; }

        /// <summary>
        /// the needed plugins by the C# module
        /// </summary>
        public static string NeededPlugins { get; set; }

        /// <summary>
        /// the command line switches for the java process
        /// </summary>
        public static string JavaCommandLineSwitches { get; set; }

        /// <summary>
        /// list of all files needed for this module
        /// </summary>
        public static string[] RequiredFiles { get; set; }

        private static String processArguments;

        /// <summary>
        /// The full list of arguments for start the java process
        /// </summary>
        public static string ProcessArguments
        {
            get
            {
                // An explicit value replaces the whole built command line, so later changes to
                // JarFile, CorePlugin, NeededPlugins or the switches then have no effect.
                if (processArguments != null)
                    return processArguments;

                // On Windows this gives "<switches> -Dfile.encoding=UTF-8 -cp .;core/inetcore.jar
                // com.inet.process.ConsoleProcessBridge
                // com.inet.report.plugins.ReportingServerPlugin
                // reporting,processbridge,processbridge.reporting". The classpath entries are
                // relative paths.
                return JavaCommandLineSwitches + " -Dfile.encoding=UTF-8 -cp ." + Path.PathSeparator + JarFile + " com.inet.process.ConsoleProcessBridge " + CorePlugin + " " + NeededPlugins;
            }

            set
            {
                processArguments = value;
            }
        }

        /// <summary>
        /// The output <see cref="System.IO.TextWriter"/> of the started process. If <code>null</code> so it will be suppress.
        /// NOTE: Do not close the textwriter because it will stay open until the java lost connection.
        /// It will only closed if the java will closed.
        /// </summary>
        public static TextWriter ProcessConsole { get; set; } = Console.Out;

        /// <summary>
        /// The default file entries are all relative paths.
        /// </summary>
        static ProcessConfig()
        {
            JarFile = "core/inetcore.jar";
            CorePlugin = "com.inet.report.plugins.ReportingServerPlugin";
            NeededPlugins = "reporting,processbridge,processbridge.reporting";
            RequiredFiles = new string[] { "core\\inetcore.jar", "plugins\\reporting.zip", "plugins\\processbridge.zip", "plugins\\processbridge.reporting.zip" };
        }
    }

    /// <summary>
    ///  An ProcessException is an error that could occur in the java process.
    /// </summary>
    [Serializable]
    public class ProcessException : Exception
    {
        private int errorCode = 0;

        internal ProcessException(String message, int errorCode) : base(message)
        {
            this.errorCode = errorCode;
        }

        /// <summary>
        /// Must read the same "ErrorCode" key that GetObjectData writes, or deserialization fails.
        /// </summary>
        internal ProcessException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            errorCode = info.GetInt32("ErrorCode");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ErrorCode", ErrorCode);
        }

        /// <value>
        /// The ErrorCode is two digit and give more Details about the problem. The first digit give you the category and the second is the error number in this category.
        /// Exist less categories .e.g security. Error by design and so on. So we start with one. The categories are :
        /// <list type="number">
        /// <listheader><c>Create Engine with format specials</c></listheader>
        /// <item>Internal Errors of Code design</item>
        /// <item>Internal Errors of Data design</item>
        /// <item>Open errors by loading the report file</item>
        /// <item>Error by preparing the report</item>
        /// <item>Error by running the Report</item>
        /// <item>Error by export the report</item>
        /// <item>Error by print the report</item>
        /// </list>
        /// </value>
        public virtual int ErrorCode
        {
            get
            {
                return errorCode;
            }
        }
    }
}
