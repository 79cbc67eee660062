/*
 * Edits a stamp element's border width and color. CurrentElement loads BorderWidth and BorderColor
 * into the check box, track bar and color picker. Every change to any of them runs SaveBorder,
 * which writes both values back and resizes the control. A width of 0 means no border, so the
 * check box is derived from the width.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls
{
	/// <summary>
	/// Summary description for ElementBorderControl.
	/// </summary>
	public class ElementBorderControl : System.Windows.Forms.UserControl, IElementControl
	{
		private System.Windows.Forms.GroupBox gbBorder;
		private System.Windows.Forms.CheckBox cbBorder;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TrackBar tbBorderWidth;
		private System.Windows.Forms.Label lbBorderColor;
		private GarbeNo.Common.Controls.ColorPicker cpBorder;

		private StampElement current;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Constructs a new ElementBorderControl.
		/// </summary>
		public ElementBorderControl()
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
				if(components != null)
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
			this.gbBorder = new System.Windows.Forms.GroupBox();
			this.cpBorder = new GarbeNo.Common.Controls.ColorPicker();
			this.lbBorderColor = new System.Windows.Forms.Label();
			this.tbBorderWidth = new System.Windows.Forms.TrackBar();
			this.label2 = new System.Windows.Forms.Label();
			this.cbBorder = new System.Windows.Forms.CheckBox();
			this.gbBorder.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbBorderWidth)).BeginInit();
			this.SuspendLayout();
			// 
			// gbBorder
			// 
			this.gbBorder.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.cpBorder,
																				   this.lbBorderColor,
																				   this.tbBorderWidth,
																				   this.label2,
																				   this.cbBorder});
			this.gbBorder.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbBorder.Location = new System.Drawing.Point(0, 0);
			this.gbBorder.Name = "gbBorder";
			this.gbBorder.Size = new System.Drawing.Size(352, 336);
			this.gbBorder.TabIndex = 19;
			this.gbBorder.TabStop = false;
			this.gbBorder.Text = "Border";
			// 
			// cpBorder
			// 
			this.cpBorder.Color = System.Drawing.Color.Red;
			this.cpBorder.Location = new System.Drawing.Point(16, 136);
			this.cpBorder.Name = "cpBorder";
			this.cpBorder.Size = new System.Drawing.Size(16, 16);
			this.cpBorder.TabIndex = 23;
			this.cpBorder.ColorChanged += new System.EventHandler(this.cpBorder_ColorChanged);
			// 
			// lbBorderColor
			// 
			this.lbBorderColor.Location = new System.Drawing.Point(16, 120);
			this.lbBorderColor.Name = "lbBorderColor";
			this.lbBorderColor.Size = new System.Drawing.Size(40, 16);
			this.lbBorderColor.TabIndex = 22;
			this.lbBorderColor.Text = "Color";
			// 
			// tbBorderWidth
			// 
			this.tbBorderWidth.Location = new System.Drawing.Point(8, 72);
			this.tbBorderWidth.Maximum = 50;
			this.tbBorderWidth.Name = "tbBorderWidth";
			this.tbBorderWidth.Size = new System.Drawing.Size(120, 45);
			this.tbBorderWidth.TabIndex = 21;
			this.tbBorderWidth.TickFrequency = 10;
			this.tbBorderWidth.ValueChanged += new System.EventHandler(this.tbBorderWidth_ValueChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 56);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(48, 16);
			this.label2.TabIndex = 20;
			this.label2.Text = "Width";
			// 
			// cbBorder
			// 
			this.cbBorder.Location = new System.Drawing.Point(16, 24);
			this.cbBorder.Name = "cbBorder";
			this.cbBorder.Size = new System.Drawing.Size(136, 16);
			this.cbBorder.TabIndex = 19;
			this.cbBorder.Text = "Use border";
			this.cbBorder.CheckedChanged += new System.EventHandler(this.cbBorder_CheckedChanged);
			// 
			// ElementBorderControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.gbBorder});
			this.Name = "ElementBorderControl";
			this.Size = new System.Drawing.Size(352, 336);
			this.gbBorder.ResumeLayout(false);
			this.gbBorder.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbBorderWidth)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void SaveBorder()
		{
			if (current != null)
			{
				current.BorderColor = cpBorder.Color;
				// Unchecking stores width 0 but keeps the track bar position: with the slider at
				// 12, unchecking saves 0 and rechecking saves 12 again. The color is saved either
				// way.
				current.BorderWidth = cbBorder.Checked ? tbBorderWidth.Value : 0;
			}
			UpdateEnabledStatus();
		}

		private void UpdateEnabledStatus()
		{
			bool enabled = cbBorder.Checked;
			tbBorderWidth.Enabled = enabled;
			cpBorder.Enabled = enabled;
			lbBorderColor.Enabled = enabled;
			// 168 pixels shows the width and color rows; 56 leaves only the check box.
			this.Height = enabled ? 168 : 56;
		}
		private void cbBorder_CheckedChanged(object sender, System.EventArgs e)
		{
			SaveBorder();
		}

		private void tbBorderWidth_ValueChanged(object sender, System.EventArgs e)
		{
			SaveBorder();
		}

		private void cpBorder_ColorChanged(object sender, System.EventArgs e)
		{
			SaveBorder();
		}

		/// <summary>
		/// Gets or sets the element that are being edited.
		/// </summary>
		public StampElement CurrentElement
		{
			get	{ return current; }
			set {
				// Assigned first, so events raised by the assignments below update this element.
				current = value;
				if (value != null)
				{
					int borderWidth = value.BorderWidth;
					Color borderColor = value.BorderColor;
					cbBorder.Checked = borderWidth > 0;
					// The track bar accepts 0 to 50, so a stored width outside that range makes
					// this assignment throw.
					tbBorderWidth.Value = borderWidth;
					cpBorder.Color = borderColor;
					UpdateEnabledStatus();
				}
			}
		}
	}
}
