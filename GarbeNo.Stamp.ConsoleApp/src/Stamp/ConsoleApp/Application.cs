/*
 * Console entry point that stamps documents. Run parses arguments, opens the optional log, loads
 * the license and prints a header, then loads the stamp, sets evaluation mode and the output
 * folder, attaches event handlers and calls ApplyStamp. Static fields arguments and logFile are
 * shared with the output helpers, so Run sets them before any logging. Messages go through
 * WriteLog, which filters by verbose level, then WriteOutput, which writes to the console and log.
 */
using System;
using GarbeNo.Common.Licensing;
using System.IO;
using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.ConsoleApp
{
    public class Application
    {
        // Program Output
        private const string PROGRAM_OUTPUT_HEADER = "VisualStamp console application, {1} (version {0})";
        private const string LICENSED_MODE = "licensed on {0}";
        private const string EVALUATION_MODE = "evaluating on {0}";

        private static Arguments arguments;
        /// <summary>
        /// Stays null unless /LOG gave a file name; WriteOutput and Main test for that.
        /// </summary>
        private static StreamWriter logFile;

        [STAThread]
        static int Main(string[] args)
        {
            // Exit code 0 means the stamp was applied; -1 means a bad command line or a stamp that
            // would not load. The log is closed on every way out of Run.
            try
            {
                return Run(args);
            }
            finally
            {
                if (logFile != null)
                {
                    logFile.Close();
                }
            }
        }

        private static int Run(string[] args)
        {
            arguments = new Arguments(args);
            if (arguments.Log)
            {
                // false truncates an existing file; AutoFlush writes each line at once, so the
                // file is current if the program stops early.
                logFile = new System.IO.StreamWriter(arguments.LogFile, false);
                logFile.AutoFlush = true;
            }

            // The license and header come before the command-line check, so they appear even after
            // usage text that the Arguments constructor already printed.
            License license = License.LoadLicense();
            ShowApplicationInfo(license);

            if (arguments.InvalidCommandLine)
            {
                return -1;
            }

            StampDefinition stamp;
            OutputSettings outputSettings = new OutputSettings();
            try
            {
                // Any load failure becomes a console message and exit code -1; it bypasses
                // WriteLog, so it ignores /QUIET and is not logged.
                stamp = StampDefinition.Load(arguments.StampPath);
            }
            catch(Exception ex)
            {
                Console.WriteLine("Stamp '{0}' could not be loaded, because '{1}'",
                    arguments.StampPath, ex.Message);
                return -1;
            }
            // Evaluation follows the Trial flag, while the header's mode text follows
            // LicenseState, so the two are set independently.
            stamp.SetEvaluation(license.Trial);

            if(arguments.Dir != null)
            {
                // With /DIR, outputs are copied to that folder, and the folder is
                // created first.
                outputSettings.RenamePolicy = FileRenamePolicy.CopyToFolder;
                outputSettings.DestinationFolder = arguments.Dir;
                System.IO.Directory.CreateDirectory(arguments.Dir);
            }
            
            stamp.StampStartDocument += 
                new StampStartDocumentDelegate(stamp_StampStartDocument);
            stamp.StampLog += 
                new StampLogDelegate(stamp_StampLog);
            stamp.StampFinishedDocument +=
                new StampFinishedDocumentDelegate(stamp_StampFinishedDocument);
            // Exceptions from ApplyStamp are not caught here; they leave through Main, whose
            // finally still closes the log.
            stamp.ApplyStamp(arguments.Documents, outputSettings);
            return 0;
        }

        private static void ShowApplicationInfo(License license)
        {
            System.Reflection.AssemblyName assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName();
            
            // Logged at Info level, so the header shows only with verbose level 3 or more, for
            // example "Info VisualStamp console application, licensed on BUILD01 (version …)".
            string licenseMode = (license.LicenseState == 
                LicenseState.Licensed) ? LICENSED_MODE : 
                EVALUATION_MODE;
            licenseMode = string.Format(licenseMode,
                license.LicenseAttributes.RuntimeAttributes.Key());
            WriteLog(LogLevel.Info, string.Format(PROGRAM_OUTPUT_HEADER,
                assemblyName.Version.ToString(), licenseMode));
        }

        private static void WriteOutput()
        {
            WriteOutput("");
        }

        private static void WriteOutput(string line)
        {
            // /QUIET silences only the console; the log file still gets each line.
            if(!arguments.Quiet)
            {
                System.Console.WriteLine(line);
            }
            if(logFile != null)
            {
                logFile.WriteLine(line);
            }
        }

        private static void stamp_StampLog(object sender, LogLevel level, string message)
        {
            WriteLog(level, message);
        }

        private static void WriteLog(LogLevel level, string message)
        {
            // A message passes when the verbose level reaches its threshold (Error 1, Warning 2,
            // Info 3), so level 2 drops Info; any other LogLevel value is never filtered, even at
            // level 0.
            switch (level)
            {
                case LogLevel.Info:
                    if (arguments.VerboseLevel < 3) { return; }
                    break;
                case LogLevel.Warning:
                    if (arguments.VerboseLevel < 2) { return; }
                    break;
                case LogLevel.Error:
                    if (arguments.VerboseLevel < 1) { return; }
                    break;
            }
            WriteOutput(string.Format("{0} {1}", level, message));
        }

        private static void stamp_StampStartDocument(object sender, int documentIndex, string path, int pageCount)
        {
            WriteLog(LogLevel.Info, string.Format("Processing {0}\r", path));            
        }

        private static void stamp_StampFinishedDocument(object sender, string path, string outputPath)
        {
            WriteLog(LogLevel.Info, string.Format("Processed {0} -> {1}", path, outputPath));
        }
    }
}
