using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls
{
	/// <summary>
	/// A one-button picker. Each click steps LeftTop, RightBottom, Centered and back to LeftTop,
	/// then raises ValueChanged.
	/// </summary>
	public class AnchorControl : System.Windows.Forms.UserControl
	{
		public event EventHandler ValueChanged;
		
		private System.Windows.Forms.Button cmdButton;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private AnchorDirection direction;
		private System.Windows.Forms.ImageList horizontalImages;
		private System.Windows.Forms.ImageList verticalImages;
		
		public AnchorControl()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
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
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnchorControl));
			this.cmdButton = new System.Windows.Forms.Button();
			this.horizontalImages = new System.Windows.Forms.ImageList(this.components);
			this.verticalImages = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// cmdButton
			// 
			this.cmdButton.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cmdButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdButton.ImageIndex = 0;
			this.cmdButton.ImageList = this.horizontalImages;
			this.cmdButton.Location = new System.Drawing.Point(0, 0);
			this.cmdButton.Name = "cmdButton";
			this.cmdButton.Size = new System.Drawing.Size(32, 32);
			this.cmdButton.TabIndex = 0;
			this.cmdButton.Click += new EventHandler(cmdButton_Click);
			// 
			// horizontalImages
			// 
			this.horizontalImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("horizontalImages.ImageStream")));
			this.horizontalImages.TransparentColor = System.Drawing.Color.Transparent;
			this.horizontalImages.Images.SetKeyName(0, "");
			this.horizontalImages.Images.SetKeyName(1, "");
			this.horizontalImages.Images.SetKeyName(2, "");
			// 
			// verticalImages
			// 
			this.verticalImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("verticalImages.ImageStream")));
			this.verticalImages.TransparentColor = System.Drawing.Color.Transparent;
			this.verticalImages.Images.SetKeyName(0, "");
			this.verticalImages.Images.SetKeyName(1, "");
			this.verticalImages.Images.SetKeyName(2, "");			
			// 
			// AnchorControl
			// 
			this.Controls.Add(this.cmdButton);
			this.Name = "AnchorControl";
			this.Size = new System.Drawing.Size(32, 32);
			this.ResumeLayout(false);
		}
		#endregion

		public GarbeNo.Stamp.Core.Anchor Value {
			get {
				// The shown image index is the only stored value, so both image lists must keep
				// their three images in LeftTop, RightBottom, Centered order.
				return ValueOf(cmdButton.ImageIndex);
			}
			set {
				// Setting the value only changes the image and raises no ValueChanged. Any anchor
				// other than LeftTop or RightBottom shows index 2, which reads back as Centered.
				cmdButton.ImageIndex = IndexOf(value);	
							
			}
		}

		public AnchorDirection Direction {
			get { return direction; }
			set {
				direction = value;
				// Only Horizontal selects the horizontal images; every other direction uses the
				// vertical set.
				if(AnchorDirection.Horizontal == value) {
					cmdButton.ImageList = horizontalImages;	
				} else {
					cmdButton.ImageList = verticalImages;
				}
			}
		}

		#region Private methods
		private void FireValueChanged() {
			if(ValueChanged != null) {
				ValueChanged(this, EventArgs.Empty);
			}			
		}
		#endregion

		#region Event handlers
		private void cmdButton_Click(object sender, System.EventArgs e) {
			int index = cmdButton.ImageIndex + 1;
			// Wraps after index 2, so clicks go 0, 1, 2, 0.
			if(index > 2) {
				index = 0;
			}
			cmdButton.ImageIndex = index;
			FireValueChanged();
		}
		#endregion

		#region Static helpers
		private static int IndexOf(GarbeNo.Stamp.Core.Anchor value) {
			switch(value) {
				case GarbeNo.Stamp.Core.Anchor.LeftTop:
					return 0;
				case GarbeNo.Stamp.Core.Anchor.RightBottom:
					return 1;
				default:
					return 2;
			}
		}
		
		private static GarbeNo.Stamp.Core.Anchor ValueOf(int index) {
			switch(index) {
				case 0: 
					return GarbeNo.Stamp.Core.Anchor.LeftTop;
				case 1: 
					return GarbeNo.Stamp.Core.Anchor.RightBottom;
				default:
					return GarbeNo.Stamp.Core.Anchor.Centered;
			}
		}
		#endregion
	}
}
