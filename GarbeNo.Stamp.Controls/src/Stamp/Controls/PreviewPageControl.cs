using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TallComponents.PDF.ReaderControls;

using GarbeNo.Stamp.Controls;
using GarbeNo.Stamp.Controls.Attributes;
using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls {
	/// <summary>
	/// The PreviewPageControl controls handles the display of the preview page. It
	/// contains an <see cref="PageSelectionViewer">PageSelectionViewer</see> from which the page
	/// to preview can be selected and an <see cref="PageViewer">PageViewer</see> in which the
	/// selected page is rendered.
	/// </summary>
	public class PreviewPageControl : System.Windows.Forms.UserControl
  {
    /// <summary>
    /// Raised after the page viewer reports a new current element and the page strip has switched
    /// to that element's pages.
    /// </summary>
    public event EventHandler CurrentElementChanged;
    private System.Windows.Forms.Label label1;
		private DocumentInfo document = null;
    private GarbeNo.Common.Controls.PageSelectionViewer pageSelectionViewer;
    private GarbeNo.Stamp.Controls.PageViewer previewPage;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// Instantiates a new instance
    /// </summary>
    public PreviewPageControl()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing ) {
      if( disposing ) {
        if(components != null)
          components.Dispose();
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
			this.label1 = new System.Windows.Forms.Label();
			this.pageSelectionViewer = new GarbeNo.Common.Controls.PageSelectionViewer();
			this.previewPage = new GarbeNo.Stamp.Controls.PageViewer();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(488, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "Preview";
			// 
			// pageSelectionViewer
			// 
			this.pageSelectionViewer.AutoScroll = true;
			this.pageSelectionViewer.CurrentPage = 0;
			this.pageSelectionViewer.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pageSelectionViewer.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.pageSelectionViewer.Location = new System.Drawing.Point(0, 392);
			this.pageSelectionViewer.Name = "pageSelectionViewer";
			this.pageSelectionViewer.PageCount = 50;
			this.pageSelectionViewer.Size = new System.Drawing.Size(488, 56);
			this.pageSelectionViewer.TabIndex = 7;
			this.pageSelectionViewer.PageRange = null;
			this.pageSelectionViewer.CurrentPageChanged += new System.EventHandler(this.pageSelectionViewer_CurrentPageChanged);
			// 
			// previewPage
			// 
			this.previewPage.CurrentPage = 0;
			this.previewPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.previewPage.Editable = true;
			this.previewPage.Location = new System.Drawing.Point(0, 16);
			this.previewPage.Name = "previewPage";
			this.previewPage.Size = new System.Drawing.Size(488, 376);
			this.previewPage.TabIndex = 8;
			this.previewPage.PreviewDocumentLoaded += HandlePreviewDocumentLoaded;
			this.previewPage.CurrentElementChanged += new System.EventHandler(this.previewPage_CurrentElementChanged);
			// 
			// PreviewPageControl
			// 
			this.Controls.Add(this.previewPage);
			this.Controls.Add(this.pageSelectionViewer);
			this.Controls.Add(this.label1);
			this.Name = "PreviewPageControl";
			this.Size = new System.Drawing.Size(488, 448);
			this.ResumeLayout(false);

		}
		#endregion

  	/// <summary>
  	/// Gets or sets the preview document.
  	/// </summary>
  		public TallComponents.PDF.ReaderControls.Document Document {
			get {
				return this.previewPage.Document;
			}
			set {
				this.previewPage.Document = value;
			}
		}

		/// <summary>
		/// Gets or sets the original unstamped PDF as <see cref="DocumentInfo">DocumentInfo</see>
		/// </summary>
		[ReadOnly(true)]
		[Browsable(false)]
		public DocumentInfo DocumentInfo {
			get {
				return this.document;
			}
			set {
				// When no document is set yet, any value is assigned, including null.
				if (this.document == null || !this.document.Equals(value)) {
					this.document = value;

					if (value != null) {
						// The strip shows no pages until the new preview document has loaded.
						// HandlePreviewDocumentLoaded then sets the real count. A null value
						// leaves the old count.
						this.pageSelectionViewer.PageCount = 0;
					}

					this.previewPage.DocumentInfo = value;
				}
			}
		}

		/// <summary>
		/// Returns true when a open preview document is being shown.
		/// </summary>
		public bool IsOpen {
			get {
				return this.previewPage.IsOpen;
			}
		}

		public void InitializeViewer() {
			this.previewPage.InitializeViewer();
		}

		/// <summary>
		/// Gets or sets the <see cref="StampDefinition">StampDefinition</see>.
		/// </summary>
		[Browsable(false)]
		[ReadOnly(true)]
		public StampDefinition StampDefinition {
			get {
				return this.previewPage.StampDefinition;
			}
			set {
				this.previewPage.StampDefinition = value;
			}
		}

		/// <summary>
		/// Gets or sets the current <see cref="StampElement">StampElement</see>
		/// </summary>
		[ReadOnly(true)]
		[Browsable(false)]
		public GarbeNo.Stamp.Core.StampElement CurrentElement {
			get {
				return this.previewPage.CurrentElement;
			}
			set {
				this.previewPage.CurrentElement = value;
				// The page strip shows the pages of the current element. Null clears it.
				this.pageSelectionViewer.PageRange = (value != null) ? value.Pages : null; 
			}
		}

		public Attributes.ElementFlags ElementFlags {
			get {
				return this.previewPage.ElementFlags;
			}
			set {
				this.previewPage.ElementFlags = value;
			}
		}

		/// <summary>
		/// Hides Control.Refresh, so only calls made through a PreviewPageControl reference refresh
		/// the page viewer. A call through a Control reference runs the base method.
		/// </summary>
		public new void Refresh() {
			this.previewPage.Refresh();
		}

/// <summary>
/// The current page has changed
/// </summary>
/// <param name="sender">Event sender</param>
/// <param name="e">Event argument</param>
private void pageSelectionViewer_CurrentPageChanged(object sender, System.EventArgs e) {
// The page picked in the strip drives the page shown in the viewer.
this.previewPage.CurrentPage = this.pageSelectionViewer.CurrentPage;
}

/// <summary>
/// Fires a <see cref="CurrentElementChanged">CurrentElementChanged</see> event
/// </summary>
private void FireCurrentElementChanged() {
// The delegate is null when nobody has subscribed.
if (CurrentElementChanged != null) {
CurrentElementChanged(this, new EventArgs());
}
}

/// <summary>
/// The current element has changed
/// </summary>
/// <param name="sender">Event sender</param>
/// <param name="e">Event argument</param>
private void previewPage_CurrentElementChanged(object sender, EventArgs e) {
StampElement element = this.previewPage.CurrentElement;
// Keeps the strip in sync when the current element changes inside the viewer, before subscribers
// are notified.
this.pageSelectionViewer.PageRange = (element != null) ? element.Pages : null;

FireCurrentElementChanged();
}
  	/// <summary>
  	/// Occurs when a new preview document has been loaded
  	/// </summary>
  	/// <param name="sender">Event sender</param>
  	/// <param name="e">Event argument</param>
  	private void HandlePreviewDocumentLoaded(object sender, EventArgs e) {
			// The strip is sized from the loaded preview document, replacing the 0 set in the
			// DocumentInfo setter.
			this.pageSelectionViewer.PageCount = this.previewPage.PageCount;
  	} 
	}
}
