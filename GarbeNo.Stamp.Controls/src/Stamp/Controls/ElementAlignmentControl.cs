using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls
{
	/// <summary>
	/// Summary description for ElementAlignmentControl.
	/// </summary>
	public class ElementAlignmentControl : System.Windows.Forms.UserControl, IElementControl
	{
		private System.Windows.Forms.GroupBox gbAlignment;
		private GarbeNo.Stamp.Controls.ContentAnchorSettings anchorSettings;

		private StampElement element;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Constructs a new ElementAlignmentControl.
		/// </summary>
		public ElementAlignmentControl()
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
			this.gbAlignment = new System.Windows.Forms.GroupBox();
			this.anchorSettings = new GarbeNo.Stamp.Controls.ContentAnchorSettings();
			this.gbAlignment.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbAlignment
			// 
			this.gbAlignment.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.anchorSettings});
			this.gbAlignment.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbAlignment.Location = new System.Drawing.Point(0, 0);
			this.gbAlignment.Name = "gbAlignment";
			this.gbAlignment.Size = new System.Drawing.Size(288, 56);
			this.gbAlignment.TabIndex = 18;
			this.gbAlignment.TabStop = false;
			this.gbAlignment.Text = "Alignment";
			// 
			// anchorSettings
			// 
			this.anchorSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.anchorSettings.Horizontal = GarbeNo.Stamp.Core.Anchor.LeftTop;
			this.anchorSettings.HorizontalVisible = true;
			this.anchorSettings.Location = new System.Drawing.Point(8, 24);
			this.anchorSettings.Name = "anchorSettings";
			this.anchorSettings.Size = new System.Drawing.Size(264, 16);
			this.anchorSettings.TabIndex = 0;
			this.anchorSettings.Vertical = GarbeNo.Stamp.Core.Anchor.LeftTop;
			this.anchorSettings.VerticalVisible = true;
			this.anchorSettings.ValueChanged += new System.EventHandler(this.anchorSettings_ValueChanged);
			// 
			// ElementAlignmentControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.gbAlignment});
			this.Name = "ElementAlignmentControl";
			this.Size = new System.Drawing.Size(288, 56);
			this.gbAlignment.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Both anchors are written on any change. With no element the selection is not stored
		/// anywhere.
		/// </summary>
		private void anchorSettings_ValueChanged(object sender, System.EventArgs e)
		{
			if (element != null)
			{
				// These set where the element is placed. ElementContentAlignmentControl sets the
				// text anchors inside it instead.
				element.HorizontalPosition.Anchor = anchorSettings.Horizontal;
				element.VerticalPosition.Anchor = anchorSettings.Vertical;
			}
		}

		/// <summary>
		/// Gets or sets the element that are being edited.
		/// </summary>
		public StampElement CurrentElement
		{
			get { return element; }
			set 
			{ 
				// Reassigning the same element does not reload the selectors, so changes made to
				// it elsewhere stay hidden.
				if (element != value)
				{
					element = value;
					// Setting null leaves the previous element's anchors on screen.
					if (value != null)
					{
						// The element is assigned before loading, so any change events raised here
						// write into the new element.
						anchorSettings.Horizontal = value.HorizontalPosition.Anchor;
						anchorSettings.Vertical = value.VerticalPosition.Anchor;
					}
				}
			}
		}

		/// <summary>
		/// Controls whether the horizontal part of the anchor is visible or not.
		/// </summary>
		public bool HorizontalVisible
		{
			get { return anchorSettings.HorizontalVisible; }
			set	{ anchorSettings.HorizontalVisible = value; }
		}
		
		/// <summary>
		/// Controls whether the vertical part of the anchor is visible or not.
		/// </summary>
		public bool VerticalVisible
		{
			get { return anchorSettings.VerticalVisible; }
			set	{ anchorSettings.VerticalVisible = value; }
		}
		
		/// <summary>
		/// Gets or sets the caption of the group box that forms the base of this control.
		/// </summary>
		public string GroupBoxText
		{
			get { return gbAlignment.Text; }
			set	{ gbAlignment.Text = value; }
		}

	}
}
