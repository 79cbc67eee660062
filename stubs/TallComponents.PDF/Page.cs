// Stand-in for TallComponents.PDF (commercial, not available): Page and the plain types of
// TallComponents.PDF, backed by a PDFsharp page.
using System;
using PdfSharp.Pdf;
using TallComponents.PDF.Shapes;

namespace TallComponents.PDF
{
    public enum Orientation { Portrait, Landscape90, Portrait180, Landscape270 }

    public enum PageBoundary { MediaBox, CropBox, TrimBox, BleedBox, ArtBox }

    public enum HorizontalAlignment { Left, Middle, Right }

    public class WrongPasswordException : Exception
    {
        public WrongPasswordException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>A box in PDF points, measured from its bottom-left corner.</summary>
    public class Rectangle
    {
        public Rectangle(double left, double bottom, double width, double height)
        {
            Left = left;
            Bottom = bottom;
            Width = width;
            Height = height;
        }

        public double Left { get; private set; }
        public double Bottom { get; private set; }
        public double Width { get; private set; }
        public double Height { get; private set; }

        internal static Rectangle From(PdfRectangle r)
        {
            return new Rectangle(r.X1, r.Y1, r.Width, r.Height);
        }
    }

    public class Page
    {
        private readonly ShapeCollection overlay = new ShapeCollection();
        private readonly ShapeCollection underlay = new ShapeCollection();

        internal Page(ReaderControls.Document document, PdfPage pdfPage, int index)
        {
            Document = document;
            PdfPage = pdfPage;
            Index = index;
        }

        /// <summary>The owning document is kept, so the page stays usable after the caller drops it.</summary>
        internal ReaderControls.Document Document { get; private set; }
        internal PdfPage PdfPage { get; private set; }
        internal int Index { get; private set; }

        public ShapeCollection Overlay { get { return overlay; } }
        public ShapeCollection Underlay { get { return underlay; } }

        public Rectangle MediaBox { get { return Rectangle.From(PdfPage.MediaBox); } }
        public Rectangle CropBox { get { return PdfPage.HasCropBox ? Rectangle.From(PdfPage.CropBox) : null; } }
        public Rectangle TrimBox { get { return PdfPage.HasTrimBox ? Rectangle.From(PdfPage.TrimBox) : null; } }
        public Rectangle BleedBox { get { return PdfPage.HasBleedBox ? Rectangle.From(PdfPage.BleedBox) : null; } }
        public Rectangle ArtBox { get { return PdfPage.HasArtBox ? Rectangle.From(PdfPage.ArtBox) : null; } }

        public float Width { get { return (float)PdfPage.MediaBox.Width; } }
        public float Height { get { return (float)PdfPage.MediaBox.Height; } }

        /// <summary>
        /// Names the counter-clockwise turn that brings the page upright, which is what the callers'
        /// layers are built for: /Rotate 90 (turned clockwise for display) reads as Landscape270.
        /// </summary>
        public Orientation Orientation
        {
            get
            {
                switch (((PdfPage.Rotate % 360) + 360) % 360)
                {
                    case 90: return Orientation.Landscape270;
                    case 180: return Orientation.Portrait180;
                    case 270: return Orientation.Landscape90;
                    default: return Orientation.Portrait;
                }
            }
        }

        internal Rectangle GetBox(PageBoundary boundary)
        {
            Rectangle box = null;
            switch (boundary)
            {
                case PageBoundary.CropBox: box = CropBox; break;
                case PageBoundary.TrimBox: box = TrimBox; break;
                case PageBoundary.BleedBox: box = BleedBox; break;
                case PageBoundary.ArtBox: box = ArtBox; break;
            }
            return box ?? MediaBox;
        }
    }
}
