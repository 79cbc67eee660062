/*
 * Shows a stamp element's horizontal and vertical positions through two PositionControl instances,
 * one set to the horizontal direction and one to the vertical. Assigning CurrentElement passes
 * HorizontalPosition and VerticalPosition to them. GroupBoxText renames the surrounding group box.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls
{
	public class ElementPositionControl : System.Windows.Forms.UserControl, IElementControl
	{
		private StampElement element = null;
		private System.Windows.Forms.GroupBox gbPosition;
		private System.Windows.Forms.Label lbHorizontal;
		private System.Windows.Forms.Label lbVertical;
		private GarbeNo.Stamp.Controls.PositionControl verticalPositionControl;
		private GarbeNo.Stamp.Controls.PositionControl horizontalPositionControl;

		private System.ComponentModel.Container components = null;

		public ElementPositionControl()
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
			this.verticalPositionControl = new PositionControl();
			this.lbVertical = new System.Windows.Forms.Label();
			this.horizontalPositionControl = new PositionControl();
			this.lbHorizontal = new System.Windows.Forms.Label();
			this.gbPosition.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbPosition
			// 
			this.gbPosition.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.verticalPositionControl,
																					 this.lbVertical,
																					 this.horizontalPositionControl,
																					 this.lbHorizontal});
			this.gbPosition.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbPosition.Location = new System.Drawing.Point(0, 0);
			this.gbPosition.Name = "gbPosition";
			this.gbPosition.Size = new System.Drawing.Size(328, 184);
			this.gbPosition.TabIndex = 14;
			this.gbPosition.TabStop = false;
			this.gbPosition.Text = "Position";
			// 
			// verticalPositionControl
			// 
			this.verticalPositionControl.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			this.verticalPositionControl.Direction = GarbeNo.Stamp.Controls.AnchorDirection.Vertical;
			this.verticalPositionControl.Location = new System.Drawing.Point(16, 120);
			this.verticalPositionControl.Name = "verticalPositionControl";
			this.verticalPositionControl.Size = new System.Drawing.Size(296, 56);
			this.verticalPositionControl.TabIndex = 11;
			this.verticalPositionControl.Value = null;
			// 
			// lbVertical
			// 
			this.lbVertical.Location = new System.Drawing.Point(16, 104);
			this.lbVertical.Name = "lbVertical";
			this.lbVertical.Size = new System.Drawing.Size(104, 16);
			this.lbVertical.TabIndex = 10;
			this.lbVertical.Text = "Vertical";
			// 
			// horizontalPositionControl
			// 
			this.horizontalPositionControl.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			this.horizontalPositionControl.Direction = GarbeNo.Stamp.Controls.AnchorDirection.Horizontal;
			this.horizontalPositionControl.Location = new System.Drawing.Point(16, 40);
			this.horizontalPositionControl.Name = "horizontalPositionControl";
			this.horizontalPositionControl.Size = new System.Drawing.Size(296, 56);
			this.horizontalPositionControl.TabIndex = 9;
			this.horizontalPositionControl.Value = null;
			// 
			// lbHorizontal
			// 
			this.lbHorizontal.Location = new System.Drawing.Point(16, 24);
			this.lbHorizontal.Name = "lbHorizontal";
			this.lbHorizontal.Size = new System.Drawing.Size(64, 16);
			this.lbHorizontal.TabIndex = 0;
			this.lbHorizontal.Text = "Horizontal";
			// 
			// ElementPositionControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.gbPosition});
			this.Name = "ElementPositionControl";
			this.Size = new System.Drawing.Size(328, 184);
			this.gbPosition.ResumeLayout(false);
			this.ResumeLayout(false);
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
				element = value;
				// On null the stored element is cleared, but both inner controls keep their
				// previous positions.
				if (value != null)
				{
					horizontalPositionControl.Value = value.HorizontalPosition;
					verticalPositionControl.Value = value.VerticalPosition;
				}
			}
		}

	}
}
