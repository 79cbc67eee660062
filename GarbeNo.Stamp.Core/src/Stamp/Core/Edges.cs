/*
 * Four corner points of a possibly rotated or skewed quadrilateral, stored by name and converted
 * to and from an array in the fixed order top-left, bottom-left, bottom-right, top-right. The
 * constructor, ToPoints and Initialize share that order, which lets Transform run the corners
 * through a Matrix and write them back, and lets ToPath draw the outline as one closed figure. The
 * segment methods give single-side paths, while Center, Size and the Left/Right/Top/Bottom
 * accessors reduce the corners to a centroid or an axis-aligned bounding box.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GarbeNo.Stamp.Core
{
	public struct Edges
	{
		public PointF TopLeft;
		public PointF BottomLeft;
 
		public PointF TopRight;
		public PointF BottomRight;

		/// <summary>
		/// Expects at least four points in the order above; a shorter array throws
		/// IndexOutOfRangeException.
		/// </summary>
		internal Edges(PointF[] points)
		{
			this.TopLeft = points[0];
			this.BottomLeft = points[1];
			this.BottomRight = points[2];
			this.TopRight = points[3];
		}

		public PointF[] ToPoints() {
			PointF[] points = new PointF[4];
			points[0] = this.TopLeft;
			points[1] = this.BottomLeft;
			points[2] = this.BottomRight;
			points[3] = this.TopRight;
			return points;
		}

		public GraphicsPath ToPath() { 
			GraphicsPath path = new GraphicsPath();
			path.AddLines(ToPoints());
			path.CloseFigure();
			return path;
		}

		/// <summary>
		/// Mutates this struct, so it changes only a variable, not a copy returned from a property
		/// or method.
		/// </summary>
		public void Transform(Matrix matrix) {
			PointF[] points = ToPoints();
			matrix.TransformPoints(points);
			this.Initialize(points);
		}
 
		public GraphicsPath LeftSegment()
		{
			GraphicsPath path = new GraphicsPath();
			path.AddLines(new PointF[2] { this.TopLeft, this.BottomLeft });
			return path;
		}

		public GraphicsPath RightSegment()
		{
			GraphicsPath path = new GraphicsPath();
			path.AddLines(new PointF[2] { this.TopRight, this.BottomRight });
			return path;
		}

		public GraphicsPath TopSegment()
		{
			GraphicsPath path = new GraphicsPath();
			path.AddLines(new PointF[2] { this.TopLeft, this.TopRight });
			return path;
		}

		public GraphicsPath BottomSegment() {
			GraphicsPath path = new GraphicsPath();
			path.AddLines(new PointF[2] { this.BottomLeft, this.BottomRight });
			return path;
		}

		/// <summary>
		/// Mean of the four corners; for a rectangle this is its middle.
		/// </summary>
		public PointF Center()
		{
			float x = (this.TopLeft.X + this.TopRight.X + this.BottomLeft.X + this.BottomRight.X) / 4;
			float y = (this.TopLeft.Y + this.TopRight.Y + this.BottomLeft.Y + this.BottomRight.Y) / 4;
			return new PointF(x, y);
		}
 
		/// <summary>
		/// Bounding box of the corners, so a rotated shape reports more than its side lengths: a 10
		/// by 10 square turned 45 degrees gives about 14.1 by 14.1.
		/// </summary>
		public SizeF Size()
		{
			float minX = Min(this.TopLeft.X, this.TopRight.X, this.BottomLeft.X, this.BottomRight.X);
			float maxX = Max(this.TopLeft.X, this.TopRight.X, this.BottomLeft.X, this.BottomRight.X);
			float minY = Min(this.TopLeft.Y, this.TopRight.Y, this.BottomLeft.Y, this.BottomRight.Y);
			float maxY = Max(this.TopLeft.Y, this.TopRight.Y, this.BottomLeft.Y, this.BottomRight.Y);
			return new SizeF(maxX - minX, maxY - minY);
		}

		public float Left()
		{
			return Min(this.TopLeft.X, this.TopRight.X, this.BottomLeft.X, this.BottomRight.X);
		}  

		public float Right()
		{
			return Max(this.TopLeft.X, this.TopRight.X, this.BottomLeft.X, this.BottomRight.X);
		} 

		public float Top()
		{
			return Min(this.TopLeft.Y, this.TopRight.Y, this.BottomLeft.Y, this.BottomRight.Y);
		} 

		public float Bottom()
		{
			return Max(this.TopLeft.Y, this.TopRight.Y, this.BottomLeft.Y, this.BottomRight.Y);
		}  
 
		private void Initialize(PointF[] points)
		{
			this.TopLeft = points[0];
			this.BottomLeft = points[1];
			this.BottomRight = points[2];
			this.TopRight = points[3];
		}


		private static float Min(float v1, float v2, float v3, float v4)
		{
			return Math.Min(Math.Min(v1, v2), Math.Min(v3, v4));
		}

		private static float Max(float v1, float v2, float v3, float v4)
		{
			return Math.Max(Math.Max(v1, v2), Math.Max(v3, v4));
		}
	}
}
