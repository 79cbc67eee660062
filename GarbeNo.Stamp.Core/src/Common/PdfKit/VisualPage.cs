/*
 * Wraps a PDF page to give drawing layers laid out over the page as it is viewed rather than as it
 * is stored. Each of the overlay and underlay is created on first access, added once to the page's
 * Overlay or Underlay, then cached, so later reads return the same collection. Each layer is
 * placed and rotated over the viewer box (media box cut to the crop box) according to the page
 * orientation.
 */
#region Using directives

using System;
using System.Drawing;

using TallComponents.PDF;
using TallComponents.PDF.Shapes;

using Rectangle = TallComponents.PDF.Rectangle;

#endregion

namespace GarbeNo.Common.PdfKit
{
    public class VisualPage
    {
        private readonly Page page;

        /// <summary>
        /// Null until the matching property is first read; after that, the instance already added
        /// to the page, so creating another would add a second layer.
        /// </summary>
        private ShapeCollection overlay;
        private ShapeCollection underlay;

        public VisualPage(Page page)
        {
            this.page = page;
        }

        public Page Page
        {
            get
            {
                return this.page;
            }
        }

        public ShapeCollection VisualOverlay
        {
            get
            {
                if (this.overlay == null)
                {
                    this.overlay = CreateVisualLayer();
                    this.page.Overlay.Add(this.overlay);
                }

                return this.overlay;
            }
        }

        public ShapeCollection VisualUnderlay
        {
            get
            {
                if (this.underlay == null)
                {
                    this.underlay = CreateVisualLayer();
                    this.page.Underlay.Add(this.underlay);
                }

                return this.underlay;
            }
        }

        /// <summary>
        /// Viewer box size with width and height swapped for landscape, e.g. a 612x792 box on
        /// Landscape90 gives 792x612; any other orientation throws ArgumentException.
        /// </summary>
        public SizeF VisualSize
        {
            get
            {
                // always crash on non-existing orientation
                Rectangle box = ViewerBox;
                switch (this.page.Orientation)
                {
                    case Orientation.Portrait:
                    case Orientation.Portrait180:
                        return new SizeF((float)box.Width, (float)box.Height);

                    case Orientation.Landscape90:
                    case Orientation.Landscape270:
                        return new SizeF((float)box.Height, (float)box.Width);

                    default:
                        throw new ArgumentException("Unknown page orientation " + this.page.Orientation);
                }
            }
        }

        /// <summary>
        /// Starts the layer at the box's bottom-left corner, then swaps the dimensions and moves
        /// the origin for rotated pages.
        /// </summary>
        private ShapeCollection CreateVisualLayer()
        {
            ShapeCollection layer = new ShapeCollection();

            Rectangle viewerBox = ViewerBox;
            layer.X = viewerBox.Left;
            layer.Y = viewerBox.Bottom;

            switch (this.page.Orientation)
            {
                case Orientation.Portrait:
                    layer.Width = viewerBox.Width;
                    layer.Height = viewerBox.Height;
                    break;

                case Orientation.Landscape90:
                    // Example: a 612x792 box at the origin gives a 792x612 layer with Y raised to
                    // 792, rotated 90.
                    layer.Width = viewerBox.Height;
                    layer.Height = viewerBox.Width;
                    layer.Y += layer.Width;
                    layer.Rotation = 90.0;
                    break;

                case Orientation.Portrait180:
                    layer.Width = viewerBox.Width;
                    layer.Height = viewerBox.Height;
                    layer.Rotation = 180.0;
                    // For 180 the origin moves to the opposite (top-right) corner of the box.
                    layer.X += layer.Width;
                    layer.Y += layer.Height;
                    break;

                case Orientation.Landscape270:
                    layer.Width = viewerBox.Height;
                    layer.Height = viewerBox.Width;
                    // Moves X by the layer height, which is the box width.
                    layer.X += layer.Height;
                    layer.Rotation = 270.0;
                    break;
            }

            return layer;
        }

        /// <summary>
        /// Intersection of media box and crop box, e.g. media 0,0,612,792 and crop 50,50,600,800
        /// give left 50, bottom 50, width 562, height 742; without a crop box the media box is
        /// returned unchanged.
        /// </summary>
        private Rectangle ViewerBox
        {
            get
            {
                Rectangle mediaBox = page.MediaBox;
                Rectangle cropBox = page.CropBox;
                if (cropBox != null)
                {
                    double mediaRight = mediaBox.Left + mediaBox.Width;
                    double mediaTop = mediaBox.Bottom + mediaBox.Height;
                    double cropRight = cropBox.Left + cropBox.Width;
                    double cropTop = cropBox.Bottom + cropBox.Height;
                    double left = Math.Max(mediaBox.Left, cropBox.Left);
                    double bottom = Math.Max(mediaBox.Bottom, cropBox.Bottom);
                    double right = Math.Min(mediaRight, cropRight);
                    double top = Math.Min(mediaTop, cropTop);

                    return new Rectangle(left, bottom, right - left, top - bottom);
                }
                else
                {
                    return mediaBox;
                }
            }
        }
    }
}
