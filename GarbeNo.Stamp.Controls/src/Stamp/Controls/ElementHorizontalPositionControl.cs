/*
 * Lets a user pick a stamp element's horizontal anchor from three radio buttons and keeps the
 * buttons in step with the element. Assigning CurrentElement stores the element and ticks the
 * button that matches its HorizontalPosition.Anchor. Each button's CheckedChanged handler writes
 * its anchor back to HorizontalPosition. The handlers do nothing while no element is set.
 */
using System;

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls
{
	public class ElementHorizontalPositionControl : System.Windows.Forms.UserControl, IElementControl
	{
		private StampElement element = null;
		private System.Windows.Forms.GroupBox gbPosition;
		private System.Windows.Forms.RadioButton rbLeft;
		private System.Windows.Forms.RadioButton rbRight;
		private System.Windows.Forms.RadioButton rbCenter;
		private System.ComponentModel.Container components = null;

		public ElementHorizontalPositionControl()
		{
			InitializeComponent();
		}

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

		private void InitializeComponent()
		{
			this.gbPosition = new System.Windows.Forms.GroupBox();
			this.rbRight = new System.Windows.Forms.RadioButton();
			this.rbCenter = new System.Windows.Forms.RadioButton();
			this.rbLeft = new System.Windows.Forms.RadioButton();
			this.gbPosition.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbPosition
			// 
			this.gbPosition.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.rbRight,
																					 this.rbCenter,
																					 this.rbLeft});
			this.gbPosition.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbPosition.Location = new System.Drawing.Point(0, 0);
			this.gbPosition.Name = "gbPosition";
			this.gbPosition.Size = new System.Drawing.Size(328, 80);
			this.gbPosition.TabIndex = 14;
			this.gbPosition.TabStop = false;
			this.gbPosition.Text = "Horizontal alignment";
			// 
			// rbRight
			// 
			this.rbRight.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			this.rbRight.Location = new System.Drawing.Point(16, 56);
			this.rbRight.Name = "rbRight";
			this.rbRight.Size = new System.Drawing.Size(296, 16);
			this.rbRight.TabIndex = 2;
			this.rbRight.Text = "Right";
			this.rbRight.CheckedChanged += new System.EventHandler(this.rbRight_CheckedChanged);
			// 
			// rbCenter
			// 
			this.rbCenter.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			this.rbCenter.Location = new System.Drawing.Point(16, 40);
			this.rbCenter.Name = "rbCenter";
			this.rbCenter.Size = new System.Drawing.Size(296, 16);
			this.rbCenter.TabIndex = 1;
			this.rbCenter.Text = "Center";
			this.rbCenter.CheckedChanged += new System.EventHandler(this.rbCenter_CheckedChanged);
			// 
			// rbLeft
			// 
			this.rbLeft.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			this.rbLeft.Location = new System.Drawing.Point(16, 24);
			this.rbLeft.Name = "rbLeft";
			this.rbLeft.Size = new System.Drawing.Size(296, 16);
			this.rbLeft.TabIndex = 0;
			this.rbLeft.Text = "Left";
			this.rbLeft.CheckedChanged += new System.EventHandler(this.rbLeft_CheckedChanged);
			// 
			// ElementHorizontalPositionControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.gbPosition});
			this.Name = "ElementHorizontalPositionControl";
			this.Size = new System.Drawing.Size(328, 80);
			this.gbPosition.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void rbLeft_CheckedChanged(object sender, System.EventArgs e)
		{
			if (element != null)
			{
				// Left maps to LeftTop because one Anchor enum serves both axes; Center and Right
				// map to Centered and RightBottom.
				element.HorizontalPosition.Anchor = GarbeNo.Stamp.Core.Anchor.LeftTop;
			}
		}

		private void rbCenter_CheckedChanged(object sender, System.EventArgs e)
		{
			if (element != null)
			{
				element.HorizontalPosition.Anchor = GarbeNo.Stamp.Core.Anchor.Centered;
			}
		}

		private void rbRight_CheckedChanged(object sender, System.EventArgs e)
		{
			if (element != null)
			{
				element.HorizontalPosition.Anchor = GarbeNo.Stamp.Core.Anchor.RightBottom;
			}
		}


		public string GroupBoxText
		{
			get
			{
				return gbPosition.Text;
			}
			set
			{
				gbPosition.Text = value;
			}
		}

		public StampElement CurrentElement
		{
			get
			{
				return element;
			}
			set
			{
				// The element is stored before the buttons are set, so the CheckedChanged handlers
				// raised by the next lines already see it. A null value is stored but leaves the
				// buttons as they were.
				element = value;
				if (value != null)
				{
					GarbeNo.Stamp.Core.Anchor anchor = value.HorizontalPosition.Anchor;
					rbLeft.Checked = anchor == GarbeNo.Stamp.Core.Anchor.LeftTop;
					rbCenter.Checked = anchor == GarbeNo.Stamp.Core.Anchor.Centered;
					rbRight.Checked = anchor == GarbeNo.Stamp.Core.Anchor.RightBottom;
				}
			}
		}

	}
}
