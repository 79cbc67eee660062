/*
 * Shows and edits a StampElement's SizeType with four radio buttons in a group box. Setting
 * CurrentElement stores the element and checks the button for its type. Checking a button passes
 * the matching type to SetSizeType, which writes it to the element and raises SizeTypeChanged only
 * when the type really changes. "Actual size" maps to ContentRelative and "Fit to page" maps to
 * PageRelative. While no element is set, button changes write nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GarbeNo.Stamp.Core;
using SizeType = GarbeNo.Stamp.Core.SizeType;

namespace GarbeNo.Stamp.Controls
{
	public class ElementSimpleSizeControl : System.Windows.Forms.UserControl, IElementControl
	{
		#region Eventhandlers
		/// <summary>
		/// Raised after a button choice has changed the element's SizeType. It is not raised when
		/// CurrentElement is assigned, nor when the chosen type equals the current one.
		/// </summary>
		public event EventHandler SizeTypeChanged;
		#endregion

		/// <summary>
		/// The element being edited. It may be null, and SetSizeType then ignores button changes.
		/// </summary>
		private GarbeNo.Stamp.Core.StampElement element;
		private System.Windows.Forms.GroupBox gbSize;
		private System.Windows.Forms.RadioButton rbFitToWidth;
		private System.Windows.Forms.RadioButton rbFitToHeight;
		private System.Windows.Forms.RadioButton rbFitToPage;
		private System.Windows.Forms.RadioButton rbActualSize;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Constructor
		public ElementSimpleSizeControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      this.gbSize = new System.Windows.Forms.GroupBox();
      this.rbActualSize = new System.Windows.Forms.RadioButton();
      this.rbFitToPage = new System.Windows.Forms.RadioButton();
      this.rbFitToHeight = new System.Windows.Forms.RadioButton();
      this.rbFitToWidth = new System.Windows.Forms.RadioButton();
      this.gbSize.SuspendLayout();
      this.SuspendLayout();
      // 
      // gbSize
      // 
      this.gbSize.Controls.Add(this.rbActualSize);
      this.gbSize.Controls.Add(this.rbFitToPage);
      this.gbSize.Controls.Add(this.rbFitToHeight);
      this.gbSize.Controls.Add(this.rbFitToWidth);
      this.gbSize.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gbSize.Location = new System.Drawing.Point(0, 0);
      this.gbSize.Name = "gbSize";
      this.gbSize.Size = new System.Drawing.Size(328, 96);
      this.gbSize.TabIndex = 0;
      this.gbSize.TabStop = false;
      this.gbSize.Text = "Size";
      // 
      // rbActualSize
      // 
      this.rbActualSize.Anchor = (System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                                                                      | System.Windows.Forms.AnchorStyles.Right);
      this.rbActualSize.Location = new System.Drawing.Point(16, 24);
      this.rbActualSize.Name = "rbActualSize";
      this.rbActualSize.Size = new System.Drawing.Size(296, 16);
      this.rbActualSize.TabIndex = 0;
      this.rbActualSize.Text = "Actual size";
      this.rbActualSize.CheckedChanged += new System.EventHandler(this.rbActualSize_CheckedChanged);
      // 
      // rbFitToPage
      // 
      this.rbFitToPage.Anchor = (System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                                                                     | System.Windows.Forms.AnchorStyles.Right);
      this.rbFitToPage.Location = new System.Drawing.Point(16, 72);
      this.rbFitToPage.Name = "rbFitToPage";
      this.rbFitToPage.Size = new System.Drawing.Size(296, 16);
      this.rbFitToPage.TabIndex = 3;
      this.rbFitToPage.Text = "Fit to page";
      this.rbFitToPage.CheckedChanged += new System.EventHandler(this.rbFitToPage_CheckedChanged);
      // 
      // rbFitToHeight
      // 
      this.rbFitToHeight.Anchor = (System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                                                                       | System.Windows.Forms.AnchorStyles.Right);
      this.rbFitToHeight.Location = new System.Drawing.Point(16, 56);
      this.rbFitToHeight.Name = "rbFitToHeight";
      this.rbFitToHeight.Size = new System.Drawing.Size(296, 16);
      this.rbFitToHeight.TabIndex = 2;
      this.rbFitToHeight.Text = "Fit to height";
      this.rbFitToHeight.CheckedChanged += new System.EventHandler(this.rbFitToHeight_CheckedChanged);
      // 
      // rbFitToWidth
      // 
      this.rbFitToWidth.Anchor = (System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                                                                      | System.Windows.Forms.AnchorStyles.Right);
      this.rbFitToWidth.Location = new System.Drawing.Point(16, 40);
      this.rbFitToWidth.Name = "rbFitToWidth";
      this.rbFitToWidth.Size = new System.Drawing.Size(296, 16);
      this.rbFitToWidth.TabIndex = 1;
      this.rbFitToWidth.Text = "Fit to width";
      this.rbFitToWidth.CheckedChanged += new System.EventHandler(this.rbFitToWidth_CheckedChanged);
      // 
      // ElementSimpleSizeControl
      // 
      this.Controls.Add(this.gbSize);
      this.Name = "ElementSimpleSizeControl";
      this.Size = new System.Drawing.Size(328, 96);
      this.gbSize.ResumeLayout(false);
      this.ResumeLayout(false);
    }
		#endregion

    #region Event handling
    private void rbActualSize_CheckedChanged(object sender, EventArgs e)
    {
      // "Actual size" is stored as ContentRelative, not as a separate type.
      if (rbActualSize.Checked) SetSizeType(SizeType.ContentRelative);
    }

    private void rbFitToWidth_CheckedChanged(object sender, EventArgs e)
    {
      if (rbFitToWidth.Checked) SetSizeType(SizeType.FitToWidth);
    }

    private void rbFitToHeight_CheckedChanged(object sender, EventArgs e)
    {
      if (rbFitToHeight.Checked) SetSizeType(SizeType.FitToHeight);
    }

    private void rbFitToPage_CheckedChanged(object sender, EventArgs e)
    {
      // "Fit to page" is stored as PageRelative.
      if (rbFitToPage.Checked) SetSizeType(SizeType.PageRelative);
    }
    #endregion

    /// <summary>
    /// CheckedChanged fires for the button being unchecked as well as the one being checked, so
    /// the handlers act only for the checked one. The inequality test keeps a call that repeats
    /// the element's current type from raising SizeTypeChanged.
    /// </summary>
    private void SetSizeType(SizeType sizeType)
    {
      if (element != null && element.SizeType != sizeType)
      {
        element.SizeType = sizeType;
        // Raised after the assignment, so subscribers read the new SizeType from the element.
        FireSizeTypeChanged();
      }
    }

    #region Properties
    public string GroupBoxText
    {
      get
      {
        return gbSize.Text;
      }
      set
      {
        gbSize.Text = value;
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
				// The new element is stored before the buttons are set; the button checked for its
				// own type writes that type back, which changes nothing.
				this.element = value;
				// Assigning null keeps whichever button was last checked. If the element's type is
				// none of the four, every button ends up unchecked.
				if (value != null)
				{
          SizeType sizeType = value.SizeType;
          rbActualSize.Checked = (sizeType == SizeType.ContentRelative);
          rbFitToWidth.Checked = (sizeType == SizeType.FitToWidth);
          rbFitToHeight.Checked = (sizeType == SizeType.FitToHeight);
          rbFitToPage.Checked = (sizeType == SizeType.PageRelative);
				}
			}
		}
		#endregion

    #region Helper methods
    /// <summary>
    /// The null test covers the case where no handler is attached.
    /// </summary>
    private void FireSizeTypeChanged()
    {
      if (SizeTypeChanged != null)
      {
        SizeTypeChanged(this, new EventArgs());
      }
    }
    #endregion
  }
}
