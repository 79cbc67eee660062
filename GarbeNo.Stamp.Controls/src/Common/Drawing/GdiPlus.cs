/*
 * Draws dotted XOR outlines, both rectangles and polylines, directly through GDI on a GDI+
 * Graphics, and also draws filled resize handles. Each XOR method borrows the device context with
 * GetHdc and creates a dotted white pen. It then switches the raster mode to XOR, selects the pen
 * and the stock hollow brush, and draws. Afterwards it restores the previous pen and brush,
 * deletes the pen and releases the context. Because XOR inverts pixels, drawing the same shape
 * twice erases it, which suits rubber-band feedback while dragging.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace GarbeNo.Common.Drawing {
   internal class GdiPlus {
        
      [DllImport("gdi32.dll")] 
      private static extern int SetROP2 (IntPtr hdc, int enDrawMode); 

      [DllImport("gdi32.dll")] 
      private static extern IntPtr CreatePen (PenStyles enPenStyle, int nWidth, int crColor); 

      [DllImport("gdi32.dll")] 
      private static extern bool DeleteObject (IntPtr hObject); 

      [DllImport("gdi32.dll")] 
      private static extern IntPtr SelectObject (IntPtr hdc, IntPtr hObject); 

      [DllImport("gdi32.dll")] 
      private static extern void Rectangle(IntPtr hdc, int X1, int Y1, int X2, int Y2);

      /// <summary>
      /// Sequential layout matches the Win32 POINT pair of 32-bit integers that Polyline reads.
      /// </summary>
      [StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
      private struct POINT {
         public int x;
         public int y;

         public POINT(int x, int y) {
            this.x = x;
            this.y = y;
         }

         /// <summary>
         /// The cast truncates toward zero, so 3.7 becomes 3 and -3.7 becomes -3.
         /// </summary>
         public POINT(PointF p) {
            this.x = (int)p.X;
            this.y = (int)p.Y;
         }
      };

      [DllImport("gdi32.dll")]
      static extern int Polyline(IntPtr hDC, POINT[] lpPoint, int nCount);

      /// <summary>
      /// Values follow the Win32 pen style codes that CreatePen takes.
      /// </summary>
      private enum PenStyles : int
      {
         PS_SOLID = 0,
         PS_DASH = 1,
         PS_DOT = 2,
         PS_DASHDOT = 3,
         PS_DASHDOTDOT = 4
      }; 

      /// <summary>
      /// Stock-object and raster-mode codes for GetStockObject and SetROP2. WHITE is a COLORREF
      /// with every channel at full.
      /// </summary>
      private const int NULL_BRUSH = 5;
      private const int R2_XORPEN = 7;
      private const int BLACK_PEN = 0; 
      private const int WHITE = 0xFFFFFF;

      [DllImport("gdi32.dll")] 
      private static extern IntPtr GetStockObject(int brStyle); 

      internal static void DrawXORRectangle(Graphics graphics, int X1, int Y1, int X2, int Y2) {
         DrawXORRectangle(graphics, (float)X1, (float)Y1, (float)X2, (float)Y2);
      }

      /// <summary>
      /// Corner coordinates are in world units. Both corners are mapped through the Graphics
      /// transform first, because drawing on the raw device context ignores that transform.
      /// </summary>
      internal static void DrawXORRectangle(Graphics graphics, float X1, float Y1, float X2, float Y2) {
         PointF[] points = new PointF[2];
         points[0] = new PointF(X1, Y1);
         points[1] = new PointF(X2, Y2);
         // The Transform getter returns a copy of the matrix, which the using block disposes. The
         // points array is changed in place.
         using (System.Drawing.Drawing2D.Matrix transform = graphics.Transform) transform.TransformPoints(points);
         IntPtr hDC = graphics.GetHdc();
         // A one pixel dotted white pen. Under R2_XORPEN it inverts the pixels underneath, and
         // drawing again restores them.
         IntPtr hPen = CreatePen(PenStyles.PS_DOT, 1, WHITE); 
         SetROP2 (hDC, R2_XORPEN); 
         IntPtr hOldPen = SelectObject (hDC, hPen); 
         // The hollow stock brush keeps Rectangle from filling the inside, so only the outline is
         // XORed.
         IntPtr hOldBrush = SelectObject (hDC, GetStockObject(NULL_BRUSH));
         Rectangle (
            hDC, 
            (int)points[0].X, 
            (int)points[0].Y, 
            (int)points[1].X, 
            (int)points[1].Y);
         // The old objects are restored before DeleteObject, so the pen is no longer selected into
         // the context when it is deleted.
         SelectObject (hDC, hOldBrush); 
         SelectObject (hDC, hOldPen); 
         DeleteObject(hPen); 
         graphics.ReleaseHdc(hDC);           
      }

      internal static void DrawXORRectangle(Graphics graphics, Rectangle rect) {
         DrawXORRectangle(graphics, rect.Left, rect.Top, rect.Right, rect.Bottom);                     
      }

      internal static void DrawXORRectangle(Graphics graphics, RectangleF rect) {
         DrawXORRectangle(graphics, rect.Left, rect.Top, rect.Right, rect.Bottom);                     
      }

      /// <summary>
      /// Unlike the rectangle methods, this one passes points to GDI without the Graphics
      /// transform, so they must already be in device coordinates. The input is copied into pts
      /// before use.
      /// </summary>
      internal static void DrawXORLines(Graphics graphics, PointF[] points, bool close) {
         PointF[] pts = new PointF[points.Length];
         points.CopyTo(pts, 0);
         IntPtr hDC = graphics.GetHdc();
         IntPtr hPen = CreatePen(PenStyles.PS_DOT, 1, WHITE); 
         SetROP2 (hDC, R2_XORPEN); 
         IntPtr hOldPen = SelectObject (hDC, hPen); 
         IntPtr hOldBrush = SelectObject (hDC, GetStockObject(NULL_BRUSH));
         // Closing repeats the first point at the end. For example, three points with close set
         // give a four-point polyline that returns to the start.
         int nCount = close ? pts.Length + 1 : pts.Length;
         POINT[] pPt = new POINT[nCount];
         for (int i = 0; i < pts.Length; i++) {
            pPt[i] = new POINT(pts[i]);
         }
         if (close) {
            pPt[nCount - 1] = new POINT(pts[0]);
         }
         Polyline(hDC, pPt, nCount);
         SelectObject (hDC, hOldBrush); 
         SelectObject (hDC, hOldPen); 
         DeleteObject(hPen); 
         graphics.ReleaseHdc(hDC);                              
      }

      /// <summary>
      /// Fills eight handles: the four corners and the midpoints of the four edges.
      /// </summary>
      internal static void DrawResizeHandles(Graphics g, Brush brush, RectangleF rect) {
         RectangleF[] rects = new RectangleF[] {
            BoxAround(new PointF(rect.Left, rect.Top)),
            BoxAround(new PointF(rect.Right, rect.Top)),
            BoxAround(new PointF(rect.Left, rect.Bottom)),
            BoxAround(new PointF(rect.Right, rect.Bottom)),
            BoxAround(new PointF(rect.Left + rect.Width/2, rect.Top)),
            BoxAround(new PointF(rect.Left + rect.Width/2, rect.Bottom)),
            BoxAround(new PointF(rect.Left, rect.Top + rect.Height/2)),
            BoxAround(new PointF(rect.Right, rect.Top + rect.Height/2))
                                       };
         g.FillRectangles(brush, rects);
      }

      /// <summary>
      /// Returns a 5-unit square centred on the point. For example, (10, 20) gives x 7.5 and y
      /// 17.5, with a size of 5 by 5.
      /// </summary>
      internal static RectangleF BoxAround(PointF pt) {
         float tolerance = 5;
         return new RectangleF(pt.X - tolerance/2, pt.Y - tolerance/2, tolerance, tolerance);
      }
   }
}
