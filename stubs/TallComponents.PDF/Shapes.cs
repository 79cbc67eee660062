// Stand-in for TallComponents.PDF (commercial, not available): the shapes put on a page's overlay
// or underlay, drawn with PDFsharp when the document is written. Coordinates are PDF points with Y
// growing upwards; a child is placed relative to its parent collection, and rotation is in degrees,
// clockwise about the shape's origin.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text.RegularExpressions;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using TallComponents.PDF.Colors;
using TallComponents.PDF.Fonts;
using Font = TallComponents.PDF.Fonts.Font;

namespace TallComponents.PDF.Shapes
{
    public enum DockStyle { None, Fill }

    public abstract class Shape
    {
        private static readonly XGraphics measure = XGraphics.CreateMeasureContext(
            new XSize(2000, 2000), XGraphicsUnit.Point, XPageDirection.Downwards);

        public double X { get; set; }
        public double Y { get; set; }

        /// <summary>Draws the shape; opacity is 0 to 1 and parent is the size of the collection it is in.</summary>
        internal abstract void Draw(XGraphics gfx, double opacity, XSize parent);

        /// <summary>Moves the origin to (x, y) and turns clockwise by rotation degrees.</summary>
        internal static XMatrix Place(double x, double y, double rotation)
        {
            double radians = rotation * Math.PI / 180;
            double cos = Math.Cos(radians), sin = Math.Sin(radians);
            return new XMatrix(cos, -sin, sin, cos, x, y);
        }

        /// <summary>Turns Y downwards from height, as XGraphics draws text and images.</summary>
        internal static XMatrix FlipDown(double height)
        {
            return new XMatrix(1, 0, 0, -1, 0, height);
        }

        internal static double MeasureWidth(string text, XFont font)
        {
            lock (measure)
            {
                return text.Length == 0 ? 0 : measure.MeasureString(text, font).Width;
            }
        }
    }

    public class ShapeCollection : Shape
    {
        private readonly List<Shape> shapes = new List<Shape>();

        public ShapeCollection()
        {
            Opacity = 255;
        }

        public double Width { get; set; }
        public double Height { get; set; }
        public double Rotation { get; set; }
        /// <summary>0 (transparent) to 255 (opaque), applied to everything in the collection.</summary>
        public int Opacity { get; set; }

        public int Count { get { return shapes.Count; } }

        public void Add(Shape shape)
        {
            shapes.Add(shape);
        }

        public void Clear()
        {
            shapes.Clear();
        }

        /// <summary>Shapes are drawn only when the document is written, so there is nothing to redraw.</summary>
        public void Invalidate()
        {
        }

        internal override void Draw(XGraphics gfx, double opacity, XSize parent)
        {
            XGraphicsState state = gfx.Save();
            gfx.MultiplyTransform(Place(X, Y, Rotation));
            foreach (Shape shape in shapes)
            {
                shape.Draw(gfx, opacity * Opacity / 255.0, new XSize(Width, Height));
            }
            gfx.Restore(state);
        }
    }

    /// <summary>One line of text; (X, Y) is the bottom-left corner of the line.</summary>
    public class TextShape : Shape
    {
        public string Text { get; set; }
        public Font Font { get; set; }
        public double FontSize { get; set; }
        public Colors.Color TextColor { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public double Rotation { get; set; }

        public double Width { get { return MeasureWidth(Text, XFont); } }
        public double Height { get { return XFont.GetHeight(); } }

        private XFont XFont { get { return Font.ToXFont(FontSize, Bold, Italic); } }

        internal override void Draw(XGraphics gfx, double opacity, XSize parent)
        {
            XGraphicsState state = gfx.Save();
            gfx.MultiplyTransform(Place(X, Y, Rotation));
            gfx.MultiplyTransform(FlipDown(Height));
            gfx.DrawString(Text, XFont, new XSolidBrush(TextColor.ToXColor(opacity)), 0, 0, XStringFormats.TopLeft);
            gfx.Restore(state);
        }
    }

    public class Fragment
    {
        public bool PreserveWhiteSpace { get; set; }
        public string Text { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public Font Font { get; set; }
        public double FontSize { get; set; }
        public Colors.Color TextColor { get; set; }

        internal XFont XFont { get { return Font.ToXFont(FontSize, Bold, Italic); } }
    }

    /// <summary>
    /// Text wrapped to Width; (X, Y) is the top-left corner and the lines run downwards. Each
    /// fragment starts on a line of its own.
    /// </summary>
    public class MultilineTextShape : Shape
    {
        private readonly List<Fragment> fragments = new List<Fragment>();

        public List<Fragment> Fragments { get { return fragments; } }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }

        public double MeasuredHeight
        {
            get
            {
                double height = 0;
                foreach (KeyValuePair<Fragment, string> line in Lines())
                {
                    height += line.Key.XFont.GetHeight();
                }
                return height;
            }
        }

        private List<KeyValuePair<Fragment, string>> Lines()
        {
            List<KeyValuePair<Fragment, string>> lines = new List<KeyValuePair<Fragment, string>>();
            foreach (Fragment fragment in fragments)
            {
                XFont font = fragment.XFont;
                string text = fragment.Text.Replace("\r\n", "\n");
                if (!fragment.PreserveWhiteSpace)
                {
                    text = Regex.Replace(text, "[ \t]+", " ");
                }
                foreach (string paragraph in text.Split('\n'))
                {
                    string line = null;
                    foreach (string word in paragraph.Split(' '))
                    {
                        string longer = line == null ? word : line + " " + word;
                        if (line != null && Width > 0 && MeasureWidth(longer, font) > Width)
                        {
                            lines.Add(new KeyValuePair<Fragment, string>(fragment, line));
                            longer = word;
                        }
                        line = longer;
                    }
                    lines.Add(new KeyValuePair<Fragment, string>(fragment, line));
                }
            }
            return lines;
        }

        internal override void Draw(XGraphics gfx, double opacity, XSize parent)
        {
            XGraphicsState state = gfx.Save();
            gfx.MultiplyTransform(new XMatrix(1, 0, 0, -1, X, Y));
            double top = 0;
            foreach (KeyValuePair<Fragment, string> line in Lines())
            {
                XFont font = line.Key.XFont;
                double left = 0;
                if (HorizontalAlignment != HorizontalAlignment.Left)
                {
                    left = Width - MeasureWidth(line.Value, font);
                    if (HorizontalAlignment == HorizontalAlignment.Middle)
                    {
                        left /= 2;
                    }
                }
                gfx.DrawString(line.Value, font, new XSolidBrush(line.Key.TextColor.ToXColor(opacity)), left, top, XStringFormats.TopLeft);
                top += font.GetHeight();
            }
            gfx.Restore(state);
        }
    }

    /// <summary>A picture stretched over Width and Height from (X, Y), its bottom-left corner.</summary>
    public class ImageShape : Shape
    {
        private readonly Bitmap bitmap;

        /// <summary>frame picks the page (or frame) of a multi-frame image.</summary>
        public ImageShape(Bitmap bitmap, int frame)
        {
            FrameDimension dimension = new FrameDimension(bitmap.FrameDimensionsList[0]);
            if (frame > 0 && frame < bitmap.GetFrameCount(dimension))
            {
                bitmap.SelectActiveFrame(dimension, frame);
            }
            this.bitmap = new Bitmap(bitmap);
            Width = bitmap.Width * 72.0 / bitmap.HorizontalResolution;
            Height = bitmap.Height * 72.0 / bitmap.VerticalResolution;
        }

        public double Width { get; set; }
        public double Height { get; set; }

        internal override void Draw(XGraphics gfx, double opacity, XSize parent)
        {
            Bitmap faded = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(faded))
            using (ImageAttributes attributes = new ImageAttributes())
            {
                ColorMatrix matrix = new ColorMatrix();
                matrix.Matrix33 = (float)opacity;
                attributes.SetColorMatrix(matrix);
                g.DrawImage(bitmap, new System.Drawing.Rectangle(0, 0, faded.Width, faded.Height),
                    0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, attributes);
            }
            MemoryStream png = new MemoryStream();
            faded.Save(png, ImageFormat.Png);
            png.Position = 0;
            XGraphicsState state = gfx.Save();
            gfx.MultiplyTransform(new XMatrix(1, 0, 0, -1, X, Y + Height));
            gfx.DrawImage(XImage.FromStream(png), 0, 0, Width, Height);
            gfx.Restore(state);
        }
    }

    /// <summary>
    /// A page of another document, its boundary box drawn into Width and Height from (X, Y), the
    /// bottom-left corner; with keepAspectRatio the page is scaled evenly and centred in the box.
    /// </summary>
    public class PageShape : Shape
    {
        private readonly Page page;
        private readonly bool keepAspectRatio;
        private readonly PageBoundary boundary;

        public PageShape(Page page, double x, double y, double width, double height, bool keepAspectRatio, double rotation, PageBoundary boundary)
        {
            this.page = page;
            this.keepAspectRatio = keepAspectRatio;
            this.boundary = boundary;
            X = x;
            Y = y;
            Width = width;
            Height = height;
            Rotation = rotation;
        }

        public double Width { get; set; }
        public double Height { get; set; }
        public double Rotation { get; set; }

        internal override void Draw(XGraphics gfx, double opacity, XSize parent)
        {
            Rectangle box = page.GetBox(boundary);
            Rectangle media = page.MediaBox;
            double sx = Width / box.Width, sy = Height / box.Height;
            double left = 0, bottom = 0;
            if (keepAspectRatio)
            {
                sx = sy = Math.Min(sx, sy);
                left = (Width - box.Width * sx) / 2;
                bottom = (Height - box.Height * sy) / 2;
            }
            XPdfForm form = XPdfForm.FromStream(new MemoryStream(page.Document.Data));
            form.PageNumber = page.Index + 1;
            XGraphicsState state = gfx.Save();
            gfx.MultiplyTransform(Place(X, Y, Rotation));
            gfx.IntersectClip(new XRect(left, bottom, box.Width * sx, box.Height * sy));
            // The form is the media box; its top-left corner goes where the boundary puts it.
            gfx.MultiplyTransform(new XMatrix(sx, 0, 0, -sy,
                left - (box.Left - media.Left) * sx,
                bottom + (media.Bottom + media.Height - box.Bottom) * sy));
            gfx.DrawImage(form, 0, 0, media.Width, media.Height);
            if (opacity < 1)
            {
                Fade(gfx, opacity);
            }
            gfx.Restore(state);
        }

        /// <summary>
        /// XGraphics draws pages of other documents opaque: this makes the page just drawn a
        /// transparency group and puts a graphics state with the opacity in front of it.
        /// </summary>
        private static void Fade(XGraphics gfx, double opacity)
        {
            PdfDocument document = gfx.PdfPage.Owner;
            PdfExtGState fade = new PdfExtGState(document);
            fade.StrokeAlpha = opacity;
            fade.NonStrokeAlpha = opacity;
            document.Internals.AddObject(fade);
            string name = gfx.PdfPage.Resources.AddExtGState(fade);
            System.Text.StringBuilder content = gfx.Internals.ContentStringBuilder;
            string text = content.ToString();
            int drawn = text.LastIndexOf(" Do");
            int form = text.LastIndexOf('/', drawn);
            PdfDictionary group = new PdfDictionary(document);
            group.Elements.SetName("/S", "/Transparency");
            gfx.PdfPage.Resources.Elements.GetDictionary("/XObject").Elements.GetDictionary(text.Substring(form, drawn - form)).Elements["/Group"] = group;
            content.Insert(form, name + " gs ");
        }
    }

    /// <summary>A rectangle filling its parent collection, stroked inside its edge.</summary>
    public class RectangleShape : Shape
    {
        public DockStyle Dock { get; set; }
        public Brushes.SolidBrush Brush { get; set; }
        public Pens.Pen Pen { get; set; }

        internal override void Draw(XGraphics gfx, double opacity, XSize parent)
        {
            double inset = Pen != null ? Pen.Width / 2 : 0;
            XPen pen = Pen != null ? new XPen(Pen.Color.ToXColor(opacity), Pen.Width) : null;
            XBrush brush = Brush != null ? new XSolidBrush(Brush.Color.ToXColor(opacity)) : null;
            if (pen != null || brush != null)
            {
                gfx.DrawRectangle(pen, brush, X + inset, Y + inset, parent.Width - 2 * inset, parent.Height - 2 * inset);
            }
        }
    }
}
