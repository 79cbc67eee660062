/*
 * Shows one row of three buttons for choosing only the horizontal anchor. Click handlers come from
 * AnchorBaseDialog, and UpdateButtons focuses the button that matches the current Horizontal
 * value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls
{
	public class AnchorHorizontalDialog : AnchorBaseDialog
	{
		/// <summary>
		/// Windows Forms Designer variable
		/// </summary>
		private Container components = null;
		private Button cmdMiddleLeft;
		private Button cmdMiddleCenter;
		private Button cmdMiddleRight;
		private Button[] buttons;

		public AnchorHorizontalDialog()
		{
			InitializeComponent();
			// Left, center and right, matching the indexes 0, 1 and 2 that
			// AnchorUtils.AnchorToIndex returns.
			buttons = new Button[] {
				cmdMiddleLeft,
				cmdMiddleCenter,
				cmdMiddleRight,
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AnchorHorizontalDialog));
			this.cmdMiddleLeft = new System.Windows.Forms.Button();
			this.cmdMiddleCenter = new System.Windows.Forms.Button();
			this.cmdMiddleRight = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// cmdMiddleLeft
			// 
			this.cmdMiddleLeft.Image = ((System.Drawing.Image)(resources.GetObject("cmdMiddleLeft.Image")));
			this.cmdMiddleLeft.Location = new System.Drawing.Point(8, 8);
			this.cmdMiddleLeft.Name = "cmdMiddleLeft";
			this.cmdMiddleLeft.Size = new System.Drawing.Size(40, 32);
			this.cmdMiddleLeft.TabIndex = 1;
			this.cmdMiddleLeft.Click += new System.EventHandler(this.cmdMiddleLeft_Click);
			// 
			// cmdMiddleCenter
			// 
			this.cmdMiddleCenter.Image = ((System.Drawing.Image)(resources.GetObject("cmdMiddleCenter.Image")));
			this.cmdMiddleCenter.Location = new System.Drawing.Point(56, 8);
			this.cmdMiddleCenter.Name = "cmdMiddleCenter";
			this.cmdMiddleCenter.Size = new System.Drawing.Size(40, 32);
			this.cmdMiddleCenter.TabIndex = 4;
			this.cmdMiddleCenter.Click += new System.EventHandler(this.cmdMiddleCenter_Click);
			// 
			// cmdMiddleRight
			// 
			this.cmdMiddleRight.Image = ((System.Drawing.Image)(resources.GetObject("cmdMiddleRight.Image")));
			this.cmdMiddleRight.Location = new System.Drawing.Point(104, 8);
			this.cmdMiddleRight.Name = "cmdMiddleRight";
			this.cmdMiddleRight.Size = new System.Drawing.Size(40, 32);
			this.cmdMiddleRight.TabIndex = 7;
			this.cmdMiddleRight.Click += new System.EventHandler(this.cmdMiddleRight_Click);
			// 
			// AnchorHorizontalDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(152, 48);
			this.Controls.Add(this.cmdMiddleRight);
			this.Controls.Add(this.cmdMiddleCenter);
			this.Controls.Add(this.cmdMiddleLeft);
			this.Name = "AnchorHorizontalDialog";
			this.ResumeLayout(false);

		}
		#endregion

		protected override void UpdateButtons() {
			int horizontal = AnchorUtils.AnchorToIndex(Horizontal);
			// Vertical is ignored here; for example, Horizontal Centered maps to 1 and focuses
			// cmdMiddleCenter.
			buttons[horizontal].Select();
		}
	}
}
