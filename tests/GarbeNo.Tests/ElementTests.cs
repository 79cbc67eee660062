/*
 * Stamps freshly made PDFs with each kind of element and checks the outcome three ways: pixels of
 * the page rendered at one pixel per point, text pulled out with pdftotext, and boxes measured
 * directly by GetElementEdges on a page opened with the PDF reader. Place pins an element's
 * top-left corner and size in points, so the pixel coordinates in the assertions follow from its
 * arguments. Each test works in a new temporary folder, and Helpers.Stamp overwrites its input, so
 * results are read back from the same path.
 */
using System;
using System.Drawing;
using System.IO;
using GarbeNo.Common.PdfKit;
using GarbeNo.Stamp.Core;
using Xunit;

namespace GarbeNo.Tests
{
    /// <summary>Each kind of element and the layout rules, checked on the stamped pages.</summary>
    public class ElementTests
    {
        /// <summary>
        /// Sets both axes to absolute positions anchored at the left-top corner and gives an
        /// absolute size. Place(e, 50, 60, 100, 40) therefore covers 50–150 across and 60–100 down
        /// from the page's top left, the same frame as Render's pixels. Returns its argument, so a
        /// test can place and keep an element in one line.
        /// </summary>
        internal static T Place<T>(T element, double x, double y, double width, double height) where T : StampElement
        {
            element.HorizontalPosition.PositionType = PositionType.Absolute;
            element.VerticalPosition.PositionType = PositionType.Absolute;
            element.HorizontalPosition.Anchor = Anchor.LeftTop;
            element.VerticalPosition.Anchor = Anchor.LeftTop;
            element.HorizontalPosition.Value = x;
            element.VerticalPosition.Value = y;
            element.SizeType = SizeType.Absolute;
            element.Width = width;
            element.Height = height;
            return element;
        }

        private static TallComponents.PDF.Page OpenPage()
        {
            // Opens a new one-page A4 file with an empty password and returns its first page for
            // measuring.
            string pdf = Helpers.MakePdf(Path.Combine(Helpers.TempDir(), "a.pdf"), 1);
            TallComponents.PDF.ReaderControls.Document document = new TallComponents.PDF.ReaderControls.Document();
            using (FileStream stream = File.OpenRead(pdf)) document.Open(stream, "");
            return document.Pages[0];
        }

        private static int Count(string text, string part)
        {
            // A split yields one more piece than there are non-overlapping matches: "Body 1, Body
            // 1" gives three pieces, so 2, and text with no match gives 0.
            return text.Split(new[] { part }, StringSplitOptions.None).Length - 1;
        }

        private static bool Near(Color actual, Color expected)
        {
            // Red, green and blue must each differ by at most 39; alpha is ignored.
            return Math.Abs(actual.R - expected.R) < 40 && Math.Abs(actual.G - expected.G) < 40 && Math.Abs(actual.B - expected.B) < 40;
        }

        [Fact]
        public void ImageAndWatermarkImageAreDrawnWhereTheySay()
        {
            string dir = Helpers.TempDir();
            string pdf = Helpers.MakePdf(Path.Combine(dir, "a.pdf"), 1);
            StampDefinition stamp = new StampDefinition();
            ImageStampElement image = Place(new ImageStampElement(), 50, 60, 100, 40);
            image.Path = Helpers.SolidPng(Path.Combine(dir, "red.png"), Color.Red, 20, 20);
            stamp.Elements.Add(image);
            // It has no position or size, and the checks below expect it centred at its pixel
            // size, since SolidPng saves at 72 dpi.
            WatermarkImageStampElement watermark = new WatermarkImageStampElement();
            watermark.Path = Helpers.SolidPng(Path.Combine(dir, "blue.png"), Color.Blue, 60, 60);
            stamp.Elements.Add(watermark);
            Helpers.Stamp(stamp, pdf);

            using (Bitmap page = Helpers.Render(pdf))
            {
                // The image box spans 50–150 across and 60–100 down, so these two points sit
                // inside opposite corners, and the next two lie just right of it and just below
                // it.
                Assert.True(Near(page.GetPixel(55, 65), Color.Red));
                Assert.True(Near(page.GetPixel(145, 95), Color.Red));
                Assert.True(Near(page.GetPixel(155, 65), Color.White));
                Assert.True(Near(page.GetPixel(55, 105), Color.White));
                // A4 is 595 x 842 points: the 60 point watermark stands in its middle.
                Assert.True(Near(page.GetPixel(297, 421), Color.Blue));
                // The watermark's top edge is at 421 - 30 = 391, so the point at 380 is above it.
                Assert.True(Near(page.GetPixel(297, 380), Color.White));
            }
        }

        [Fact]
        public void PdfPageAndBackgroundPdfPutThatPageOnEachPage()
        {
            string dir = Helpers.TempDir();
            string source = Path.Combine(dir, "source.pdf");
            Helpers.MakePdf(source, 2);
            string pdf = Helpers.MakePdf(Path.Combine(dir, "a.pdf"), 2);
            StampDefinition stamp = new StampDefinition();
            PDFStampElement element = Place(new PDFStampElement(), 0, 0, 200, 200);
            element.Path = source;
            // PageNumber counts from zero: 1 is the source's second page, which is why each page
            // gains one extra "Body 2".
            element.PageNumber = 1;
            stamp.Elements.Add(element);
            BackgroundPDFStampElement background = new BackgroundPDFStampElement();
            background.Path = source;
            stamp.Elements.Add(background);
            Helpers.Stamp(stamp, pdf);

            // Each page shows its own body, the source's second page and, behind, its first.
            string[] pages = Helpers.PageTexts(pdf);
            Assert.Equal(2, Count(pages[0], "Body 1"));
            Assert.Equal(1, Count(pages[0], "Body 2"));
            Assert.Equal(1, Count(pages[1], "Body 1"));
            Assert.Equal(2, Count(pages[1], "Body 2"));
        }

        [Fact]
        public void BorderBackgroundOpacityAndRotationChangeTheBox()
        {
            string dir = Helpers.TempDir();
            string pdf = Helpers.MakePdf(Path.Combine(dir, "a.pdf"), 1);
            StampDefinition stamp = new StampDefinition();
            TextStampElement framed = Place(new TextStampElement(), 100, 100, 100, 50);
            // x 102 is 2 points inside the left edge, within the 6 point border; x 150 is the
            // middle, on the lime background.
            framed.BorderWidth = 6;
            framed.BorderColor = Color.Red;
            framed.BackgroundColor = Color.Lime;
            stamp.Elements.Add(framed);
            TextStampElement faded = Place(new TextStampElement(), 300, 100, 100, 50);
            faded.BackgroundColor = Color.Blue;
            // Half opacity over white turns blue (0, 0, 255) into about (127, 127, 255).
            faded.Opacity = 50;
            stamp.Elements.Add(faded);
            TextStampElement turned = Place(new TextStampElement(), 100, 400, 200, 20);
            turned.BackgroundColor = Color.Black;
            // Unturned, the box spans 100–300 by 400–420. Turned, it spans 190–210 by 310–510,
            // which puts (200, 330) on black and leaves (120, 410) white.
            turned.Rotation = 90;
            stamp.Elements.Add(turned);
            Helpers.Stamp(stamp, pdf);

            using (Bitmap page = Helpers.Render(pdf))
            {
                Assert.True(Near(page.GetPixel(102, 125), Color.Red));
                Assert.True(Near(page.GetPixel(150, 125), Color.Lime));
                Assert.True(Near(page.GetPixel(350, 125), Color.FromArgb(127, 127, 255)));
                // Turned about its centre (200, 410): now 20 wide and 200 high.
                Assert.True(Near(page.GetPixel(200, 330), Color.Black));
                Assert.True(Near(page.GetPixel(120, 410), Color.White));
            }
        }

        [Fact]
        public void SizeModesAndAnchorsPlaceTheEdges()
        {
            TallComponents.PDF.Page page = OpenPage();
            ProcessVariables vars = new ProcessVariables(0, 1);
            TextStampElement element = new TextStampElement();
            element.Text = "WWWW";
            element.FontSize = 10;
            element.HorizontalPosition.Anchor = Anchor.RightBottom;
            element.VerticalPosition.Anchor = Anchor.Centered;
            element.HorizontalPosition.Value = 10;

            // Page-relative Width and Height are percentages of the page: 50% of 595 is 297.5 and
            // 10% of 842 is 84.2. The horizontal value 10 with a right anchor is also a
            // percentage, placing the right edge 59.5 points in from the page edge. The centred
            // vertical anchor puts the middle at 421.
            element.SizeType = SizeType.PageRelative;
            element.Width = 50;
            element.Height = 10;
            Edges edges = element.GetElementEdges(page, vars);
            Assert.Equal(297.5f, edges.Size().Width, 1);
            Assert.Equal(84.2f, edges.Size().Height, 1);
            Assert.Equal(595 - 59.5f, edges.Right(), 1);
            Assert.Equal(421f, (edges.Top() + edges.Bottom()) / 2, 1);

            // The width is measured at 200% here and at 100% below. The expected (natural - 10) ×
            // 2 + 20 equals twice the natural width, border included. Height is still 10 for this
            // first measurement, but only widths are compared.
            element.SizeType = SizeType.ContentRelative;
            element.Width = 200;
            element.BorderWidth = 5;
            SizeF content = element.GetElementEdges(page, vars).Size();
            element.Width = 100;
            element.Height = 100;
            SizeF natural = element.GetElementEdges(page, vars).Size();
            Assert.Equal((natural.Width - 10) * 2 + 20, content.Width, 1);

            // Fit-to-width takes the whole 595 point width and keeps the natural aspect ratio.
            element.SizeType = SizeType.FitToWidth;
            SizeF wide = element.GetElementEdges(page, vars).Size();
            Assert.Equal(595f, wide.Width, 1);
            Assert.Equal(natural.Width / natural.Height, wide.Width / wide.Height, 2);

            element.SizeType = SizeType.FitToHeight;
            Assert.Equal(842f, element.GetElementEdges(page, vars).Size().Height, 1);
        }

        [Fact]
        public void RotatedBoundingBoxAndPageRelativeRotation()
        {
            // The box bounds the turned rectangle. At 90 degrees the sides swap; at 45 degrees
            // each side is (100 + 50) × cos 45° ≈ 150 × 0.7071 = 106.07.
            SizeF quarter = StampElement.CalcRotatedBoundingBox(new SizeF(100, 50), 90);
            Assert.Equal(50f, quarter.Width, 2);
            Assert.Equal(100f, quarter.Height, 2);
            SizeF diagonal = StampElement.CalcRotatedBoundingBox(new SizeF(100, 50), 45);
            Assert.Equal(106.07f, diagonal.Width, 1);
            Assert.Equal(106.07f, diagonal.Height, 1);

            // A turned, centred page-relative element keeps its size in the middle of the page.
            TallComponents.PDF.Page page = OpenPage();
            TextStampElement element = new TextStampElement();
            element.SizeType = SizeType.PageRelative;
            element.Width = 50;
            element.Height = 10;
            element.Rotation = 180;
            element.HorizontalPosition.Anchor = Anchor.Centered;
            element.VerticalPosition.Anchor = Anchor.Centered;
            Edges edges = element.GetElementEdges(page, new ProcessVariables(0, 1));
            Assert.Equal(297.5f, edges.Size().Width, 1);
            Assert.Equal(84.2f, edges.Size().Height, 1);
            Assert.Equal(297.5f, edges.Center().X, 1);
            Assert.Equal(421f, edges.Center().Y, 1);

            // One whose turned footprint would overflow the page is scaled down to fit on it.
            element.Width = 100;
            // At 100% by 100%, a 30 degree turn would need 595 × cos 30° + 842 × sin 30° ≈ 515 +
            // 421 = 936 points across, more than the page. The checks expect it shrunk to 595 wide
            // and kept within the page height.
            element.Height = 100;
            element.Rotation = 30;
            edges = element.GetElementEdges(page, new ProcessVariables(0, 1));
            Assert.Equal(595f, edges.Size().Width, 0);
            Assert.InRange(edges.Top(), 0f, 842f);
            Assert.InRange(edges.Bottom(), 0f, 842f);
            Assert.Equal(421f, edges.Center().Y, 1);
        }

        [Fact]
        public void MultilineAndFittedTextWithTrueTypeFontsEmbedded()
        {
            Assert.Contains("DejaVu Sans", FontMapper.InstalledTrueTypeFontNames);
            string dir = Helpers.TempDir();
            string pdf = Helpers.MakePdf(Path.Combine(dir, "a.pdf"), 1);
            StampDefinition stamp = new StampDefinition();
            TextStampElement multi = Place(new TextStampElement(), 50, 50, 120, 300);
            multi.MultiLine = true;
            multi.FontSize = 12;
            multi.Text = "alpha beta gamma delta epsilon zeta eta theta";
            multi.FontName = "DejaVu Sans Condensed";
            stamp.Elements.Add(multi);
            TextStampElement fit = Place(new TextStampElement(), 50, 500, 400, 100);
            fit.Text = "FIT";
            fit.FontSize = 0;
            fit.BackgroundColor = Color.Yellow;
            stamp.Elements.Add(fit);
            Helpers.Stamp(stamp, pdf);

            Assert.Contains("theta", Helpers.PageTexts(pdf)[0]);
            int code;
            // pdffonts runs in dir on the relative name a.pdf, and the face named on the element
            // must be listed there.
            Assert.Contains("DejaVu Sans Condensed", Helpers.Run("pdffonts", "a.pdf", dir, out code));
            using (Bitmap page = Helpers.Render(pdf))
            {
                // "FIT" fitted to the 100 point high box: its capitals are over 50 points high.
                int rows = 0;
                // Counts the rows of the 100 point box that hold any pixel darker than 0.3,
                // breaking at the first so each row counts once. The yellow background's
                // brightness is (255 + 0) / 2 / 255 = 0.5, so only glyph ink counts.
                for (int y = 500; y < 600; y++)
                    for (int x = 50; x < 450; x++)
                        if (page.GetPixel(x, y).GetBrightness() < 0.3) { rows++; break; }
                Assert.True(rows > 50, "rows with ink: " + rows);
            }
        }

        [Fact]
        public void SavedStampStampsTheSameWithItsFilesGone()
        {
            string dir = Helpers.TempDir();
            string source = Helpers.MakePdf(Path.Combine(dir, "source.pdf"), 1);
            string png = Helpers.SolidPng(Path.Combine(dir, "red.png"), Color.Red, 10, 10);
            StampDefinition stamp = new StampDefinition();
            ImageStampElement image = Place(new ImageStampElement(), 10, 10, 50, 50);
            image.Path = png;
            stamp.Elements.Add(image);
            PDFStampElement page = Place(new PDFStampElement(), 100, 100, 300, 300);
            page.Path = source;
            stamp.Elements.Add(page);
            TextStampElement text = Place(new TextStampElement(), 10, 500, 300, 30);
            text.Text = "Embedded font";
            text.FontName = "DejaVu Serif Condensed";
            text.FontSize = 14;
            stamp.Elements.Add(text);
            string file = Path.Combine(dir, "s.vstamp");
            // The stamp is saved before its source PDF and PNG are deleted, and is then stamped
            // from the loaded file alone.
            stamp.SaveAs(file);
            File.Delete(source);
            File.Delete(png);

            string pdf = Helpers.MakePdf(Path.Combine(dir, "a.pdf"), 1);
            Helpers.Stamp(StampDefinition.Load(file), pdf);
            Assert.Contains("<EmbeddedFont>", File.ReadAllText(file));
            string stamped = Helpers.PageTexts(pdf)[0];
            // There are two "Body 1": the target's own and the copy of the deleted source page.
            // The point (30, 30) lies inside the 10–60 image box.
            Assert.Equal(2, Count(stamped, "Body 1"));
            Assert.Contains("Embedded font", stamped);
            int code;
            Assert.Contains("DejaVu Serif Condensed", Helpers.Run("pdffonts", "a.pdf", dir, out code));
            using (Bitmap bitmap = Helpers.Render(pdf))
                Assert.True(Near(bitmap.GetPixel(30, 30), Color.Red));
        }

        [Theory]
        [InlineData(90)]
        [InlineData(180)]
        [InlineData(270)]
        public void FooterStaysAtTheBottomOfARotatedPage(int rotate)
        {
            string pdf = Helpers.MakePdf(Path.Combine(Helpers.TempDir(), "a.pdf"), 1, rotate: rotate);
            StampDefinition stamp = new StampDefinition();
            FooterStampElement footer = new FooterStampElement();
            footer.Text = "FOOTER";
            footer.FontSize = 20;
            footer.BackgroundColor = Color.Black;
            stamp.Elements.Add(footer);
            Helpers.Stamp(stamp, pdf);

            using (Bitmap page = Helpers.Render(pdf))
            {
                // The picture shows the page as viewed: 90 and 270 turn A4 sideways to 842 wide,
                // while 180 keeps it 595 wide.
                Assert.Equal(rotate == 180 ? 595 : 842, page.Width);
                // The footer's black must reach the bottom-left corner of the viewed page, 5
                // pixels in, while the top-left and bottom-right corners stay white.
                Assert.True(Near(page.GetPixel(5, page.Height - 5), Color.Black));
                Assert.True(Near(page.GetPixel(5, 5), Color.White));
                Assert.True(Near(page.GetPixel(page.Width - 5, page.Height - 5), Color.White));
            }
        }
    }
}
