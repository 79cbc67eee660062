using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls
{
	/// <summary>
	/// Sets VerticalPosition.Anchor. rbLeft, rbCenter and rbRight carry the captions Top, Center
	/// and Bottom and map to Start, Middle and End.
	/// </summary>
	public class ElementVerticalPositionControl : System.Windows.Forms.UserControl, IElementControl
	{
		#region Instance Variables
		private GarbeNo.Stamp.Core.StampElement element;
		private System.Windows.Forms.GroupBox gbPosition;
		private System.Windows.Forms.RadioButton rbLeft;
		private System.Windows.Forms.RadioButton rbRight;
		private System.Windows.Forms.RadioButton rbCenter;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructor
		public ElementVerticalPositionControl()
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
      this.gbPosition = new System.Windows.Forms.GroupBox();
      this.rbRight = new System.Windows.Forms.RadioButton();
      this.rbCenter = new System.Windows.Forms.RadioButton();
      this.rbLeft = new System.Windows.Forms.RadioButton();
      this.gbPosition.SuspendLayout();
      this.SuspendLayout();
      // 
      // gbPosition
      // 
      this.gbPosition.Controls.Add(this.rbRight);
      this.gbPosition.Controls.Add(this.rbCenter);
      this.gbPosition.Controls.Add(this.rbLeft);
      this.gbPosition.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gbPosition.Location = new System.Drawing.Point(0, 0);
      this.gbPosition.Name = "gbPosition";
      this.gbPosition.Size = new System.Drawing.Size(328, 80);
      this.gbPosition.TabIndex = 14;
      this.gbPosition.TabStop = false;
      this.gbPosition.Text = "Vertical alignment";
      // 
      // rbRight
      // 
      this.rbRight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.rbRight.Location = new System.Drawing.Point(16, 56);
      this.rbRight.Name = "rbRight";
      this.rbRight.Size = new System.Drawing.Size(296, 16);
      this.rbRight.TabIndex = 2;
      this.rbRight.Text = "Bottom";
      this.rbRight.CheckedChanged += new System.EventHandler(this.rbRight_CheckedChanged);
      // 
      // rbCenter
      // 
      this.rbCenter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.rbCenter.Location = new System.Drawing.Point(16, 40);
      this.rbCenter.Name = "rbCenter";
      this.rbCenter.Size = new System.Drawing.Size(296, 16);
      this.rbCenter.TabIndex = 1;
      this.rbCenter.Text = "Center";
      this.rbCenter.CheckedChanged += new System.EventHandler(this.rbCenter_CheckedChanged);
      // 
      // rbLeft
      // 
      this.rbLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.rbLeft.Location = new System.Drawing.Point(16, 24);
      this.rbLeft.Name = "rbLeft";
      this.rbLeft.Size = new System.Drawing.Size(296, 16);
      this.rbLeft.TabIndex = 0;
      this.rbLeft.Text = "Top";
      this.rbLeft.CheckedChanged += new System.EventHandler(this.rbLeft_CheckedChanged);
      // 
      // ElementVerticalPositionControl
      // 
      this.Controls.Add(this.gbPosition);
      this.Name = "ElementVerticalPositionControl";
      this.Size = new System.Drawing.Size(328, 80);
      this.gbPosition.ResumeLayout(false);
      this.ResumeLayout(false);
    }
		#endregion

		#region Event handling
		/// <summary>
		/// Like the other two handlers, this runs on unchecking as well as checking and never tests
		/// Checked. The stored anchor is the one written by whichever of the two events fires last.
		/// </summary>
		private void rbLeft_CheckedChanged(object sender, System.EventArgs e)
		{
			if (element != null)
			{
        element.VerticalPosition.Anchor = GarbeNo.Stamp.Core.Anchor.LeftTop;
      }
		}

		private void rbCenter_CheckedChanged(object sender, System.EventArgs e)
		{
			if (element != null)
			{
        element.VerticalPosition.Anchor = GarbeNo.Stamp.Core.Anchor.Centered;
      }
		}

		private void rbRight_CheckedChanged(object sender, System.EventArgs e)
		{
			if (element != null)
			{
        element.VerticalPosition.Anchor = GarbeNo.Stamp.Core.Anchor.RightBottom;
      }
		}
		#endregion

    #region Properties
    public string GroupBoxText
    {
      get
      {
        return gbPosition.Text;
      }
      set
      {
        gbPosition.Text = value;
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
				// The element is stored before the buttons are set, so the handlers raised by
				// these assignments write to it.
				this.element = value;
				// With a null element the buttons keep their previous state.
				if (value != null)
				{
          GarbeNo.Stamp.Core.Anchor anchor = value.VerticalPosition.Anchor;
          // An anchor other than these three leaves all buttons unchecked.
          rbLeft.Checked = (anchor == GarbeNo.Stamp.Core.Anchor.LeftTop);
          rbCenter.Checked = (anchor == GarbeNo.Stamp.Core.Anchor.Centered);
          rbRight.Checked = (anchor == GarbeNo.Stamp.Core.Anchor.RightBottom);
        }
			}
    }
    #endregion
  }
}
