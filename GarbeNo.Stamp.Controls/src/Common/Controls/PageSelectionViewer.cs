/*
 * Draws a horizontal strip of numbered page icons inside a scrolling panel and lets the user mark
 * pages with the mouse. A BitArray holds one bit per page: a marked page is drawn raised, and an
 * unmarked one is drawn half a page height lower. When an IPageRange is attached, its Matches
 * answers fill the bits. In custom selection mode each click writes the bits back to it as
 * one-based range text such as "1-3,5". UpdateSize scales the icons to the control height and
 * widens the inner panel so AutoScroll can scroll it, and CurrentPageChanged fires whenever the
 * current page changes.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.ComponentModel;

using GarbeNo.Common.Util;

namespace GarbeNo.Common.Controls {

   /// <summary>
   ///  Component that shows pages and allows user to select them.
   /// </summary>
   public class PageSelectionViewer : UserControl {

      /// <summary>
      /// Raised from the CurrentPage setter, so it fires for clicks and for code assignments alike,
      /// but only when the value actually changes.
      /// </summary>
      public event EventHandler CurrentPageChanged;

      #region Component Designer generated code
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private Container components = null;

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing ) {
         if( disposing && components != null ) {
            components.Dispose();
         }
         base.Dispose( disposing );
      }

      private Panel pagesPane;

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent() {
         this.pagesPane = new System.Windows.Forms.Panel();
         this.SuspendLayout();
         // 
         // pagesPane
         // 
         this.pagesPane.Location = new System.Drawing.Point(0, 0);
         this.pagesPane.Name = "pagesPane";
         this.pagesPane.Size = new System.Drawing.Size(488, 100);
         this.pagesPane.TabIndex = 0;
         this.pagesPane.Paint += new System.Windows.Forms.PaintEventHandler(this.pagesPane_Paint);
         this.pagesPane.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pagesPane_MouseDown);
         // 
         // PageSelectionViewer
         // 
         this.AutoScroll = true;
         this.Controls.Add(this.pagesPane);
         this.Name = "PageSelectionViewer";
         this.Size = new System.Drawing.Size(488, 112);
         this.ResumeLayout(false);

      }
      #endregion

      /// <summary>
      /// Page geometry. UpdateSize recomputes pageWidth, pageHeight and padding from the control
      /// height, so these starting values only hold until its first call.
      /// </summary>
      private int pageCount = 50;
      private int pageWidth = 30;
      private int pageHeight = 50;
      private Point padding = new Point(10, 5);
      /// <summary>
      /// One bit per page, true for a marked page. Its length must equal pageCount, because
      /// GetPageRectangle indexes it for every page that is drawn or hit-tested.
      /// </summary>
      private BitArray selection;
      private int currentPage;
      private IPageRange destination = null;
      /// <summary>
      /// customSelection decides whether clicks toggle pages, and it is copied from
      /// forceCustomSelection only inside UpdateSelection.
      /// </summary>
      private bool customSelection = false;
      private bool forceCustomSelection = false;

      public PageSelectionViewer() {
         InitializeComponent();
         // The bits must exist before UpdateSize runs and before any paint, because both index
         // them for each page.
         selection = new BitArray(pageCount, false);
         this.UpdateSize();
      }

      public IPageRange PageRange {
         get {
            return destination;
         }
         set {
            if (destination != value) {
               destination = value;
               // Pulls the selection from the new range at once. Assigning the same instance again
               // does nothing.
               UpdateSelection();
            }
         }
      }

      public int PageCount {
         get {
            return pageCount;
         }
         set {
            if (pageCount != value) {
               pageCount = value;
               // A fresh array starts all false, so earlier marks are dropped before
               // UpdateSelection refills them from the range, if one is set.
               selection = new BitArray(pageCount);
               UpdateSelection();
               UpdateSize();
            }
         }
      }

      public int CurrentPage {
         get {
            return currentPage;
         }
         set {
            if (currentPage != value) {
               currentPage = value;
               // Passing true also invalidates the inner panel, whose Paint handler does the
               // drawing.
               base.Invalidate(true);
               FireCurrentPageChanged();
            }
         }
      }

      public bool CustomSelection {
         get {
            // Returns the requested flag, not the active one. A new value only takes effect when
            // UpdateSelection next runs, which happens on a change of PageRange or PageCount.
            return forceCustomSelection;
         }
         set {
            forceCustomSelection = value;
         }
      }

      private void pagesPane_Paint(object sender, PaintEventArgs e) {
         Pen pageBorder = Pens.Gray;
         Pen pageBorderCurrent = Pens.Black;
         Brush pageNumberBrush = Brushes.Gray;
         Brush pageNumberBrushCurrent = Brushes.Black;
         StringFormat stringFormat = new StringFormat();
         stringFormat.Alignment = StringAlignment.Center;
         stringFormat.LineAlignment = StringAlignment.Center;
         System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
         Point p1 = Point.Empty, p2 = Point.Empty, p3 = Point.Empty;
         // Only pages whose rectangle meets the clip rectangle are drawn, so scrolling repaints
         // just the exposed part of the strip.
         for (int i = 0; i < pageCount; i++) {
            Rectangle pageRectangle = GetPageRectangle(i);
            if (e.ClipRectangle.IntersectsWith(pageRectangle)) {
               Pen pen = i == currentPage ? pageBorderCurrent : pageBorder;
               Brush brush = i == currentPage ? pageNumberBrushCurrent : pageNumberBrush;
               // p1, p2 and p3 cut a folded corner a third of the width wide off the top right.
               // With a width of 45, p1 lies 15 pixels left of the right edge and p2 lies 15
               // pixels below the top.
               p1.X = pageRectangle.Right - pageRectangle.Width / 3;
               p1.Y = pageRectangle.Top;
               p2.X = pageRectangle.Right;
               p2.Y = pageRectangle.Top + pageRectangle.Width / 3;
               p3.X = p1.X;
               p3.Y = p2.Y;
               gp.Reset();
               // GraphicsPath joins consecutive lines, so these three segments form the page
               // outline with the corner cut off. The triangle drawn next fills the fold.
               gp.AddLine(pageRectangle.Location, p1);
               gp.AddLine(p2, new Point(pageRectangle.Right, pageRectangle.Bottom));
               gp.AddLine(new Point(pageRectangle.Left, pageRectangle.Bottom), pageRectangle.Location);
               e.Graphics.FillPath(Brushes.White, gp);
               e.Graphics.DrawPath(pen, gp);
               gp.Reset();
               gp.AddLines(new Point[] {p1, p2, p3, p1});
               e.Graphics.FillPath(Brushes.LightGray, gp);
               e.Graphics.DrawPath(pen, gp);
               RectangleF pageLayout = new RectangleF(pageRectangle.Left, pageRectangle.Top, pageRectangle.Width, pageRectangle.Height);
               // Labels are one-based, while indexes are zero-based.
               int page = i + 1;
               e.Graphics.DrawString(page.ToString(), this.Font, brush, pageLayout, stringFormat);
            }
         }
         gp.Dispose();
         stringFormat.Dispose();
      }

      private void pagesPane_MouseDown(object sender, MouseEventArgs e) {
         // Clicks in the gaps between pages give -1 and are ignored.
         int index = GetPageIndex(new Point(e.X, e.Y));
         if (index >= 0) {
            PageClick(index);
         }
      }

      /// <summary>
      /// With Shift held, the pages from the lower index up to and including the higher index copy
      /// the clicked page's new state, whichever side of the current page the click is on.
      /// </summary>
      private void PageClick(int index) {
         if (customSelection) {
            bool shiftPressed = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
            // The clicked page flips first, so the Shift range below copies its new state.
            selection[index] = !selection[index];
            if (shiftPressed && (CurrentPage != index)) {
               int start = Math.Min(index, CurrentPage);
               int end = Math.Max(index, CurrentPage);
               for (int i = start; i <= end; i++) {
                  selection[i] = selection[index];
               }
            }
            base.Invalidate(true);
            // Writes the whole selection back as rebuilt range text, not just the page that
            // changed.
            if (destination != null) {
               destination.Range = CustomRange;
            }
         }
         // This runs outside the custom branch, so a click always moves the current page, even
         // when marking is off.
         CurrentPage = index;
      }

      private int GetPageIndex(Point p) {
         // Integer division finds the column that the point falls in. The rectangle test then
         // rejects gaps and the empty space above or below a raised or lowered page. With padding
         // 10 and width 30, X 55 gives column 1, whose page spans 50 to 80 and contains it. X 45
         // gives column 0, which spans 10 to 40, so the result is -1.
         int index = (p.X - padding.X) / (pageWidth + padding.X);
         if (index >= 0 && index < pageCount) {
            if (GetPageRectangle(index).Contains(p)) {
               return index;
            }
         }
         return -1;
      }

      private Rectangle GetPageRectangle(int index) {
         bool isSelected = selection[index];
         int x = padding.X + index * (pageWidth + padding.X);
         // Marked pages sit at the top and unmarked ones half a page lower, which is how the
         // selection is shown.
         int y = isSelected ? padding.Y : padding.Y + pageHeight / 2;
         return new Rectangle(x, y, pageWidth, pageHeight);
      }

      private void UpdateSize() {
         // The second pass re-reads ClientRectangle.Height after the panel width changes. With
         // AutoScroll, a new width can show or hide the horizontal scroll bar and so change the
         // client height.
         for (int i = 0; i < 2; i++) {
            pagesPane.Height = ClientRectangle.Height;

            padding.X = padding.Y = pagesPane.Height / 10;

            // For a client height of 112, padding is 11 and pageHeight is (112 - 22) / 3 * 2 = 60.
            // That gives pageWidth 45 and, with 50 pages, a panel width of 22 + 50 * 56 = 2822.
            // The two-thirds height leaves room for the half-page drop: an unmarked page ends at
            // 101.
            pageHeight = (pagesPane.Height - padding.Y * 2) / 3 * 2;
            pageWidth = pageHeight * 3 / 4;

            int width = padding.X * 2 + pageCount * (padding.X + pageWidth);

            pagesPane.Width = width;
         }
      }

      protected override void OnSizeChanged(EventArgs e) {
         base.OnSizeChanged(e);
         UpdateSize();
         base.Invalidate(true);         
      }


      protected void UpdateSelection() {
         // The active mode is set even when no range is attached, before the check below.
         customSelection = forceCustomSelection;

         if (destination != null) {
            bool repaintNeeded = false;
            for (int i = 0; i < PageCount; i++) {
               // Indexes passed to Matches are zero-based, with the total page count passed
               // alongside.
               bool isSelected = destination.Matches(i, PageCount);
               if (selection[i] != isSelected) {
                  selection[i] = isSelected;
                  repaintNeeded = true;
               }
            }
            if (repaintNeeded) {
               base.Invalidate(true);
            }
         }
      }

      /// <summary>
      /// Collapses runs of marked pages into one-based text. With six pages and bits 0, 1, 2 and 4
      /// set it yields "1-3,5", and with no bits set it yields an empty string.
      /// </summary>
      private string CustomRange {
         get {
            StringBuilder sb = new StringBuilder();                       
            int startSel = -1;
            for (int i = 0; i < PageCount; i++) {
               if (selection[i]) {
                  if (startSel < 0) {
                     startSel = i;
                  }
               } else {
                  if (startSel >= 0) {
                     EndRange(sb, startSel, i -1);
                     startSel = -1;
                  }
               }
            }
            // Closes a run that reaches the last page, which the loop itself never ends.
            if (startSel >= 0) {
               EndRange(sb, startSel, PageCount - 1);
            }
            return sb.ToString();            
         }
      }

      /// <summary>
      /// Appends one run, with a comma before every run but the first. A single page is written
      /// without a dash.
      /// </summary>
      private static void EndRange(StringBuilder sb, int startSel, int endSel) {
         if (sb.Length > 0) {
            sb.Append(',');
         }
         sb.Append(startSel + 1);
         if (startSel != endSel) {
            sb.Append('-');
            sb.Append(endSel + 1);
         }
      }

      private void FireCurrentPageChanged() {
         if (CurrentPageChanged != null) {
            CurrentPageChanged(this, new EventArgs());
         }
      }

   }
}
