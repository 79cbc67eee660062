/*
 * Lets the user choose whether a stamp element has a background and which color it uses.
 * CurrentElement loads the element's BackgroundColor into the check box and color picker. Each
 * change to either control goes through SaveColor, which writes the color back to the element and
 * resizes the control. A fully transparent color stands for no background, so the check state is
 * derived from the color's alpha.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls
{
	/// <summary>
	/// Summary description for ElementBackgroundControl.
	/// </summary>
	public class ElementBackgroundControl : System.Windows.Forms.UserControl, IElementControl
	{
		private System.Windows.Forms.GroupBox gbBackground;
		private System.Windows.Forms.CheckBox cbBackground;
		private System.Windows.Forms.Label lbBackgroundColor;
		private GarbeNo.Common.Controls.ColorPicker cpBackground;

		private StampElement current;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Constructs a new ElementBackgroundControl.
		/// </summary>
		public ElementBackgroundControl()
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
			this.gbBackground = new System.Windows.Forms.GroupBox();
			this.cpBackground = new GarbeNo.Common.Controls.ColorPicker();
			this.lbBackgroundColor = new System.Windows.Forms.Label();
			this.cbBackground = new System.Windows.Forms.CheckBox();
			this.gbBackground.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbBackground
			// 
			this.gbBackground.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.cpBackground,
																					   this.lbBackgroundColor,
																					   this.cbBackground});
			this.gbBackground.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbBackground.Location = new System.Drawing.Point(0, 0);
			this.gbBackground.Name = "gbBackground";
			this.gbBackground.Size = new System.Drawing.Size(408, 96);
			this.gbBackground.TabIndex = 10;
			this.gbBackground.TabStop = false;
			this.gbBackground.Text = "Background";
			// 
			// cpBackground
			// 
			this.cpBackground.Color = System.Drawing.Color.Red;
			this.cpBackground.Location = new System.Drawing.Point(16, 64);
			this.cpBackground.Name = "cpBackground";
			this.cpBackground.Size = new System.Drawing.Size(16, 16);
			this.cpBackground.TabIndex = 11;
			this.cpBackground.ColorChanged += new System.EventHandler(this.cpBackground_ColorChanged);
			// 
			// lbBackgroundColor
			// 
			this.lbBackgroundColor.Location = new System.Drawing.Point(16, 48);
			this.lbBackgroundColor.Name = "lbBackgroundColor";
			this.lbBackgroundColor.Size = new System.Drawing.Size(48, 16);
			this.lbBackgroundColor.TabIndex = 10;
			this.lbBackgroundColor.Text = "Color";
			// 
			// cbBackground
			// 
			this.cbBackground.Location = new System.Drawing.Point(16, 24);
			this.cbBackground.Name = "cbBackground";
			this.cbBackground.Size = new System.Drawing.Size(112, 16);
			this.cbBackground.TabIndex = 8;
			this.cbBackground.Text = "Use background";
			this.cbBackground.CheckedChanged += new System.EventHandler(this.cbBackground_CheckedChanged);
			// 
			// ElementBackgroundControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.gbBackground});
			this.Name = "ElementBackgroundControl";
			this.Size = new System.Drawing.Size(408, 96);
			this.gbBackground.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Writes the picked color when the box is checked and Color.Transparent when it is not;
		/// with no element it only updates the layout.
		/// </summary>
		private void SaveColor()
		{
			if (current != null)
			{
				if (cbBackground.Checked)
				{
					current.BackgroundColor = cpBackground.Color;
				}
				else
				{
					current.BackgroundColor = Color.Transparent;
				}
			}
			UpdateEnabledStatus();
		}


		private void UpdateEnabledStatus()
		{
			bool enabled = cbBackground.Checked;
			cpBackground.Enabled = enabled;
			lbBackgroundColor.Enabled = enabled;
			lbBackgroundColor.Visible = enabled;
			// Collapses to 56 pixels when unchecked, hiding the color row; 96 matches the designer
			// size.
			this.Height = enabled ? 96 : 56;
		}

		private void cpBackground_ColorChanged(object sender, System.EventArgs e)
		{
			SaveColor();
		}

		private void cbBackground_CheckedChanged(object sender, System.EventArgs e)
		{
			SaveColor();
		}

		/// <summary>
		/// Gets or sets the element that are edited.
		/// </summary>
		public StampElement CurrentElement
		{
			get	{ return current; }
			set
			{
				// Assigned before the controls are updated, so change events raised by the
				// assignments below write into this element.
				current = value;

				if (value != null)
				{
					Color backgroundColor = value.BackgroundColor;
					// Any color with the same alpha as Color.Transparent counts as no background:
					// alpha 0 leaves the box unchecked and the picker showing its previous color.
					cbBackground.Checked = backgroundColor.A != Color.Transparent.A;
					if (cbBackground.Checked)
					{
						cpBackground.Color = backgroundColor;
					}
					UpdateEnabledStatus();
				}
			}
		}
	}
}
