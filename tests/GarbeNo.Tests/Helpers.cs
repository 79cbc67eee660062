/*
 * Builds the inputs the tests need and reads results back through external programs. MakePdf and
 * SolidPng write files, and Stamp runs the core over PDFs in place. Console and Run start
 * processes, while PageTexts and Render call pdftotext and pdftoppm to turn a PDF into text per
 * page or a 72 dpi picture. Every process call goes through Run, which waits for exit and returns
 * both output streams.
 */
using System;
using System.Diagnostics;
using System.IO;
using GarbeNo.Stamp.Core;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace GarbeNo.Tests
{
    /// <summary>Makes test PDFs and folders, runs the console program and reads PDFs back with poppler.</summary>
    static class Helpers
    {
        public static string TempDir()
        {
            // A GUID in "N" form, 32 hex digits, gives each call its own folder; nothing here
            // deletes it.
            string dir = Path.Combine(Path.GetTempPath(), "garbeno-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>A PDF whose page i reads "Body i" (1-based); rotate sets each page's /Rotate.</summary>
        public static string MakePdf(string path, int pages, int rotate = 0, string title = null)
        {
            TallComponents.PDF.Fonts.Font.Courier.ToString(); // installs the font resolver
            PdfDocument doc = new PdfDocument();
            if (title != null) doc.Info.Title = title;
            for (int i = 1; i <= pages; i++)
            {
                PdfPage page = doc.AddPage();
                // Every page gets the same /Rotate and carries its body text at (300, 400).
                page.Rotate = rotate;
                using (XGraphics g = XGraphics.FromPdfPage(page))
                    g.DrawString("Body " + i, new XFont("DejaVuSans", 12), XBrushes.Black, 300, 400);
            }
            doc.Save(path);
            return path;
        }

        public static StampDefinition TextStamp(string text)
        {
            StampDefinition stamp = new StampDefinition();
            TextStampElement element = new TextStampElement();
            element.Text = text;
            element.FontSize = 12;
            stamp.Elements.Add(element);
            return stamp;
        }

        public static string Run(string file, string arguments, string dir, out int exitCode)
        {
            // Without the shell, standard output and error can be redirected. Output is read to
            // the end before waiting, and the exit code is taken only after WaitForExit.
            ProcessStartInfo info = new ProcessStartInfo(file, arguments);
            info.WorkingDirectory = dir;
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            using (Process process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                exitCode = process.ExitCode;
                return output;
            }
        }

        public static string Console(string dir, string arguments, out int exitCode)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GarbeNo.Stamp.ConsoleApp.exe");
            // The console program is started under mono with its path quoted, from the test's own
            // output folder.
            return Run("mono", "\"" + exe + "\" " + arguments, dir, out exitCode);
        }

        /// <summary>The text of each page, from pdftotext.</summary>
        public static string[] PageTexts(string pdf, string password = null)
        {
            int code;
            // -raw keeps text in stream order, -upw passes a user password, and "-" sends the text
            // to standard output.
            string args = "-raw " + (password != null ? "-upw " + password + " " : "") + "\"" + pdf + "\" -";
            string text = Run("pdftotext", args, Path.GetDirectoryName(pdf), out code);
            // A non-zero exit throws with the program's output as the message; the password tests
            // rely on this.
            if (code != 0) throw new InvalidOperationException(text);
            // pdftotext ends each page with a form feed, so the split leaves one empty piece at
            // the end, which the resize drops: "A\fB\f" gives A and B.
            string[] pages = text.Split('\f');
            Array.Resize(ref pages, pages.Length - 1);
            return pages;
        }

        /// <summary>Page n (1-based) of a PDF as a picture at 72 dpi, so a pixel is a point from the top left.</summary>
        public static System.Drawing.Bitmap Render(string pdf, int n = 1)
        {
            int code;
            // A random prefix keeps renders of the same PDF apart, and -singlefile makes pdftoppm
            // write exactly prefix.png.
            string prefix = Path.Combine(Path.GetDirectoryName(pdf), "render" + Guid.NewGuid().ToString("N"));
            Run("pdftoppm", "-r 72 -singlefile -png -f " + n + " -l " + n + " \"" + pdf + "\" " + prefix, Path.GetDirectoryName(pdf), out code);
            // Copying into a new Bitmap lets the loaded image, and the file it holds open, be
            // disposed at once.
            using (System.Drawing.Image image = System.Drawing.Image.FromFile(prefix + ".png"))
                return new System.Drawing.Bitmap(image);
        }

        public static string SolidPng(string path, System.Drawing.Color color, int width, int height)
        {
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap)) g.Clear(color);
                // 72 dpi matches the scale Render uses, one pixel per point.
                bitmap.SetResolution(72, 72);
                bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            }
            return path;
        }

        /// <summary>Whether the page carries the evaluation notice, whose letters pdftotext gives one a line.</summary>
        public static bool HasNotice(string pageText)
        {
            return pageText.Replace("\n", "").Contains("www.pdfstamper.example");
        }

        /// <summary>Stamps the given PDFs in place with the core, as the programs do.</summary>
        public static void Stamp(StampDefinition stamp, params string[] pdfs)
        {
            DocumentInfo[] docs = Array.ConvertAll(pdfs, p => new DocumentInfo(p, null));
            OutputSettings output = new OutputSettings();
            // Overwrite replaces each input with its stamped result, so callers read back the same
            // path.
            output.RenamePolicy = FileRenamePolicy.Overwrite;
            stamp.ApplyStamp(docs, output);
        }
    }
}
