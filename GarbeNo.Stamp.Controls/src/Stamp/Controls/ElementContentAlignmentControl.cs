using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls
{
	/// <summary>
	/// Summary description for ElementContentAlignmentControl.
	/// </summary>
	public class ElementContentAlignmentControl : System.Windows.Forms.UserControl, IElementControl
	{
		private System.Windows.Forms.GroupBox gbAlignment;
		private GarbeNo.Stamp.Controls.ContentAnchorSettings contentAnchorSettings;

		private StampElement element;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Constructs a new ElementContentAlignmentControl.
		/// </summary>
		public ElementContentAlignmentControl()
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
			this.contentAnchorSettings = new GarbeNo.Stamp.Controls.ContentAnchorSettings();
			this.gbAlignment.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbAlignment
			// 
			this.gbAlignment.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.contentAnchorSettings});
			this.gbAlignment.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbAlignment.Location = new System.Drawing.Point(0, 0);
			this.gbAlignment.Name = "gbAlignment";
			this.gbAlignment.Size = new System.Drawing.Size(288, 56);
			this.gbAlignment.TabIndex = 18;
			this.gbAlignment.TabStop = false;
			this.gbAlignment.Text = "Text alignment";
			// 
			// contentAnchorSettings
			// 
			this.contentAnchorSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.contentAnchorSettings.Horizontal = GarbeNo.Stamp.Core.Anchor.LeftTop;
			this.contentAnchorSettings.HorizontalVisible = true;
			this.contentAnchorSettings.Location = new System.Drawing.Point(8, 24);
			this.contentAnchorSettings.Name = "contentAnchorSettings";
			this.contentAnchorSettings.Size = new System.Drawing.Size(264, 16);
			this.contentAnchorSettings.TabIndex = 0;
			this.contentAnchorSettings.Vertical = GarbeNo.Stamp.Core.Anchor.LeftTop;
			this.contentAnchorSettings.VerticalVisible = true;
			this.contentAnchorSettings.ValueChanged += new System.EventHandler(this.contentAnchorSettings_ValueChanged);
			// 
			// ElementContentAlignmentControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.gbAlignment});
			this.Name = "ElementContentAlignmentControl";
			this.Size = new System.Drawing.Size(288, 56);
			this.gbAlignment.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// These set the anchor of the text inside the element, not the element's position on the
		/// page.
		/// </summary>
		private void contentAnchorSettings_ValueChanged(object sender, System.EventArgs e)
		{
			if (element != null)
			{
				element.HorizontalContentAnchor = contentAnchorSettings.Horizontal;
				element.VerticalContentAnchor = contentAnchorSettings.Vertical;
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
				// Reassigning the same element does not reload the selectors from it.
				if (element != value)
				{
					element = value;
					// Setting null leaves the previous element's anchors on screen, and later
					// changes are dropped.
					if (value != null)
					{
						// The element is assigned before loading, so change events raised here
						// write into the new element.
						contentAnchorSettings.Horizontal = value.HorizontalContentAnchor;
						contentAnchorSettings.Vertical = value.VerticalContentAnchor;
					}
				}
			}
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
