/*
 * Shows one column of three buttons for choosing only the vertical anchor. Click handlers come
 * from AnchorBaseDialog, and UpdateButtons focuses the button that matches the current Vertical
 * value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls
{
	public class AnchorVerticalDialog : AnchorBaseDialog
	{
		/// <summary>
		/// Windows Forms Designer variable
		/// </summary>
		private Container components = null;
		private Button cmdTopCenter;
		private Button cmdMiddleCenter;
		private Button cmdBottomCenter;
		private Button[] buttons;

		public AnchorVerticalDialog()
		{
			InitializeComponent();
			// Top, middle and bottom, matching the indexes 0, 1 and 2 that
			// AnchorUtils.AnchorToIndex returns.
			buttons = new Button[] {
				cmdTopCenter,
				cmdMiddleCenter,
				cmdBottomCenter,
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AnchorVerticalDialog));
			this.cmdTopCenter = new System.Windows.Forms.Button();
			this.cmdMiddleCenter = new System.Windows.Forms.Button();
			this.cmdBottomCenter = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// cmdTopCenter
			// 
			this.cmdTopCenter.Image = ((System.Drawing.Image)(resources.GetObject("cmdTopCenter.Image")));
			this.cmdTopCenter.Location = new System.Drawing.Point(8, 8);
			this.cmdTopCenter.Name = "cmdTopCenter";
			this.cmdTopCenter.Size = new System.Drawing.Size(40, 32);
			this.cmdTopCenter.TabIndex = 3;
			this.cmdTopCenter.Click += new System.EventHandler(this.cmdTopCenter_Click);
			// 
			// cmdMiddleCenter
			// 
			this.cmdMiddleCenter.Image = ((System.Drawing.Image)(resources.GetObject("cmdMiddleCenter.Image")));
			this.cmdMiddleCenter.Location = new System.Drawing.Point(8, 48);
			this.cmdMiddleCenter.Name = "cmdMiddleCenter";
			this.cmdMiddleCenter.Size = new System.Drawing.Size(40, 32);
			this.cmdMiddleCenter.TabIndex = 4;
			this.cmdMiddleCenter.Click += new System.EventHandler(this.cmdMiddleCenter_Click);
			// 
			// cmdBottomCenter
			// 
			this.cmdBottomCenter.Image = ((System.Drawing.Image)(resources.GetObject("cmdBottomCenter.Image")));
			this.cmdBottomCenter.Location = new System.Drawing.Point(8, 88);
			this.cmdBottomCenter.Name = "cmdBottomCenter";
			this.cmdBottomCenter.Size = new System.Drawing.Size(40, 32);
			this.cmdBottomCenter.TabIndex = 5;
			this.cmdBottomCenter.Click += new System.EventHandler(this.cmdBottomCenter_Click);
			// 
			// AnchorVerticalDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(56, 128);
			this.Controls.Add(this.cmdBottomCenter);
			this.Controls.Add(this.cmdMiddleCenter);
			this.Controls.Add(this.cmdTopCenter);
			this.Name = "AnchorVerticalDialog";
			this.ResumeLayout(false);

		}
		#endregion

		protected override void UpdateButtons() {
			int vertical = AnchorUtils.AnchorToIndex(Vertical);
			// Horizontal is ignored here; for example, Vertical RightBottom maps to 2 and focuses
			// cmdBottomCenter.
			buttons[vertical].Select();
		}
	}
}
