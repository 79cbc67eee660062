/*
 * Turns the raw argument array into settings that Application reads. Arguments are scanned left to
 * right with currentSwitch as state: null before the stamp path is seen, empty when the next plain
 * argument is a file, or a switch name while that switch's value is awaited. Each error or help
 * request sets InvalidCommandLine and prints a message and the usage text straight to the console.
 * Help, an unknown switch and a bad verbose level stop parsing at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Reflection;
using GarbeNo.Common.Licensing;
using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.ConsoleApp
{
    /// <summary>
    /// Parses and hold the input parameters from the command line.
    /// </summary>
    public class Arguments
    {
        private const string CLO_V = "V";
        private const string CLO_VERBOSELEVEL = "VERBOSELEVEL";
        private const string CLO_P = "P";
        private const string CLO_PARAM = "PARAM";
        private const string CLO_L = "L";
        private const string CLO_LOG = "LOG";
        private const string CLO_Q = "Q";
        private const string CLO_QUIET = "QUIET";
        private const string CLO_H = "H";
        private const string CLO_D = "D";
        private const string CLO_DIR = "DIR";
        private const string CLO_QUESTIONMARK = "?";
        private const string CLO_HELP = "HELP";

        private const string COMMANDLINE_USAGE = "{0} <stampfile> [/V|/VERBOSELEVEL 0|1|2|3|4] [/D|/DIR <directory>] [/L|/LOG <filename.log>] [/Q|/QUIET] <files>\n"
            + "{0} /H|/HELP|/?\n\n" +
            "\n<stampfile> Path of the VisualStamp stamp file\n\n" +
            "/V or /VERBOSELEVEL <level>: Output errors, warnings and informational messages.\n" +
            "  0: No output\n" +
            "  1: Errors\n" +
            "  2: Errors and warnings\n" +
            "  3: Errors, warnings and information (default)\n" +
            "  4: Errors, warnings, information and diagnostics\n\n" +
            "/D or /DIR: <directory> Save stamped files in this directory.\n\n" +
            "/L or /LOG: <filename.log> Save the VERBOSE output to this file.\n\n" +
            "/Q or /QUIET: Disables all output to the console.\n\n" +
            "/H or /HELP or /?: Shows this help.\n";

        private bool mStartMerge = false;
        private string stampPath = "";
        private int mVerboseLevel = 3;
        private bool mQuiet = false;
        private bool mLog = false;
        private string mLogFile = string.Empty;
        /// <summary>
        /// null means no /DIR was given; Application checks for null, not empty.
        /// </summary>
        private string dir = null;
        private List<DocumentInfo> files = new List<DocumentInfo>();
        private bool mInvalidCommandLine = false;

        public Arguments(string[] args)
        {
            string currentSwitch = null;
            string cleanSwitch;

            foreach (string arg in args)
            {
                // Only a leading '/' marks a switch; forms like -q are treated as plain arguments.
                if (arg.Length > 0 && arg[0] == '/')
                {
                    // Parameter found
                    cleanSwitch = arg.Substring(1).ToUpper();
                    switch (cleanSwitch)
                    {
                        case CLO_V:
                        case CLO_VERBOSELEVEL:
                            currentSwitch = CLO_VERBOSELEVEL;
                            // Set before the value is read, so a trailing /V with nothing after it
                            // leaves level 1 rather than the default 3.
                            mVerboseLevel = 1;
                            continue;
                        case CLO_P:
                        case CLO_PARAM:
                            currentSwitch = CLO_PARAM;
                            continue;
                        case CLO_D:
                        case CLO_DIR:
                            currentSwitch = CLO_DIR;
                            continue;
                        case CLO_L:
                        case CLO_LOG:
                            currentSwitch = CLO_LOG;
                            continue;
                        case CLO_Q:
                        case CLO_QUIET:
                            // Takes no value, so the argument after it is read as if /Q were not there.
                            mQuiet = true;
                            continue;
                        case CLO_H:
                        case CLO_HELP:
                        case CLO_QUESTIONMARK:
                            // Help is reported as an invalid command line, so Application still
                            // exits with -1; parsing stops here and the stamp-path check below is
                            // skipped.
                            currentSwitch = string.Empty;
                            ShowInvalidCommandLine("Help on commandline options:");
                            return;
                        default:
                            currentSwitch = string.Empty;
                            ShowInvalidCommandLine(string.Format("Unknown commandlineoption: {0}", arg));
                            return;
                    }
                }
                // Whitespace-only arguments are skipped without changing currentSwitch, so a
                // switch waiting for its value keeps waiting.
                if (arg.Trim().Length == 0)
                {
                    // ignore empty args
                    continue;
                }
                // The stamp path is the first plain argument only if no value-taking switch came
                // before it; for example, "/D out s.stamp a.pdf" puts out in Dir, takes s.stamp as
                // a file and leaves the stamp path empty.
                if (currentSwitch == null)
                {
                    stampPath = arg;
                    currentSwitch = string.Empty;
                    continue;
                }

                // Log turns true only when a file name follows, so a trailing /L leaves logging
                // off.
                if (currentSwitch == CLO_LOG)
                {
                    mLog = true;
                    mLogFile = arg;
                    currentSwitch = string.Empty;
                    continue;
                }
                if (currentSwitch == CLO_DIR)
                {
                    dir = arg;
                    currentSwitch = string.Empty;
                    continue;
                }

                if (currentSwitch == CLO_VERBOSELEVEL)
                {
                    // Only the exact strings 0 to 4 are accepted, so Convert.ToInt32 cannot fail,
                    // while "03" or "5" ends parsing as invalid.
                    switch (arg)
                    {
                        case "0":
                        case "1":
                        case "2":
                        case "3":
                        case "4":
                            mVerboseLevel = Convert.ToInt32(arg);
                            break;
                        default:
                            ShowInvalidCommandLine(string.Format("Unknown argument {0} for " + currentSwitch, arg));
                            return;
                    }
                    currentSwitch = string.Empty;
                    continue;
                }
                // After /P, currentSwitch stays PARAM, so each later plain argument takes the else
                // branch, prints the message and usage again, and is not added as a file.
                if (currentSwitch == string.Empty)
                {
                    // Add file to list of files to stamp
                    files.Add(new DocumentInfo(arg, null));
                }
                else
                {
                    // Reached after /P, which takes no value; parsing continues and later files
                    // are still added.
                    ShowInvalidCommandLine(string.Format("Command {0} does not accept any arguments.", currentSwitch));
                }
            }
            // Reached only when no early return happened, so it can add a second message and usage
            // after a /P error; for example, "/P a.pdf" prints both.
            if (stampPath.Length == 0)
            {
                ShowInvalidCommandLine("No mergeproject file has been specified");
            }
        }

        public string StampPath
        {
            get
            {
                return stampPath;
            }
        }

        public DocumentInfo[] Documents
        {
            get
            {
                // ToArray returns a new array on each call, so changes to it do not reach the
                // list.
                return files.ToArray();
            }
        }

        public bool StartMerge
        {
            get
            {
                return mStartMerge;
            }
        }

        public bool Quiet
        {
            get
            {
                return mQuiet;
            }
        }

        public int VerboseLevel
        {
            get
            {
                return mVerboseLevel;
            }
        }
        public bool InvalidCommandLine
        {
            get
            {
                return mInvalidCommandLine;
            }
        }

        public bool Log
        {
            get
            {
                return mLog;
            }
        }

        public string LogFile
        {
            get
            {
                return mLogFile;
            }
        }

        public string Dir
        {
            get
            {
                return dir;
            }
        }

        /// <summary>
        /// Writes straight to the console, ignoring /QUIET, and never to the log, which Application
        /// opens only after parsing.
        /// </summary>
        private void ShowInvalidCommandLine(string message)
        {
            mInvalidCommandLine = true;
            Console.WriteLine(message + Environment.NewLine);
            ShowUsage();
        }
        
        private void ShowUsage()
        {
            // CodeBase is a URI string; GetFileName keeps the part after the last '/', the
            // executable's name, which fills both {0} slots in the usage text.
            string entryAssemblyPath = System.Reflection.Assembly.GetEntryAssembly().CodeBase;
            string exename = System.IO.Path.GetFileName(entryAssemblyPath);
            Console.WriteLine(string.Format(COMMANDLINE_USAGE, exename));
        }
    }
}
