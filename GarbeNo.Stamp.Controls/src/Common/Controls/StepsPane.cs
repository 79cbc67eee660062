/*
 * Paints a horizontal gradient band with a row of numbered circles, one per step, spread evenly
 * across the width. The usable width is the control width minus LeftSpace, RightSpace and the
 * image widths of LeftImages and RightImages, and each step gets an equal slice of it. Every
 * property setter stores its value and invalidates, so the next OnPaint picks up the change.
 * Nothing is cached between paints.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace GarbeNo.Common.Controls {
   public class StepsPane : System.Windows.Forms.Panel {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.Container components = null;

      public StepsPane() {
         // This call is required by the Windows.Forms Designer.
         InitializeComponent();
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing) {
         if( disposing )
            if (components != null) 
               components.Dispose();
         base.Dispose( disposing );
      }

      #region Component Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent() {
         this.BackColor = System.Drawing.SystemColors.Control;
         this.Name = "StepsPane";
         this.Size = new System.Drawing.Size(352, 150);
      }
      #endregion

      /// <summary>
      /// Starts empty so OnPaint can read its Length before Steps is first assigned.
      /// </summary>
      private Step[] steps = new Step[0];
      private int selectedStep = -1;
      /// <summary>
      /// The left and right ends of the horizontal background gradient.
      /// </summary>
      private Color color1 = Color.White;
      private Color color2 = Color.Black;
      private ImageList leftImages;
      private ImageList rightImages;
      private int leftSpace;
      private int rightSpace;

      /// <summary>
      /// OnPaint covers the whole client area with the gradient, so the default background fill
      /// would only be painted over.
      /// </summary>
      protected override void OnPaintBackground(PaintEventArgs pevent) {
         // Do not paint background
      }
		
      protected override void OnPaint(PaintEventArgs e) {
         Rectangle r = new Rectangle(0, 0, this.Width, this.Height);
         // A gradient brush can't be made from an empty rectangle, and there is nothing to fill.
         if (!r.IsEmpty) {
            using ( LinearGradientBrush br = new LinearGradientBrush(r, color1, color2, LinearGradientMode.Horizontal) ) 
            {
               e.Graphics.FillRectangle(br, r);
            }
         }
         int nSteps = steps.Length;
         if (nSteps > 0) {
            // Example: a width of 352 with no spaces, no images and four steps gives slices of 88.
            // A left image also costs a 3-pixel gap beyond its own width.
            int width = this.Width - (LeftSpace + RightSpace);
            int leftIndent = 0;
            if (LeftImages != null) {
               Size imageSize = LeftImages.ImageSize;
               leftIndent = imageSize.Width + 3;
               width -= leftIndent;
            }
            if (RightImages != null) {
               width -= RightImages.ImageSize.Width;
            }
            // This is integer division, so leftover pixels stay unused at the right end.
            int stepSize = width / nSteps;
            Brush textBrush = Brushes.Black;
            for (int i = 0; i < nSteps; i++) {
               // Each step is handed this pane on every paint.
               steps[i].SetControl(this);
               float x = LeftSpace + leftIndent + stepSize * i;
               // Circles take 80% of the height, sit 10% down, and are centred in their slice. For
               // a height of 40 and slices of 88, the first circle is 32 wide at x 28, y 4. The
               // centring offset is computed in integers before it is added to x.
               int ellipseSize = (int)(Height * 0.8f);
               int ex = (int)(x + (stepSize - ellipseSize) / 2);
               int ey = (int)(Height * 0.1);
               e.Graphics.DrawEllipse(Pens.White, ex, ey, ellipseSize, ellipseSize);
               String number = String.Format("{0}", i + 1);

               // Measure string.
               SizeF stringSize = e.Graphics.MeasureString(number, Font, stepSize);

               // The text is measured against the slice width, so a long label wraps there. It is
               // then centred over the circle horizontally and over the control height vertically.
               float stringX = ex + (ellipseSize - stringSize.Width) / 2;
               float stringY = (Height / 2) - (stringSize.Height / 2);
               RectangleF textBounds = new RectangleF(new PointF(stringX, stringY), stringSize);
               e.Graphics.DrawString(number, Font, textBrush, textBounds);
            }
         }            
         base.OnPaint(e);
      }
		
      /// <summary>
      /// The layout depends on the size throughout, so any resize repaints everything.
      /// </summary>
      protected override void OnSizeChanged(EventArgs e) {
         base.OnSizeChanged (e);
         Invalidate(true);
      }

      public Step[] Steps {
         get {
            return steps;
         }		
         set {
            steps = value;
            Invalidate(true);
         }
      }			

      public int SelectedStep {
         get {
            return selectedStep;
         }
         set {
            selectedStep = value;
            Invalidate(true);
         }
      }

      public ImageList LeftImages {
         get {
            return leftImages;
         }
         set {
            leftImages = value;
            Invalidate(true);
         }
      }

      public ImageList RightImages {
         get {
            return rightImages;
         }
         set {
            rightImages = value;
            Invalidate(true);
         }
      }

      public int LeftSpace {
         get {
            return leftSpace;
         }
         set {
            leftSpace = value;
            Invalidate(true);
         }
      }

      public int RightSpace {
         get {
            return rightSpace;
         }
         set {
            rightSpace = value;
            Invalidate(true);
         }
      }

      public Color Color1 {
         get {
            return color1;
         }
         set {
            color1 = value;
            Invalidate(true);
         }
      }

      public Color Color2 {
         get {
            return color2;
         }
         set {
            color2 = value;
            Invalidate(true);
         }
      }

   }
}
