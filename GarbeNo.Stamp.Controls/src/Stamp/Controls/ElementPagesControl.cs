/*
 * Wraps a PagesControl in a titled group box and points it at the current element's Pages value.
 * GroupBoxText retitles the box. Assigning CurrentElement stores the element and, when it is not
 * null, hands its Pages to the inner control.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls
{
	/// <summary>
	/// Summary description for ElementPagesControl.
	/// </summary>
	public class ElementPagesControl : System.Windows.Forms.UserControl, IElementControl
	{
		private StampElement element = null;
		private System.Windows.Forms.GroupBox gbPages;
		private PagesControl pagesControl;

		private System.ComponentModel.Container components = null;

		public ElementPagesControl()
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
			this.gbPages = new System.Windows.Forms.GroupBox();
			this.pagesControl = new PagesControl();
			this.gbPages.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbPages
			// 
			this.gbPages.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.pagesControl});
			this.gbPages.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbPages.Location = new System.Drawing.Point(0, 0);
			this.gbPages.Name = "gbPages";
			this.gbPages.Size = new System.Drawing.Size(320, 176);
			this.gbPages.TabIndex = 16;
			this.gbPages.TabStop = false;
			this.gbPages.Text = "Pages";
			// 
			// pagesControl
			// 
			this.pagesControl.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			this.pagesControl.Location = new System.Drawing.Point(16, 24);
			this.pagesControl.Name = "pagesControl";
			this.pagesControl.Size = new System.Drawing.Size(296, 144);
			this.pagesControl.TabIndex = 0;
			this.pagesControl.Value = null;
			// 
			// ElementPagesControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.gbPages});
			this.Name = "ElementPagesControl";
			this.Size = new System.Drawing.Size(320, 176);
			this.gbPages.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		public string GroupBoxText
		{
			get
			{
				return gbPages.Text;
			}
			set
			{
				gbPages.Text = value;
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
				if (value != null)
				{
					// A null element leaves the inner control showing the previous Pages.
					pagesControl.Value = value.Pages;
				}

			}
		}
	}
}
