/*
 * Draws a titled box: a title strip on top and a body panel whose background colour shows through
 * its padding as a border around the inner panel that subclasses fill. The title strip paints a
 * chamfered shape behind a transparent title label. Subclasses override UpdateInnerPane to rebuild
 * their content and report its height through InnerHeight, which resizes the whole control.
 * UpdateInnerPane runs each time the control becomes visible.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace GarbeNo.Common.Controls
{
	public class CommonTasksPaneBox : UserControl
	{
		private IContainer components;
		
	    private Panel topPane;
		private Panel fillPane;
		private Panel innerPane;
		private Label lbText;

		/// <summary>
		/// Used only to fill the title strip's shape, not the body.
		/// </summary>
		private Color backgroundColor	= Color.LightCyan;
		private Color titleColor	= Color.Black;
		private int borderSize	= 1;
		protected ToolTip toolTip;
		

		public CommonTasksPaneBox() {
            InitializeComponent();
		}

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.topPane = new System.Windows.Forms.Panel();
			this.lbText = new System.Windows.Forms.Label();
			this.fillPane = new System.Windows.Forms.Panel();
			this.innerPane = new System.Windows.Forms.Panel();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.topPane.SuspendLayout();
			this.fillPane.SuspendLayout();
			this.SuspendLayout();
			// 
			// topPane
			// 
			this.topPane.Controls.Add(this.lbText);
			this.topPane.Dock = System.Windows.Forms.DockStyle.Top;
			this.topPane.Location = new System.Drawing.Point(0, 0);
			this.topPane.Name = "topPane";
			this.topPane.Size = new System.Drawing.Size(288, 24);
			this.topPane.TabIndex = 1;
			this.topPane.Paint += new System.Windows.Forms.PaintEventHandler(this.topPane_Paint);
			// 
			// lbText
			// 
			this.lbText.BackColor = System.Drawing.Color.Transparent;
			this.lbText.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lbText.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lbText.Location = new System.Drawing.Point(0, 0);
			this.lbText.Name = "lbText";
			this.lbText.Size = new System.Drawing.Size(288, 24);
			this.lbText.TabIndex = 0;
			this.lbText.Text = "label1";
			this.lbText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// fillPane
			// 
			this.fillPane.Controls.Add(this.innerPane);
			this.fillPane.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fillPane.Location = new System.Drawing.Point(0, 24);
			this.fillPane.Name = "fillPane";
			this.fillPane.Padding = new System.Windows.Forms.Padding(1, 0, 1, 1);
			this.fillPane.Size = new System.Drawing.Size(288, 232);
			this.fillPane.TabIndex = 2;
			// 
			// innerPane
			// 
			this.innerPane.Dock = System.Windows.Forms.DockStyle.Fill;
			this.innerPane.Location = new System.Drawing.Point(1, 0);
			this.innerPane.Name = "innerPane";
			this.innerPane.Size = new System.Drawing.Size(286, 231);
			this.innerPane.TabIndex = 0;
			// 
			// CommonTasksPaneBox
			// 
			this.Controls.Add(this.fillPane);
			this.Controls.Add(this.topPane);
			this.Name = "CommonTasksPaneBox";
			this.Size = new System.Drawing.Size(288, 256);
			this.VisibleChanged += new System.EventHandler(this.CommonTasksPaneBox_VisibleChanged);
			this.topPane.ResumeLayout(false);
			this.fillPane.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public string Title {
			get {
				return lbText.Text;
			}
			set {
				lbText.Text = value;
			}
		}

		public Font TitleFont {
			get {
				return lbText.Font;
			}
			set {
				lbText.Font = value;
			}
		}

		public Image TitleImage {
			get {
				return lbText.Image;
			}
			set {
				lbText.Image = value;
			}
		}

		/// <summary>
		/// Also the pen colour of the title outline.
		/// </summary>
		public Color BorderColor {
			get {
				return fillPane.BackColor;
			}
			set {
				fillPane.BackColor = value;
			}
		}

		public int BorderSize {
			get {
				return borderSize;
			}
			set {
				// Padding is set on the left, right and bottom only, so the inner panel stays
				// flush against the title strip. Invalidate(true) repaints child controls, so the
				// title outline redraws at the new width.
				if(borderSize != value) {
					borderSize = value;
					fillPane.DockPadding.Left = value;
					fillPane.DockPadding.Right = value;
					fillPane.DockPadding.Bottom = value;
										
					Invalidate(true);
				}
			}
		}

		public Color BackgroundColor {
			get {
				return backgroundColor;
			}
			set {
				backgroundColor = value;
				Invalidate(true);
			}
		}

		public Color TitleColor {
			get {
				return lbText.ForeColor;
			}
			set {
				lbText.ForeColor = value;
			}
		}

		public Color InnerColor {
			get {
				return innerPane.BackColor;
			}
			set {
				innerPane.BackColor = value;
			}
		}

		private bool collapse = false;
		public bool Collapse {
			get {
				return collapse;
			}
			// Setting true drops the height to 0 at once. Setting false restores no height until
			// InnerHeight is set again.
			set {
				collapse = value;
				if(value) {
					Height = 0;
				}
			}
		}

		private void topPane_Paint(object sender, PaintEventArgs e) {
			GraphicsPath path = new GraphicsPath();
			int xt = 2;
			int width = topPane.Width;
			int height = topPane.Height;
			
			// With width 288 and border 1, the lines join into a path from (0,2) to (2,0), across
			// to (285,0), down the corner to (287,2), then to (287,23) and along the bottom to
			// (0,23).
			path.AddLine(0,xt,xt,0);
			path.AddLine(width-xt-borderSize,0,width-borderSize,xt);
			path.AddLine(topPane.Width-borderSize, topPane.Height-borderSize, 0, topPane.Height-borderSize);

			using(Brush brush = new SolidBrush(backgroundColor)) {
				e.Graphics.FillPath(brush, path);
			}
			if(borderSize > 0) {
				using(Pen pen = new Pen(BorderColor, borderSize)) {
					e.Graphics.DrawPath(pen, path);
				}
			}
			path.Dispose();
		}

		protected Panel InnerPane {
			get {
				return innerPane;
			}
		}

		protected int InnerHeight {
			set {
				if(collapse) {
					Height = 0;
				}
				else {
					// Values below 10 are raised to 10. With fillPane.Top 24, innerPane.Top 0,
					// value 21 and paddings 0 top and 1 bottom, the height is 24 + 0 + 21 + 0 + 1
					// = 46.
					SetBounds(Left,Top,Width, fillPane.Top + innerPane.Top + System.Math.Max(value,10) + fillPane.DockPadding.Top + fillPane.DockPadding.Bottom);
				}

				Invalidate(true);
			}
		}

		/// <summary>
		/// The base box has no content, so this does nothing.
		/// </summary>
		internal virtual void UpdateInnerPane() {
		}

		private void CommonTasksPaneBox_VisibleChanged(object sender, EventArgs e) {
			if(Visible) {
				// Rows are laid out against the inner panel's width at the moment the control is
				// shown.
				UpdateInnerPane();
			}
		}
	}

}
