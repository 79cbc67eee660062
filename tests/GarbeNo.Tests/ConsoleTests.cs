/*
 * Runs the stamping console program against PDFs in a fresh temp folder, then checks its exit
 * code, its printed output, its log files and the text of the stamped pages. Each test starts from
 * Setup, which gives it its own folder with two PDFs and a saved text stamp, so tests do not share
 * input files. Helpers.Console runs one command line in that folder and returns the printed output
 * together with the exit code. The licence test writes a licence file beside the test binaries and
 * deletes it again in a finally block.
 */
using System.IO;
using GarbeNo.Stamp.ConsoleApp;
using GarbeNo.Stamp.Core;
using Xunit;

namespace GarbeNo.Tests
{
    /// <summary>The console program, run as a user runs it.</summary>
    public class ConsoleTests
    {
        /// <summary>
        /// The stamp text combines page number, page count, file name and title placeholders. For
        /// page 2 of the two-page a.pdf titled Alpha it reads "P2/2 a.pdf Alpha". b.pdf has one
        /// page and no title passed, so the tests check only its "P1/1 b.pdf" part.
        /// </summary>
        private static string Setup()
        {
            string dir = Helpers.TempDir();
            Helpers.MakePdf(Path.Combine(dir, "a.pdf"), 2, title: "Alpha");
            Helpers.MakePdf(Path.Combine(dir, "b.pdf"), 1);
            Helpers.TextStamp("P$[PageNo]/$[Pages] $[FileName] $[Title]").SaveAs(Path.Combine(dir, "stamp.vstamp"));
            return dir;
        }

        /// <summary>
        /// Without /DIR each input is overwritten and its previous content is kept as name.bak.pdf.
        /// </summary>
        [Fact]
        public void StampsInPlaceKeepingBackups()
        {
            string dir = Setup();
            int code;
            string output = Helpers.Console(dir, "stamp.vstamp a.pdf b.pdf", out code);

            Assert.Equal(0, code);
            Assert.Contains("evaluating on", output);
            Assert.Contains("You're using an evaluation version", output);
            Assert.Contains("Processing a.pdf", output);
            Assert.Contains("Processed b.pdf -> b.pdf", output);
            Assert.True(File.Exists(Path.Combine(dir, "a.bak.pdf")));
            string[] pages = Helpers.PageTexts(Path.Combine(dir, "a.pdf"));
            Assert.Contains("P2/2 a.pdf Alpha", pages[1]);
            // HasNotice checks that the stamped page also carries the evaluation notice.
            Assert.True(Helpers.HasNotice(pages[1]));
            Assert.Contains("P1/1 b.pdf", Helpers.PageTexts(Path.Combine(dir, "b.pdf"))[0]);
            // The backup still holds the unstamped page, so the stamp text "P1/2" must not appear
            // on it.
            Assert.DoesNotContain("P1/2", Helpers.PageTexts(Path.Combine(dir, "a.bak.pdf"))[0]);
        }

        /// <summary>
        /// With /DIR out, the stamped copy goes to out/a.pdf beneath the working folder. The source
        /// stays byte for byte the same, and no backup is made.
        /// </summary>
        [Fact]
        public void DirWritesCopiesIntoANewFolder()
        {
            string dir = Setup();
            byte[] original = File.ReadAllBytes(Path.Combine(dir, "a.pdf"));
            int code;
            Helpers.Console(dir, "stamp.vstamp /DIR out a.pdf", out code);

            Assert.Equal(0, code);
            Assert.Equal(original, File.ReadAllBytes(Path.Combine(dir, "a.pdf")));
            Assert.False(File.Exists(Path.Combine(dir, "a.bak.pdf")));
            Assert.Contains("P1/2", Helpers.PageTexts(Path.Combine(dir, "out", "a.pdf"))[0]);
        }

        /// <summary>
        /// /Q prints nothing, while /LOG still receives the per-file lines. /V picks a level: 0
        /// prints nothing, 1 prints only errors, and 2 adds warnings.
        /// </summary>
        [Fact]
        public void LogQuietAndVerboseLevels()
        {
            string dir = Setup();
            int code;
            string quiet = Helpers.Console(dir, "stamp.vstamp /Q /LOG run.log a.pdf", out code);
            Assert.Equal(0, code);
            Assert.Equal("", quiet.Trim());
            string log = File.ReadAllText(Path.Combine(dir, "run.log"));
            Assert.Contains("Processed a.pdf", log);
            Assert.Equal("", Helpers.Console(dir, "stamp.vstamp /Q b.pdf", out code).Trim());
            Assert.Equal(0, code);

            // missing.pdf fails, yet b.pdf is still stamped and the exit code stays 0, so one bad
            // input does not end the run.
            string errorsOnly = Helpers.Console(dir, "stamp.vstamp /V 1 missing.pdf b.pdf", out code);
            Assert.Equal(0, code);
            Assert.DoesNotContain("Processed", errorsOnly);
            Assert.DoesNotContain("evaluation version", errorsOnly);
            Assert.Contains("Error", errorsOnly);
            Assert.Contains("P1/1", Helpers.PageTexts(Path.Combine(dir, "b.pdf"))[0]);

            Assert.Contains("Warning", Helpers.Console(dir, "stamp.vstamp /V 2 b.pdf", out code));
            Assert.Equal("", Helpers.Console(dir, "stamp.vstamp /V 0 b.pdf", out code).Trim());
        }

        [Fact]
        public void BadCommandLinesAndStampsExitWithMinusOne()
        {
            string dir = Setup();
            int code;
            Assert.Contains("/H|/HELP|/?", Helpers.Console(dir, "/H", out code));
            // -1 masked with 0xFF is 0xFF, which is 255. The check therefore holds for -1 and for
            // an exit code reported as the unsigned byte 255.
            Assert.Equal(255, code & 0xFF); // -1
            Assert.Contains("Unknown commandlineoption: /X", Helpers.Console(dir, "stamp.vstamp /X a.pdf", out code));
            Assert.Equal(255, code & 0xFF); // -1
            // 7 is not one of the /V levels, so it is rejected as an unknown argument.
            Assert.Contains("Unknown argument 7", Helpers.Console(dir, "stamp.vstamp /V 7 a.pdf", out code));
            Assert.Equal(255, code & 0xFF); // -1
            // An empty command line has no stamp file argument, and the message for this case
            // calls it a mergeproject file.
            Assert.Contains("No mergeproject file", Helpers.Console(dir, "", out code));
            Assert.Equal(255, code & 0xFF); // -1

            // The log named by /LOG already holds the evaluation line when the stamp fails to
            // load, so the log is opened before the stamp is read.
            Assert.Contains("Stamp 'none.vstamp' could not be loaded", Helpers.Console(dir, "none.vstamp /LOG bad.log a.pdf", out code));
            Assert.Equal(255, code & 0xFF); // -1
            Assert.Contains("evaluating on", File.ReadAllText(Path.Combine(dir, "bad.log")));
            // A stamp file whose XML stops mid-document fails to load in the same way as a missing
            // one.
            File.WriteAllText(Path.Combine(dir, "broken.vstamp"), "<StampDefinition><Elements>");
            Assert.Contains("Stamp 'broken.vstamp' could not be loaded", Helpers.Console(dir, "broken.vstamp a.pdf", out code));
            Assert.Equal(255, code & 0xFF); // -1
        }

        /// <summary>
        /// Writes a license.xml with the given product code next to the test binaries. It then
        /// loads that file through the licensing class, which it finds by name in the console
        /// program's assembly, and returns the name of the resulting LicenseState value.
        /// </summary>
        private static string LicenceState(string productCode)
        {
            File.WriteAllText(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "license.xml"),
                "<License><LicenseAttributes><ExpirationYear>2999</ExpirationYear><ExpirationMonth>1</ExpirationMonth>" +
                "<ExpirationDay>1</ExpirationDay><Serial>1</Serial><Trial>false</Trial><ProductCode>" + productCode + "</ProductCode>" +
                "<RuntimeAttributes xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:type=\"RuntimeAttributes0\" />" +
                "</LicenseAttributes><Signature>AAAA</Signature></License>");
            System.Type license = typeof(Application).Assembly.GetType("GarbeNo.Common.Licensing.License");
            // LoadLicense is static, so it is invoked with no target and no arguments.
            object loaded = license.GetMethod("LoadLicense").Invoke(null, null);
            return license.GetProperty("LicenseState").GetValue(loaded).ToString();
        }

        /// <summary>
        /// When the licence file for this product is reported as Tampered, the run still goes
        /// ahead: the program exits 0, reports evaluation and still puts the notice on the page.
        /// </summary>
        [Fact]
        public void TamperedOrOtherProductsLicenceStillEvaluates()
        {
            string dir = Setup();
            try
            {
                Assert.Equal("Tampered", LicenceState("stamp"));
                int code;
                string output = Helpers.Console(dir, "stamp.vstamp b.pdf", out code);
                Assert.Equal(0, code);
                Assert.Contains("evaluating on", output);
                Assert.True(Helpers.HasNotice(Helpers.PageTexts(Path.Combine(dir, "b.pdf"))[0]));

                // Another product's licence is not looked at further.
                Assert.Equal("NotFound", LicenceState("merge"));
            }
            finally
            {
                // Deleting the file in finally means a failed assert cannot leave behind a licence
                // file that later tests would load.
                File.Delete(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "license.xml"));
            }
        }
    }
}
