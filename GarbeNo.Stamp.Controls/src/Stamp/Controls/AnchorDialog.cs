/*
 * Shows a borderless, 80% opaque popup with a 3×3 grid of buttons, one for each pairing of
 * horizontal and vertical anchor. The click handlers wired in InitializeComponent come from
 * AnchorBaseDialog. UpdateButtons overrides the base dialog's method and focuses the button that
 * matches the current Vertical and Horizontal values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls
{
	public class AnchorDialog : AnchorBaseDialog
	{
		/// <summary>
		/// Windows Forms Designer variable
		/// </summary>
		private Container components = null;
		private Button cmdTopLeft;
		private Button cmdMiddleLeft;
		private Button cmdBottomLeft;
		private Button cmdTopCenter;
		private Button cmdMiddleCenter;
		private Button cmdBottomCenter;
		private Button cmdTopRight;
		private Button cmdMiddleRight;
		private Button cmdBottomRight;
		private Button[] buttons;

		public AnchorDialog()
		{
			InitializeComponent();
			// The order runs column by column, left to right, each column top to bottom, so
			// UpdateButtons can index it as horizontal * 3 + vertical.
			buttons = new Button[] {
				cmdTopLeft,
				cmdMiddleLeft,
				cmdBottomLeft,
				cmdTopCenter,
				cmdMiddleCenter,
				cmdBottomCenter,
				cmdTopRight,
				cmdMiddleRight,
				cmdBottomRight,
			};
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AnchorDialog));
			this.cmdTopLeft = new System.Windows.Forms.Button();
			this.cmdMiddleLeft = new System.Windows.Forms.Button();
			this.cmdBottomLeft = new System.Windows.Forms.Button();
			this.cmdTopCenter = new System.Windows.Forms.Button();
			this.cmdMiddleCenter = new System.Windows.Forms.Button();
			this.cmdBottomCenter = new System.Windows.Forms.Button();
			this.cmdTopRight = new System.Windows.Forms.Button();
			this.cmdMiddleRight = new System.Windows.Forms.Button();
			this.cmdBottomRight = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// cmdTopLeft
			// 
			this.cmdTopLeft.Image = ((System.Drawing.Image)(resources.GetObject("cmdTopLeft.Image")));
			this.cmdTopLeft.Location = new System.Drawing.Point(8, 8);
			this.cmdTopLeft.Name = "cmdTopLeft";
			this.cmdTopLeft.Size = new System.Drawing.Size(40, 32);
			this.cmdTopLeft.TabIndex = 0;
			this.cmdTopLeft.Click += new System.EventHandler(this.cmdTopLeft_Click);
			// 
			// cmdMiddleLeft
			// 
			this.cmdMiddleLeft.Image = ((System.Drawing.Image)(resources.GetObject("cmdMiddleLeft.Image")));
			this.cmdMiddleLeft.Location = new System.Drawing.Point(8, 48);
			this.cmdMiddleLeft.Name = "cmdMiddleLeft";
			this.cmdMiddleLeft.Size = new System.Drawing.Size(40, 32);
			this.cmdMiddleLeft.TabIndex = 1;
			this.cmdMiddleLeft.Click += new System.EventHandler(this.cmdMiddleLeft_Click);
			// 
			// cmdBottomLeft
			// 
			this.cmdBottomLeft.Image = ((System.Drawing.Image)(resources.GetObject("cmdBottomLeft.Image")));
			this.cmdBottomLeft.Location = new System.Drawing.Point(8, 88);
			this.cmdBottomLeft.Name = "cmdBottomLeft";
			this.cmdBottomLeft.Size = new System.Drawing.Size(40, 32);
			this.cmdBottomLeft.TabIndex = 2;
			this.cmdBottomLeft.Click += new System.EventHandler(this.cmdBottomLeft_Click);
			// 
			// cmdTopCenter
			// 
			this.cmdTopCenter.Image = ((System.Drawing.Image)(resources.GetObject("cmdTopCenter.Image")));
			this.cmdTopCenter.Location = new System.Drawing.Point(56, 8);
			this.cmdTopCenter.Name = "cmdTopCenter";
			this.cmdTopCenter.Size = new System.Drawing.Size(40, 32);
			this.cmdTopCenter.TabIndex = 3;
			this.cmdTopCenter.Click += new System.EventHandler(this.cmdTopCenter_Click);
			// 
			// cmdMiddleCenter
			// 
			this.cmdMiddleCenter.Image = ((System.Drawing.Image)(resources.GetObject("cmdMiddleCenter.Image")));
			this.cmdMiddleCenter.Location = new System.Drawing.Point(56, 48);
			this.cmdMiddleCenter.Name = "cmdMiddleCenter";
			this.cmdMiddleCenter.Size = new System.Drawing.Size(40, 32);
			this.cmdMiddleCenter.TabIndex = 4;
			this.cmdMiddleCenter.Click += new System.EventHandler(this.cmdMiddleCenter_Click);
			// 
			// cmdBottomCenter
			// 
			this.cmdBottomCenter.Image = ((System.Drawing.Image)(resources.GetObject("cmdBottomCenter.Image")));
			this.cmdBottomCenter.Location = new System.Drawing.Point(56, 88);
			this.cmdBottomCenter.Name = "cmdBottomCenter";
			this.cmdBottomCenter.Size = new System.Drawing.Size(40, 32);
			this.cmdBottomCenter.TabIndex = 5;
			this.cmdBottomCenter.Click += new System.EventHandler(this.cmdBottomCenter_Click);
			// 
			// cmdTopRight
			// 
			this.cmdTopRight.Image = ((System.Drawing.Image)(resources.GetObject("cmdTopRight.Image")));
			this.cmdTopRight.Location = new System.Drawing.Point(104, 8);
			this.cmdTopRight.Name = "cmdTopRight";
			this.cmdTopRight.Size = new System.Drawing.Size(40, 32);
			this.cmdTopRight.TabIndex = 6;
			this.cmdTopRight.Click += new System.EventHandler(this.cmdTopRight_Click);
			// 
			// cmdMiddleRight
			// 
			this.cmdMiddleRight.Image = ((System.Drawing.Image)(resources.GetObject("cmdMiddleRight.Image")));
			this.cmdMiddleRight.Location = new System.Drawing.Point(104, 48);
			this.cmdMiddleRight.Name = "cmdMiddleRight";
			this.cmdMiddleRight.Size = new System.Drawing.Size(40, 32);
			this.cmdMiddleRight.TabIndex = 7;
			this.cmdMiddleRight.Click += new System.EventHandler(this.cmdMiddleRight_Click);
			// 
			// cmdBottomRight
			// 
			this.cmdBottomRight.Image = ((System.Drawing.Image)(resources.GetObject("cmdBottomRight.Image")));
			this.cmdBottomRight.Location = new System.Drawing.Point(104, 88);
			this.cmdBottomRight.Name = "cmdBottomRight";
			this.cmdBottomRight.Size = new System.Drawing.Size(40, 32);
			this.cmdBottomRight.TabIndex = 8;
			this.cmdBottomRight.Click += new System.EventHandler(this.cmdBottomRight_Click);
			// 
			// ContentAnchorDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(152, 128);
			this.ControlBox = false;
			this.Controls.Add(this.cmdBottomRight);
			this.Controls.Add(this.cmdMiddleRight);
			this.Controls.Add(this.cmdTopRight);
			this.Controls.Add(this.cmdBottomCenter);
			this.Controls.Add(this.cmdMiddleCenter);
			this.Controls.Add(this.cmdTopCenter);
			this.Controls.Add(this.cmdBottomLeft);
			this.Controls.Add(this.cmdMiddleLeft);
			this.Controls.Add(this.cmdTopLeft);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "ContentAnchorDialog";
			this.Opacity = 0.8;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.ResumeLayout(false);

		}
		#endregion

		protected override void UpdateButtons() {
			int vertical = AnchorUtils.AnchorToIndex(Vertical);
			int horizontal = AnchorUtils.AnchorToIndex(Horizontal);
			// For example, Horizontal Centered (1) and Vertical RightBottom (2) give 1 * 3 + 2 =
			// 5, which is cmdBottomCenter.
			buttons[horizontal * 3 + vertical].Select();
		}
	}
}
