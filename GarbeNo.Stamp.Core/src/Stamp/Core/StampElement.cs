using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using GarbeNo.Common.PdfKit;
using TallComponents.PDF;
using TallComponents.PDF.Shapes;

namespace GarbeNo.Stamp.Core {
	/// <summary>
	/// Abstract base for all stamp elements.
	/// </summary>
	public abstract class StampElement : StampChild {
		private StampPosition horizontalPosition;
		private StampPosition verticalPosition;
		private SizeType sizeType = SizeType.ContentRelative;
        private double width = 100;
        private double height = 100;
		/// <summary>
		/// Pages, horizontalPosition and verticalPosition are back-linked to this element in the
		/// constructor and again in each setter, so a replacement object must be reattached before
		/// change notifications fire.
		/// </summary>
		private PageDestination pages;
		private Layer layer;
		private int opacity = 100, rotation, borderWidth;
		private Color borderColor = Color.Black;
		private Color backgroundColor = Color.Transparent;
		private Action action = null;

		/// <summary>
		/// Construct a StampElement.
		/// </summary>
		public StampElement() {
			// Each position and page destination is given this element so it can report its own
			// changes through the element.
			horizontalPosition = new StampPosition(this);
			verticalPosition = new StampPosition(this);
			pages = new PageDestination(this);
		}

		#region Positions and Size

		/// <summary>
		/// The horizontal position of the stamp element.
		/// </summary>
		public StampPosition HorizontalPosition {
			get { return horizontalPosition; }
			set {
				// Reference comparison: assigning the same object again raises no change event and
				// does not reattach it.
				if (horizontalPosition != value) {
					horizontalPosition = value;
					value.SetStampElement(this);
					FireStampChanged();
				}
			}
		}
		/// <summary>
		/// The vertical position of the stamp element.
		/// </summary>
		public StampPosition VerticalPosition {
			get { return verticalPosition; }
			set {
				if (verticalPosition != value) {
					verticalPosition = value;
					value.SetStampElement(this);
					FireStampChanged();
				}
			}
		}
		private Anchor horizontalContentAnchor = Anchor.Centered;
		/// <summary>
		/// Where the content box will be positioned if it is smaller than the stamp box horizontally.
		/// </summary>
		public Anchor HorizontalContentAnchor {
			get { return horizontalContentAnchor; }
			set {
				if (horizontalContentAnchor != value) {
					horizontalContentAnchor = value;
					FireStampChanged();
				}
			}
		}

		private Anchor verticalContentAnchor = Anchor.Centered;
		/// <summary>
		/// Where the content will be positioned if it is smaller than the stamp box vertically.
		/// </summary>
		public Anchor VerticalContentAnchor {
			get { return verticalContentAnchor; }
			set {
				if (verticalContentAnchor != value) {
					verticalContentAnchor = value;
					FireStampChanged();
				}
			}
		}

		/// <summary>
		///  The width of the stamp element, 
		///  absolute, page-relative, content-relative, or fit to page width.
		/// </summary>
		public double Width {
			get { return width; }
			set {
				if (width != value) {
					// A zero or negative width is ignored, yet the change event still fires
					// because the old value differs from the rejected one.
					if (value > 0) {
						width = value;
					}
					FireStampChanged();
				}
			}
		}

		/// <summary>
		/// The height of the stamp element, 
		/// absolute, page-relative, content-relative, or fit to page height.
		/// </summary>
		public double Height {
			get { return height; }
			set {
				if (height != value) {
					// As with Width, a zero or negative height is silently dropped but a change is
					// still reported.
					if (value > 0) {
						height = value;
					}
					FireStampChanged();
				}
			}
		}
		/// <summary>
		/// The SizeType of the stamp element.
		/// </summary>
		public SizeType SizeType {
			get { return sizeType; }
			set {
				if (sizeType != value) {
					sizeType = value;
					FireStampChanged();
				}
			}
		}

		#endregion

		/// <summary>
		/// The pages to which this stamp element will be applied.
		/// </summary>
		public PageDestination Pages {
			get { return pages; }
			set {
				if (pages != value) {
					pages = value;
					value.SetStampElement(this);
					FireStampChanged();
				}
			}
		}

		/// <summary>
		/// Specifies whether the stamp element will be stamped before (under) or after (over) the actual pdf.
		/// </summary>
		public Layer Layer {
			get { return layer; }
			set {
				if (layer != value) {
					layer = value;
					FireStampChanged();
				}
			}
		}

		/// <summary>
		/// The opacity of the stamp element, between 0% (transparent) and 100% (opaque).
		/// </summary>
		public int Opacity {
			get { return opacity; }
			set {
				if (opacity != value) {
					// The range check runs only when the value differs, so setting the current
					// value never throws.
					if (value < 0 || value > 100) throw new ArgumentOutOfRangeException();
					opacity = value;
					FireStampChanged();
				}
			}
		}

		/// <summary>
		/// The rotation angle of the stamp element.
		/// </summary>
		public int Rotation {
			get { return rotation; }
			set {
				if (rotation != value) {
					// Full turns in either direction are allowed, so -360, 0 and 360 are all
					// accepted and look the same.
					if (value < -360 || value > 360) throw new ArgumentOutOfRangeException();
					rotation = value;
					FireStampChanged();
				}
			}
		}

		/// <summary>
		/// The width of the border, a border is only drawn 
		/// if BorderWidth is larger than 0, and/or the BackgroundColor is not transparent.
		/// </summary>
		public int BorderWidth {
			get { return borderWidth; }
			set {
				if (borderWidth != value) {
					if (value < 0) throw new ArgumentOutOfRangeException();
					borderWidth = value;
					FireStampChanged();
				}
			}
		}
		/// <summary>
		/// The color of the border.
		/// </summary>
		[XmlIgnore]
		public Color BorderColor {
			get { return borderColor; }
			set {
				if (borderColor != value) {
					borderColor = value;
					FireStampChanged();
				}
			}
		}
		/// <summary>
		/// The color of the border, in the form "alpha,red,green,blue"
		/// </summary>
		public string BorderColorARGB {
			// Round-trips through FromArgb, e.g. opaque red serialises as "255,255,0,0"; the Color
			// property itself is excluded from XML.
			get { return ToArgb(BorderColor); }
			set { BorderColor = FromArgb(value); }
		}

		/// <summary>
		/// The background color of the box.
		/// </summary>
		[XmlIgnore]
		public Color BackgroundColor {
			get { return backgroundColor; }
			set {
				if (backgroundColor != value) {
					backgroundColor = value;
					FireStampChanged();
				}
			}
		}
		/// <summary>
		/// The background color of the box, in the form "alpha,red,green,blue"
		/// </summary>
		public string BackgroundColorARGB {
			get { return ToArgb(BackgroundColor); }
			set {
				BackgroundColor = FromArgb(value);
			}
		}

		/// <summary>
		/// The action to endure when the stamp is clicked.
		/// </summary>
		public Action Action {
			get { return action; }
			set {
				if (action != value) {
					action = value;
					FireStampChanged();
				}
			}
		}

		/// <summary>
		/// Find the position (top left) of the element in the box that includes borders, background etc.
		/// </summary>
		/// <param name="box">The box to use.</param>
		/// <param name="elementSize">The size of the element.</param>
		/// <returns>The position.</returns>
		protected PointF GetElementPositionInBox(ShapeCollection box, SizeF elementSize) {
			// Horizontal offset of the content inside the box; with a 200 wide box and 120 wide
			// content, Centered gives 40 and RightBottom gives 80.
			float x;
			switch (HorizontalContentAnchor) {
				case Anchor.Centered:
					x = (float)((box.Width - elementSize.Width) / 2);
					break;
				case Anchor.RightBottom:
					x = (float)(box.Width - elementSize.Width);
					break;
				case Anchor.LeftTop:
				default:
					x = 0;
					break;
			}
			float y;
			// Y grows upwards here, so LeftTop puts the content at box height minus content height
			// and RightBottom puts it at 0, the reverse of the horizontal cases.
			switch (VerticalContentAnchor) {
				case Anchor.Centered:
					y = (float)((box.Height - elementSize.Height) / 2);
					break;
				case Anchor.LeftTop:
					y = (float)(box.Height - elementSize.Height);
					break;
				case Anchor.RightBottom:
				default:
					y = 0;
					break;
			}
			return new PointF(x, y);
		}

		/// <summary>
		/// Call this method to stamp the stamp element on a pdf page.
		/// </summary>
		/// <param name="page">The page to stamp.</param>
		/// <param name="vars">The variables to use in content.</param>
		public void ApplyStamp(Page page, ProcessVariables vars) {
			VisualPage visualPage = new VisualPage(page);
			SizeF dstSize = visualPage.VisualSize;
			ShapeCollection box = new ShapeCollection();
			ShapeCollection group = box;
			SizeF boxSize;
			PointF topLeft;
			CalcTopLeftAndSize(visualPage, out boxSize, out topLeft, vars);
			// A zero-sized box, for example from content that failed to load under a
			// content-relative size, adds nothing to the page.
			if (boxSize.Width > 0 && boxSize.Height > 0) {
				box.Width = boxSize.Width;
				box.Height = boxSize.Height;
				// Only the two left corners are rotated: the bottom-left corner gives X, and the Y
				// of both corners is used to convert from top-down layout to the bottom-up PDF
				// page origin.
				PointF[] rotated = new PointF[2];
				rotated[0] = new PointF(0, 0);
				rotated[1] = new PointF(0, boxSize.Height);
				Matrix rt = RotateTopLeftMatrix(boxSize, topLeft);
				rt.TransformPoints(rotated);
				box.X = rotated[1].X;
				// rotated[0].Y + (rotated[1].Y - rotated[0].Y) reduces to rotated[1].Y, so Y is
				// the page height minus the rotated bottom-left Y.
				box.Y = dstSize.Height - (rotated[0].Y + (rotated[1].Y - rotated[0].Y));
				box.Rotation = Rotation;
				// Opacity is mapped from percent onto 0..255, e.g. 50 becomes 127 after
				// truncation.
				box.Opacity = (int)(255 * Opacity / 100.0);

                // only set a border if required
				if (borderWidth > 0 || backgroundColor != Color.Transparent) {
				    RectangleShape frame = new RectangleShape();
				    frame.Dock = DockStyle.Fill;
				    box.Add(frame);
				    // Only the alpha channel is compared, so any colour with zero alpha gets no
				    // fill brush even if its RGB differs from Transparent.
				    if (backgroundColor.A != Color.Transparent.A) {
				        frame.Brush = new TallComponents.PDF.Brushes.SolidBrush((TallComponents.PDF.Colors.Color)backgroundColor);
				    }
				    if (borderWidth > 0) {
				        frame.Pen = new TallComponents.PDF.Pens.Pen((TallComponents.PDF.Colors.Color)borderColor, borderWidth);
				        // With a border the content goes into an inner group inset by the border
				        // width on every side, e.g. a 100 box with border 5 leaves a 90 by 90
				        // content area.
				        group = new ShapeCollection();
				        group.X = borderWidth;
				        group.Y = borderWidth;
				        group.Width = box.Width - borderWidth * 2;
				        group.Height = box.Height - borderWidth * 2;
				        box.Add(group);
				    }
				}
				// Content is added after the frame rectangle so it is drawn on top of the
				// background.
				AddElementToShapes(group, vars);
				switch (layer) {
					case Layer.Overlay:
						visualPage.VisualOverlay.Add(box);
						break;
					case Layer.Underlay:
						visualPage.VisualUnderlay.Add(box);
						break;
					default:
						// Any layer value other than Overlay or Underlay throws after the shapes
						// are built, so nothing reaches the page.
						throw new ArgumentException("Unknown layer");
				}
			}
		}

		/// <summary>
		/// Test whether the stamp element contains the given coordinates.
		/// Will check whether the specified location is within the visible area of the stamp, i.e.
		/// it will take transparency into account.
		/// </summary>
		/// <param name="page">The page to find the coordinates on, used for sizing and determining 
		/// orientation.</param>
		/// <param name="x">X coordinate in the intrinsic coordinate space of the document.</param>
		/// <param name="y">Y coordinate in the intrinsic coordinate space of the document.</param>
		/// <returns>True iff the element contains the coordinates.</returns>
		public bool Contains(Page page, ProcessVariables vars, float x, float y) {
			// The hit test uses the rotated outline from GetElementEdges, so a point inside the
			// unrotated rectangle but outside the rotated one is rejected.
			using (GraphicsPath path = GetElementEdges(page, vars).ToPath()) {
				return path.IsVisible(x, y);
			}
		}

		/// <summary>
		/// Call this method to determine the actual edges of the stamp element on a page.
		/// </summary>
		/// <param name="page">The page to find the element on.</param>
		/// <param name="vars">The variables to use in content.</param>
		/// <returns>The edges of the element location.</returns>
		public Edges GetElementEdges(Page page, ProcessVariables vars) {
			SizeF boxSize;
			PointF topLeft;
			// Uses the same size, position and rotation steps as ApplyStamp so the edges match
			// what is stamped.
			CalcTopLeftAndSize(new VisualPage(page), out boxSize, out topLeft, vars);
			using (Matrix rt = RotateTopLeftMatrix(boxSize, topLeft)) {
				PointF[] sizePoints = SizePoints(boxSize);
				rt.TransformPoints(sizePoints);
				return new Edges(sizePoints);
			}
		}

		internal virtual bool RequiresAllDocumentsLoaded() { return false; }

		/// <summary>
		/// A Matrix that will rotate a given box size around its centre and relocate the coordinates to top left.
		/// </summary>
		/// <param name="boxSize"></param>
		/// <param name="topLeft"></param>
		/// <returns></returns>
		private Matrix RotateTopLeftMatrix(SizeF boxSize, PointF topLeft) {
			// Order matters with Append: move the centre to the origin, rotate, move back, then
			// shift to the top-left position.
			PointF elCenter = new PointF(boxSize.Width / 2, boxSize.Height / 2);
			Matrix rt = new Matrix();
			rt.Translate(-elCenter.X, -elCenter.Y, MatrixOrder.Append);
			rt.Rotate(Rotation, MatrixOrder.Append);
			rt.Translate(elCenter.X, elCenter.Y, MatrixOrder.Append);
			rt.Translate(topLeft.X, topLeft.Y, MatrixOrder.Append);
			return rt;
		}

		/// <summary>
		/// Find the position (top left) of a page by calculating the 
		/// ElementSize, then the offset for the position.
		/// </summary>
		/// <param name="page"></param>
		/// <param name="boxSize"></param>
		/// <param name="topLeft"></param>
		private void CalcTopLeftAndSize(VisualPage page, out SizeF boxSize, out PointF topLeft, ProcessVariables vars) {
			bool isRelative = false;
			boxSize = new SizeF();
			topLeft = new PointF();
			SizeF contentSize = new SizeF();
			SizeF size = page.VisualSize;
			// Content size is only measured for the modes that need it, since measuring may load
			// the source file.
			switch (SizeType) {
				case SizeType.ContentRelative:
				case SizeType.FitToWidth:
				case SizeType.FitToHeight:
					contentSize = GetContentSize(size, page, vars);
					break;
			}
			switch (SizeType) {
				case SizeType.Absolute:
					boxSize.Width = (float)Width;
					boxSize.Height = (float)Height;
					break;
				case SizeType.PageRelative:
					// PageRelative treats Width and Height as percentages of the page, e.g. 50 on
					// a 600 wide page gives 300.
					boxSize.Width = (float)(size.Width * (Width / 100.0));
					boxSize.Height = (float)(size.Height * (Height / 100.0));
					isRelative = true;
					break;
				case SizeType.ContentRelative:
					// ContentRelative scales the content plus a border on both sides, e.g. content
					// 100 with border 5 at 200% gives 220.
					boxSize.Width = (float)((contentSize.Width + BorderWidth * 2) * (Width / 100.0));
					boxSize.Height = (float)((contentSize.Height + BorderWidth * 2) * (Height / 100.0));
					break;
				case SizeType.FitToWidth:
					boxSize.Width = (float)(size.Width * (Width / 100.0));
					// Content with zero width or height makes this ratio zero or infinite, giving
					// a box that is skipped or not finite.
					float wideRatio = (contentSize.Width + BorderWidth * 2) / (contentSize.Height + BorderWidth * 2);
					boxSize.Height = boxSize.Width / wideRatio;
					isRelative = true;
					break;
				case SizeType.FitToHeight:
					boxSize.Height = (float)(size.Height * (Height / 100.0));
					float longRatio = (contentSize.Height + BorderWidth * 2) / (contentSize.Width + BorderWidth*2);
					boxSize.Width = boxSize.Height / longRatio;
					isRelative = true;
					break;
				default:
					throw new ArgumentException("Unknown Width.SizeType");
			}
			SizeF rotatedBox; // size of area occupied by the element after taking rotation into account
			// For rotated page-relative sizes the rotated bounding box is compared with the page;
			// absolute and content-relative sizes are never adjusted here.
			if (Rotation != 0 && isRelative == true) {
				rotatedBox = CalcRotatedBoundingBox(boxSize, Rotation);
				// determine if size is too large for the page
				double xRatio = rotatedBox.Width / size.Width;
				double yRatio = rotatedBox.Height / size.Height;
				// The larger of the two ratios tells how far the rotated footprint overflows the page;
				// a box whose footprint fits keeps its size.
				double ratio = Math.Max(xRatio, yRatio);
				// check for page relative boxes to apply.
				if (SizeType == SizeType.PageRelative && ratio > 1) {
					// determine a downsize ratio
					boxSize.Width = (float)(boxSize.Width / ratio);
					boxSize.Height = (float)(boxSize.Height / ratio);
					rotatedBox = CalcRotatedBoundingBox(boxSize, Rotation);
				}
			} else {
				rotatedBox = boxSize;
			}
			// Positions are computed against the rotated footprint, so anchors align the visible
			// rotated outline rather than the unrotated box.
			// The box turns about its centre, so its top left lies inside the rotated footprint.
			topLeft.X = horizontalPosition.Calculate(size.Width, rotatedBox.Width) + (rotatedBox.Width - boxSize.Width) / 2;
			topLeft.Y = verticalPosition.Calculate(size.Height, rotatedBox.Height) + (rotatedBox.Height - boxSize.Height) / 2;
		}

		/// <summary>
		/// Calculates a size box that will bound an object of a given size after rotation has been applied.
		/// <br/>
		/// The resulting size is what the object will take up around the outside. The resulting width and height 
		/// are guaranteed to be positive (left of boxSize to right of boxSize), but may bear no relation to 
		/// boxSize.Width or boxSize.Height.
		/// </summary>
		/// <param name="boxSize">The size of the box to rotate.</param>
		/// <param name="rotation">The rotation to use. The box will be rotated about it's centre.</param>
		/// <returns>The smallest bounding box that contains the rotated box whose size is specified in boxSize</returns>
		public static SizeF CalcRotatedBoundingBox(SizeF boxSize, float rotation) {
			// Rotating about the origin is enough here: only the spread of the corners matters,
			// not where they end up.
			Matrix m = new Matrix();
			m.Rotate(rotation);
			PointF[] sizePoints = SizePoints(boxSize);
			m.TransformPoints(sizePoints);
			float minx = sizePoints[0].X, maxx = minx;
			float miny = sizePoints[0].Y, maxy = miny;
			for (int i = 1; i < sizePoints.Length; i++) {
				PointF pt = sizePoints[i];
				minx = Math.Min(minx, pt.X);
				maxx = Math.Max(maxx, pt.X);
				miny = Math.Min(miny, pt.Y);
				maxy = Math.Max(maxy, pt.Y);
			}
			// E.g. a 100 by 50 box rotated 90 degrees gives 50 by 100, and rotated 45 degrees
			// about 106 by 106.
			return new SizeF(maxx - minx, maxy - miny);
		}
		private static PointF[] SizePoints(SizeF boxSize) {
			PointF[] corners = new PointF[4];
			corners[0] = new PointF(0,0);
			// The corners are listed in order around the rectangle so the Edges built from them
			// form a closed outline.
			corners[1] = new PointF(0,boxSize.Height);
			corners[2] = new PointF(boxSize.Width,boxSize.Height);
			corners[3] = new PointF(boxSize.Width,0);
			return corners;
		}

		internal void FireStampChanged() {
			FireStampChanged(StampChange.Content);
		}

		/// <summary>
		/// Converts the color to a string in the format alpha,red,green,blue e.g. "255,0,0,255" for opaque red.
		/// </summary>
		/// <param name="c">The colour to convert</param>
		/// <returns>The converted colour.</returns>
		protected static string ToArgb(Color c) {
			return string.Format("{0},{1},{2},{3}", c.A, c.R, c.G, c.B);
		}

		/// <summary>
		/// Inverse of ToArgb.
		/// </summary>
		/// <param name="argb">A string formatted as given by ToArgb.</param>
		/// <returns>The color corresponding to the string.</returns>
		protected static Color FromArgb(string argb) {
			// Expects exactly four comma-separated integers; fewer parts or non-numeric text
			// throw, and values outside 0..255 are rejected by Color.FromArgb.
			string[] c = argb.Split(',');
			int a = int.Parse(c[0]);
			int r = int.Parse(c[1]);
			int g = int.Parse(c[2]);
			int b = int.Parse(c[3]);
			return Color.FromArgb(a, r, g, b);
		}

		/// <summary>
		/// Subclasses copy their source file into the definition so the stamp can be applied
		/// without that file.
		/// </summary>
		internal abstract void EmbedData();

		/// <summary>
		/// Create the pdf component corresponding to this stamp element.
		/// </summary>
		/// <param name="box">The shape collection that will contain the element</param>
		/// <returns>The size used by the element (including border)</returns>
		protected abstract SizeF AddElementToShapes(ShapeCollection box, ProcessVariables vars);

		/// <summary>
		/// Return the size of the contents of the element.
		/// </summary>
		/// <param name="pageSize">The size of the page this will be stamped on - the destination size.</param>
		/// <param name="page">The destination page - the page to be stamped.</param>
		/// <param name="vars">Stamping variables and functions.</param>
		protected abstract SizeF GetContentSize(SizeF pageSize, VisualPage page, ProcessVariables vars);
	}
}
