/*
 * Runs stamps through the core or the console program and checks what reaches the output PDF. It
 * covers document information and encryption as pdfinfo reports them, which pages an element lands
 * on, the page-range parser and text-variable expansion. Marks like MARK$[PageNo] make each
 * element's pages visible in the extracted text.
 */
using System.IO;
using GarbeNo.Common.Util;
using GarbeNo.Stamp.Core;
using Xunit;

namespace GarbeNo.Tests
{
    /// <summary>Stamping through the core, and the rules it rests on.</summary>
    public class StampingTests
    {
        [Fact]
        public void DocumentInformationAndPasswordsReachTheOutput()
        {
            string dir = Helpers.TempDir();
            Helpers.MakePdf(Path.Combine(dir, "a.pdf"), 1, title: "Old");
            StampDefinition stamp = Helpers.TextStamp("$[Title]");
            stamp.DocumentInformation.Title = "New title";
            stamp.DocumentInformation.Author = "Ann";
            stamp.DocumentInformation.Subject = "Subj";
            stamp.DocumentInformation.Keywords = "k1 k2";
            stamp.SecuritySettings = new SecuritySettings();
            stamp.SecuritySettings.UserPassword = "user";
            stamp.SecuritySettings.OwnerPassword = "owner";
            stamp.SecuritySettings.Print = false;
            stamp.SecuritySettings.CopyExtract = false;
            stamp.SaveAs(Path.Combine(dir, "s.vstamp"));
            int code;
            // The console program runs from dir with relative names and stamps a.pdf in place;
            // exit code 0 is required.
            Helpers.Console(dir, "s.vstamp a.pdf", out code);
            Assert.Equal(0, code);

            string pdf = Path.Combine(dir, "a.pdf");
            // Without the user password pdftotext fails, so PageTexts throws.
            Assert.Throws<System.InvalidOperationException>(() => Helpers.PageTexts(pdf));
            // The text variables see the document's own title, the output gets the stamp's.
            Assert.Contains("Old", Helpers.PageTexts(pdf, "user")[0]);
            string info = Helpers.Run("pdfinfo", "-upw user a.pdf", dir, out code);
            Assert.Contains("New title", info);
            Assert.Contains("Ann", info);
            Assert.Contains("Subj", info);
            Assert.Contains("k1 k2", info);
            Assert.Contains("print:no", info);
            Assert.Contains("copy:no", info);
            // Modifying was not restricted, so pdfinfo reports change:yes.
            Assert.Contains("change:yes", info);
        }

        [Fact]
        public void PdfWithOnlyAnOwnerPasswordIsStampedWithTheNewSettings()
        {
            string pdf = Helpers.MakePdf(Path.Combine(Helpers.TempDir(), "a.pdf"), 1);
            StampDefinition first = Helpers.TextStamp("FIRST");
            first.SecuritySettings = new SecuritySettings();
            first.SecuritySettings.OwnerPassword = "one";
            first.SecuritySettings.Print = false;
            Helpers.Stamp(first, pdf);
            StampDefinition second = Helpers.TextStamp("SECOND");
            second.SecuritySettings = new SecuritySettings();
            second.SecuritySettings.OwnerPassword = "two";
            second.SecuritySettings.CopyExtract = false;
            Helpers.Stamp(second, pdf);

            // The file carries only owner password "one", so the second stamp runs without knowing
            // it. The result keeps both texts but only the second stamp's rights: printing is
            // allowed again and copying is not.
            string page = Helpers.PageTexts(pdf)[0];
            Assert.Contains("FIRST", page);
            Assert.Contains("SECOND", page);
            int code;
            string info = Helpers.Run("pdfinfo", "a.pdf", Path.GetDirectoryName(pdf), out code);
            Assert.Contains("print:yes", info);
            Assert.Contains("copy:no", info);
        }

        [Theory]
        [InlineData(Destination.All, null, "1,2,3,4,5")]
        [InlineData(Destination.Odd, null, "1,3,5")]
        [InlineData(Destination.Even, null, "2,4")]
        [InlineData(Destination.First, null, "1")]
        [InlineData(Destination.Last, null, "5")]
        [InlineData(Destination.Custom, "1,3-4", "1,3,4")]
        public void PageDestinationsPickThePages(Destination destination, string range, string expected)
        {
            string pdf = Helpers.MakePdf(Path.Combine(Helpers.TempDir(), "a.pdf"), 5);
            StampDefinition stamp = Helpers.TextStamp("MARK$[PageNo]");
            stamp.Elements[0].Pages.Destination = destination;
            stamp.Elements[0].Pages.Range = range;
            Helpers.Stamp(stamp, pdf);

            string[] pages = Helpers.PageTexts(pdf);
            string found = "";
            // Builds the 1-based numbers of the pages that show their own mark. For Odd, pages 1,
            // 3 and 5 show MARK1, MARK3 and MARK5, giving "1,3,5".
            for (int i = 0; i < pages.Length; i++)
                if (pages[i].Contains("MARK" + (i + 1))) found += (found.Length > 0 ? "," : "") + (i + 1);
            Assert.Equal(expected, found);
        }

        [Fact]
        public void PageRangeParsesOpenReversedAndBadPieces()
        {
            PageRange range = new PageRange();
            range.Range = "34-24, -2, 40-, x, 1-2-3";
            // Matches takes a zero-based page index and the page count. The reversed 34-24 covers
            // pages 24–34, so indexes 23–33 match and 34 does not. -2 covers pages 1–2, so index 2
            // fails. 40- runs to page 50, so index 45 matches. "x" and "1-2-3" add nothing.
            Assert.True(range.Matches(0, 50));
            Assert.True(range.Matches(1, 50));
            Assert.False(range.Matches(2, 50));
            Assert.True(range.Matches(23, 50));
            Assert.True(range.Matches(33, 50));
            Assert.False(range.Matches(34, 50));
            Assert.True(range.Matches(45, 50));
        }

        [Fact]
        public void TextVariablesExpandWithParametersAndUnknownKeys()
        {
            string pdf = Helpers.MakePdf(Path.Combine(Helpers.TempDir(), "doc.pdf"), 2);
            // On page 2 of doc.pdf, the expected line shows pageno:0 giving 1 and " Pages : -1"
            // giving 1 despite its spaces and case. An unknown key gives nothing, FileNameOnly
            // gives doc, and the unclosed variable is left as written.
            Helpers.Stamp(Helpers.TextStamp("[$[pageno:0]|$[ Pages : -1]|$[nope]|$[FileNameOnly]|$[unclosed"), pdf);
            Assert.Contains("[1|1||doc|$[unclosed", Helpers.PageTexts(pdf)[1]);
        }
    }
}
