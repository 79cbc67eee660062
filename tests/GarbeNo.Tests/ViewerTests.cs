/*
 * Drives a real PreviewPageControl, hosted in a shown Form, over a three-page PDF. The
 * PageViewer's private toolbar and mouse handlers are invoked by reflection through EditorTests
 * helpers, and the message loop is pumped until the viewer's page is loaded. Page coordinates are
 * mapped to viewer client pixels, so each drag lands on a known spot of the stamp element. The
 * steps run in order (select, paint, move, deselect, resize, rotate, fit-to-width resize), and
 * each expected value depends on the element state left by the step before.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using GarbeNo.Common.Controls;
using GarbeNo.Stamp.Controls;
using GarbeNo.Stamp.Core;
using TallComponents.PDF.ReaderControls;
using Xunit;

namespace GarbeNo.Tests
{
    /// <summary>PreviewPageControl with its PageViewer on a real document: page strip, selection and dragging.</summary>
    public class ViewerTests
    {
        /// <summary>
        /// Processes window messages every 10 ms until done returns true or 10 seconds pass; on
        /// timeout it returns silently, so the caller's next lookup or assertion is what fails.
        /// </summary>
        private static void Pump(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        [Fact]
        public void PreviewSelectsMovesResizesAndRotatesTheElement()
        {
            // The PDF has three pages, which the page strip count is checked against.
            string pdf = Helpers.MakePdf(Path.Combine(Helpers.TempDir(), "a.pdf"), 3);
            StampDefinition stamp = new StampDefinition();
            // The element spans x 100 to 300 and y 100 to 150 in page units, so its centre is at
            // (200, 125).
            TextStampElement element = ElementTests.Place(new TextStampElement(), 100, 100, 200, 50);
            stamp.Elements.Add(element);

            using (Form form = new Form())
            {
                form.ClientSize = new Size(635, 700);
                PreviewPageControl preview = new PreviewPageControl();
                preview.Dock = DockStyle.Fill;
                form.Controls.Add(preview);
                form.Show();
                // Before a document is open, the toolbar's buttons do nothing.
                PageViewer page = EditorTests.Child<PageViewer>(preview, "previewPage");
                // This click happens before Document is set and only has to complete without
                // throwing.
                EditorTests.Invoke(page, "toolBar_ButtonClick", new ToolBarButtonClickEventArgs(EditorTests.Child<ToolBarButton>(page, "tbbZoomIn")));
                Document document = new Document();
                using (FileStream stream = File.OpenRead(pdf)) document.Open(stream, "");
                preview.Document = document;
                preview.StampDefinition = stamp;
                preview.DocumentInfo = new DocumentInfo(pdf, null);

                PageSelectionViewer strip = EditorTests.Child<PageSelectionViewer>(preview, "pageSelectionViewer");
                Assert.Equal(3, strip.PageCount);
                // PageRectangles and the transformation describe the page only once viewerPage is
                // set, so the coordinate mapping waits for it.
                Pump(() => EditorTests.Child<TallComponents.PDF.Page>(page, "viewerPage") != null);
                PagesViewer viewer = EditorTests.Child<PagesViewer>(page, "viewer");
                // Offsets a page point by the first page rectangle's origin, then applies the
                // document-to-client transform and rounds to whole pixels.
                Func<float, float, Point> client = (x, y) =>
                {
                    PointF[] p = { new PointF(x + viewer.PageRectangles[0].Left, y + viewer.PageRectangles[0].Top) };
                    viewer.DocumentToClientTransformation.TransformPoints(p);
                    return Point.Round(p[0]);
                };
                // Sends one down, one move and one up; equal from and to points act as a plain
                // click.
                Action<Point, Point> drag = (from, to) =>
                {
                    EditorTests.Invoke(page, "viewer_MouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
                    EditorTests.Invoke(page, "viewer_MouseMove", new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
                    EditorTests.Invoke(page, "viewer_MouseUp", new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
                };

                // A click inside selects the element, and its outline is drawn over the page.
                drag(client(200, 125), client(200, 125));
                Assert.Same(element, preview.CurrentElement);
                using (Bitmap shot = new Bitmap(viewer.Width, viewer.Height))
                {
                    // OnPaint is protected, so it is called by reflection to render the viewer
                    // into the bitmap.
                    using (Graphics g = Graphics.FromImage(shot))
                        typeof(Control).GetMethod("OnPaint", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                            .Invoke(viewer, new object[] { new PaintEventArgs(g, viewer.ClientRectangle) });
                    // (200, 100) lies on the element's top edge; a 7 by 3 pixel box around it
                    // tolerates rounding and the outline's width.
                    Point edge = client(200, 100);
                    int dark = 0;
                    for (int dx = -3; dx <= 3; dx++)
                        for (int dy = -1; dy <= 1; dy++)
                            if (shot.GetPixel(edge.X + dx, edge.Y + dy).GetBrightness() < 0.5) dark++;
                    Assert.True(dark > 0, "no outline at " + edge);
                    Point inside = client(200, 125);
                    // The centre stays light, so the element is drawn as an outline rather than a
                    // filled shape.
                    Assert.True(shot.GetPixel(inside.X, inside.Y).GetBrightness() > 0.9);
                }

                // Grabbing inside and moving by (20, 20) shifts the corner from 100 to 120 on both
                // axes.
                drag(client(150, 125), client(170, 145));
                Assert.Equal(120, element.HorizontalPosition.Value, 0);
                Assert.Equal(120, element.VerticalPosition.Value, 0);
                // A click on empty page space selects no element.
                drag(client(500, 700), client(500, 700));
                Assert.Null(preview.CurrentElement);

                // After the move the element spans x 120 to 320, so this grabs the middle of its
                // right edge; 20 units to the right makes the width 200 + 20 = 220.
                drag(client(320, 145), client(340, 145));
                Assert.Equal(220, element.Width, 0);

                // (120, 120) is the moved element's top-left corner; dragging it 200 units down is
                // expected to rotate the element. Only a nonzero angle is checked.
                drag(client(120, 120), client(120, 320));
                Assert.NotEqual(0, element.Rotation);

                // A fit-to-width element is resized in percent of the page width.
                element.Rotation = 0;
                element.Text = "WIDE";
                element.SizeType = GarbeNo.Stamp.Core.SizeType.FitToWidth;
                element.Width = 50;
                Edges edges = element.GetElementEdges(EditorTests.Child<TallComponents.PDF.Page>(page, "viewerPage"), new ProcessVariables(0, 1));
                // Moving the right edge 59.5 page units raises the width from 50 to 60 percent,
                // compared to the nearest whole percent.
                drag(client(edges.Right(), edges.Center().Y), client(edges.Right() + 59.5f, edges.Center().Y));
                Assert.Equal(60, element.Width, 0);
                form.Close();
            }
        }
    }
}
