/*
 * Three radio buttons in a group box show and set the Anchor of the current element's
 * VerticalPosition. Setting CurrentElement stores the element first and then sets each button's
 * Checked state from the element's anchor. Each button's CheckedChanged handler writes its own
 * anchor whenever an element is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls
{
	/// <summary>
	/// Sets VerticalPosition.Anchor: Top, Center and Bottom map to LeftTop, Centered and
	/// RightBottom.
	/// </summary>
	public class ElementVerticalPositionControl : System.Windows.Forms.UserControl, IElementControl
	{
		#region Instance Variables
		/// <summary>
		/// May be null, and the handlers then change nothing.
		/// </summary>
		private GarbeNo.Stamp.Core.StampElement element;
		private System.Windows.Forms.GroupBox gbPosition;
		private System.Windows.Forms.RadioButton rbTop;
		private System.Windows.Forms.RadioButton rbBottom;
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
      this.rbBottom = new System.Windows.Forms.RadioButton();
      this.rbCenter = new System.Windows.Forms.RadioButton();
      this.rbTop = new System.Windows.Forms.RadioButton();
      this.gbPosition.SuspendLayout();
      this.SuspendLayout();
      // 
      // gbPosition
      // 
      this.gbPosition.Controls.Add(this.rbBottom);
      this.gbPosition.Controls.Add(this.rbCenter);
      this.gbPosition.Controls.Add(this.rbTop);
      this.gbPosition.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gbPosition.Location = new System.Drawing.Point(0, 0);
      this.gbPosition.Name = "gbPosition";
      this.gbPosition.Size = new System.Drawing.Size(328, 80);
      this.gbPosition.TabIndex = 14;
      this.gbPosition.TabStop = false;
      this.gbPosition.Text = "Vertical alignment";
      // 
      // rbBottom
      // 
      this.rbBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.rbBottom.Location = new System.Drawing.Point(16, 56);
      this.rbBottom.Name = "rbBottom";
      this.rbBottom.Size = new System.Drawing.Size(296, 16);
      this.rbBottom.TabIndex = 2;
      this.rbBottom.Text = "Bottom";
      this.rbBottom.CheckedChanged += new System.EventHandler(this.rbBottom_CheckedChanged);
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
      // rbTop
      // 
      this.rbTop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.rbTop.Location = new System.Drawing.Point(16, 24);
      this.rbTop.Name = "rbTop";
      this.rbTop.Size = new System.Drawing.Size(296, 16);
      this.rbTop.TabIndex = 0;
      this.rbTop.Text = "Top";
      this.rbTop.CheckedChanged += new System.EventHandler(this.rbTop_CheckedChanged);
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
		/// This handler does not test rbTop.Checked, so it runs both when Top becomes checked and
		/// when it becomes unchecked.
		/// </summary>
		private void rbTop_CheckedChanged(object sender, System.EventArgs e)
		{
			if (element != null)
			{
        element.VerticalPosition.Anchor = GarbeNo.Stamp.Core.Anchor.LeftTop;
      }
		}

		/// <summary>
		/// Runs on both checking and unchecking Center.
		/// </summary>
		private void rbCenter_CheckedChanged(object sender, System.EventArgs e)
		{
			if (element != null)
			{
        element.VerticalPosition.Anchor = GarbeNo.Stamp.Core.Anchor.Centered;
      }
		}

		/// <summary>
		/// Runs on both checking and unchecking Bottom.
		/// </summary>
		private void rbBottom_CheckedChanged(object sender, System.EventArgs e)
		{
			if (element != null)
			{
        element.VerticalPosition.Anchor = GarbeNo.Stamp.Core.Anchor.RightBottom;
      }
		}
		#endregion

    #region Properties
    /// <summary>
    /// Lets the hosting form replace the default caption "Vertical alignment".
    /// </summary>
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
				// Because the element is stored before the buttons change, their handlers write
				// anchors during this setter. Suppose the element is Centered and Top was checked.
				// Unchecking Top first writes LeftTop, then checking Center writes Centered, which
				// is the final value.
				this.element = value;
				if (value != null)
				{
          // The anchor is read once, before any button handler can overwrite it.
          GarbeNo.Stamp.Core.Anchor anchor = value.VerticalPosition.Anchor;
          rbTop.Checked = (anchor == GarbeNo.Stamp.Core.Anchor.LeftTop);
          rbCenter.Checked = (anchor == GarbeNo.Stamp.Core.Anchor.Centered);
          rbBottom.Checked = (anchor == GarbeNo.Stamp.Core.Anchor.RightBottom);
        }
			}
    }
    #endregion
  }
}
