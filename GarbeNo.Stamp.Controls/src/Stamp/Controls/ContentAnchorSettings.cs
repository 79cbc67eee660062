/*
 * Shows the current horizontal and vertical anchor as text in a label, and opens a floating picker
 * dialog from the browse button. Picks made in that dialog update only the visible axes, refresh
 * the text and raise ValueChanged. Setting the properties from code also refreshes the text but
 * raises no ValueChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls
{
	public class ContentAnchorSettings : System.Windows.Forms.UserControl
	{
		public event EventHandler ValueChanged;
		
		private GarbeNo.Stamp.Core.Anchor horizontal;
		private bool horizontalVisible = true;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lbValue;
		private System.Windows.Forms.Button cmdBrowse;
		private GarbeNo.Stamp.Core.Anchor vertical;
		private bool verticalVisible = true;
		
		public ContentAnchorSettings()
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
		private void InitializeComponent()
		{
			this.lbValue = new System.Windows.Forms.Label();
			this.cmdBrowse = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lbValue
			// 
			this.lbValue.Anchor = (((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbValue.ImageAlign = System.Drawing.ContentAlignment.TopRight;
			this.lbValue.Location = new System.Drawing.Point(0, 0);
			this.lbValue.Name = "lbValue";
			this.lbValue.Size = new System.Drawing.Size(136, 32);
			this.lbValue.TabIndex = 0;
			this.lbValue.Text = "<alignment>";
			// 
			// cmdBrowse
			// 
			this.cmdBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdBrowse.Location = new System.Drawing.Point(144, 0);
			this.cmdBrowse.Name = "cmdBrowse";
			this.cmdBrowse.Size = new System.Drawing.Size(24, 16);
			this.cmdBrowse.TabIndex = 1;
			this.cmdBrowse.Text = "...";
			this.cmdBrowse.Click += new EventHandler(this.lbValue_Click);
			// 
			// ContentAnchorSettings
			// 
			this.Controls.Add(this.cmdBrowse);
			this.Controls.Add(this.lbValue);
			this.Name = "ContentAnchorSettings";
			this.Size = new System.Drawing.Size(176, 32);
			this.ResumeLayout(false);
		}
		#endregion


		#region Event handlers
		private void lbValue_Click(object sender, EventArgs e) {
			AnchorBaseDialog dialog;
			// When neither axis is visible this falls through to the vertical dialog.
			if(HorizontalVisible && VerticalVisible) {
				dialog = new AnchorDialog();
			} else if(HorizontalVisible) {
				dialog = new AnchorHorizontalDialog();
			} else {
				dialog = new AnchorVerticalDialog();
			}
			dialog.Horizontal = this.Horizontal;
			dialog.Vertical = this.Vertical;
			// The dialog opens just below the label, in screen coordinates. Show does not block,
			// so each click makes a new dialog, and its picks arrive later through
			// dialog_AnchorClick.
			dialog.Location = PointToScreen(new Point(0, lbValue.Height));
			dialog.AnchorClick += new AnchorClick(this.dialog_AnchorClick);
			dialog.Show();
		}
		#endregion

		#region Public properties
		public GarbeNo.Stamp.Core.Anchor Horizontal {
			get {
				return horizontal;
			}
			set {
				// An equal value skips the text refresh.
				if(horizontal != value) {
					horizontal = value;
					UpdateText();
				}			
			}
		}
		
		public GarbeNo.Stamp.Core.Anchor Vertical { 
			get {
				return vertical;
			}
			set {
				if(vertical != value) {
					vertical = value;
					UpdateText();
				}			
			}
		}


		public bool HorizontalVisible {
			get { return horizontalVisible; }
			set { 
				if(horizontalVisible != value) {
					horizontalVisible = value; 
					UpdateText();
				}
			}
		}

		public bool VerticalVisible {
			get { return verticalVisible; }
			set { 
				if(verticalVisible != value) {
					verticalVisible = value;
					UpdateText();
				}
			}
		}
		#endregion

		#region Private methods
		static readonly string[] VERT_TEXT = new string[] {"Top", "Middle", "Bottom"};
		static readonly string[] HORIZ_TEXT = new string[] {"Left", "Center", "Right"};

		private void UpdateText() {
			// Both indexes look up three-entry arrays, so AnchorToIndex must return 0 to 2 for
			// every anchor stored here.
			int vIndex = AnchorUtils.AnchorToIndex(Vertical);
			int hIndex = AnchorUtils.AnchorToIndex(Horizontal);

			string vText = VERT_TEXT[vIndex];
			string hText = HORIZ_TEXT[hIndex];

			if(HorizontalVisible && VerticalVisible) {
				// For example, vertical Top with horizontal Center reads "Top, center".
				lbValue.Text = string.Format("{0}, {1}", vText, hText.ToLower());
			} else if(HorizontalVisible) {
				lbValue.Text = hText;
			} else if(VerticalVisible) {
				lbValue.Text = vText; 
			} else {
				lbValue.Text = String.Empty;
			}
		}

		private void dialog_AnchorClick(object sender, GarbeNo.Stamp.Core.Anchor horizontal, GarbeNo.Stamp.Core.Anchor vertical) {
			bool valueChanged = false;
			// A hidden axis keeps its old value even if the dialog reports a different one.
			if(this.horizontal != horizontal && HorizontalVisible) {
				this.horizontal = horizontal;
				valueChanged = true;
			}
			
			if(this.vertical != vertical && VerticalVisible) {
				this.vertical = vertical;
				valueChanged = true;
			}
			// ValueChanged fires at most once per pick, after the label already shows the new
			// text.
			if(valueChanged) {
				UpdateText();
			    FireValueChanged();
			}
		}

		private void FireValueChanged() {
			if(ValueChanged != null) {
				ValueChanged(this, EventArgs.Empty);
			}		
		}
		#endregion
	}
}
