using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GarbeNo.Common.Controls
{
	/// <summary>
	/// Summary description for ColorPicker.
	/// </summary>
	public class ColorPicker : System.Windows.Forms.UserControl
	{
		public event EventHandler ColorChanged;

		private ColorDialog colorDialog;
		/// <summary>
		/// Red until a caller assigns Color, and the dialog opens on it the first time.
		/// </summary>
		private Color color = Color.Red;

		private System.ComponentModel.Container components = null;

		public ColorPicker()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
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
			this.colorDialog = new System.Windows.Forms.ColorDialog();
			// 
			// ColorPicker
			// 
			this.Name = "ColorPicker";
		}
		#endregion

		public Color Color
		{
			get
			{
				return color;
			}
			set
			{
				// Assigning the same colour does not repaint or raise ColorChanged.
				if (color != value)
				{
					color = value;
					Invalidate();
					FireColorChanged();
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Fill is inset one pixel each side; the 3D border is drawn over that outer ring.
			using (Brush b = new SolidBrush(color))
			{
				e.Graphics.FillRectangle(b, 1, 1, Width - 2, Height - 2);
			}
			ControlPaint.DrawBorder3D(e.Graphics, 0, 0, Width, Height, Border3DStyle.Bump);
		}

		protected override void OnClick(EventArgs e)
		{
			// Seeds the dialog with the current colour so Cancel leaves it unchanged.
			colorDialog.Color = color;
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				// Goes through the property so the swatch repaints and ColorChanged fires.
				Color = colorDialog.Color;
			}
		}

		private void FireColorChanged()
		{
			if (ColorChanged != null)
			{
				ColorChanged(this, new EventArgs());
			}
		}
	}
}
