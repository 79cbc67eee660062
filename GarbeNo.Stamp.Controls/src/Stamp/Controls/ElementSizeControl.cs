/*
 * Places a SizeControl inside a titled group box and passes the current element to it through its
 * Value property. All size editing happens inside SizeControl, and this control only forwards the
 * element.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls
{
	public class ElementSizeControl : System.Windows.Forms.UserControl, IElementControl
	{
		#region Instance Variables
		private GarbeNo.Stamp.Core.StampElement element;
		private System.Windows.Forms.GroupBox gbSize;
		/// <summary>
		/// The control that does the editing. It receives the whole element, not just a size value.
		/// </summary>
		private SizeControl sizeControl;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructor
		public ElementSizeControl()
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
      this.sizeControl = new GarbeNo.Stamp.Controls.SizeControl();
      this.gbSize.SuspendLayout();
      this.SuspendLayout();
      // 
      // gbSize
      // 
      this.gbSize.Controls.Add(this.sizeControl);
      this.gbSize.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gbSize.Location = new System.Drawing.Point(0, 0);
      this.gbSize.Name = "gbSize";
      this.gbSize.Size = new System.Drawing.Size(320, 104);
      this.gbSize.TabIndex = 16;
      this.gbSize.TabStop = false;
      this.gbSize.Text = "Size";
      // 
      // sizeControl
      // 
      this.sizeControl.Location = new System.Drawing.Point(16, 24);
      this.sizeControl.Name = "sizeControl";
      this.sizeControl.Size = new System.Drawing.Size(224, 72);
      this.sizeControl.TabIndex = 13;
      this.sizeControl.Value = null;
      // 
      // ElementSizeControl
      // 
      this.Controls.Add(this.gbSize);
      this.Name = "ElementSizeControl";
      this.Size = new System.Drawing.Size(320, 104);
      this.gbSize.ResumeLayout(false);
      this.ResumeLayout(false);
    }
		#endregion

		#region Properties
    /// <summary>
    /// Lets the hosting form set the group box caption, which defaults to "Size".
    /// </summary>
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
				this.element = value;
        // The element is stored here and also handed to sizeControl. Null is passed through
        // unchanged as well.
        sizeControl.Value = value;
			}
		}
		#endregion
	}
}
