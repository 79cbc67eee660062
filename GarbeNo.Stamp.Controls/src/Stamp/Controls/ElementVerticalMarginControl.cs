/*
 * Places a VerticalMarginControl in a titled group box. Setting CurrentElement hands the element's
 * VerticalPosition to it as its Value, and that control does the margin editing.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GarbeNo.Common.Controls;
using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls
{
  public class ElementVerticalMarginControl : System.Windows.Forms.UserControl, IElementControl
  {
    #region Instance Variables
    private GarbeNo.Stamp.Core.StampElement element;
    private System.Windows.Forms.GroupBox gbMargin;
    private VerticalMarginControl marginControl;
    /// <summary>
    /// Created null and never assigned here, so Dispose has nothing extra to release.
    /// </summary>
    private System.ComponentModel.Container components = null;
    #endregion

    #region Constructor
    public ElementVerticalMarginControl()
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
      this.gbMargin = new System.Windows.Forms.GroupBox();
      this.marginControl = new GarbeNo.Stamp.Controls.VerticalMarginControl();
      this.gbMargin.SuspendLayout();
      this.SuspendLayout();
      // 
      // gbMargin
      // 
      this.gbMargin.Controls.Add(this.marginControl);
      this.gbMargin.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gbMargin.Location = new System.Drawing.Point(0, 0);
      this.gbMargin.Name = "gbMargin";
      this.gbMargin.Size = new System.Drawing.Size(248, 88);
      this.gbMargin.TabIndex = 0;
      this.gbMargin.TabStop = false;
      this.gbMargin.Text = "Margin";
      // 
      // marginControl
      // 
      this.marginControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.marginControl.Location = new System.Drawing.Point(16, 24);
      this.marginControl.Name = "marginControl";
      this.marginControl.Size = new System.Drawing.Size(224, 56);
      this.marginControl.TabIndex = 0;
      this.marginControl.Value = null;
      // 
      // ElementVerticalMarginControl
      // 
      this.Controls.Add(this.gbMargin);
      this.Name = "ElementVerticalMarginControl";
      this.Size = new System.Drawing.Size(248, 88);
      this.gbMargin.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    #region Properties
    /// <summary>
    /// Lets the hosting form replace the default caption "Margin".
    /// </summary>
    public string GroupBoxText
    {
      get
      {
        return gbMargin.Text;
      }
      set
      {
        gbMargin.Text = value;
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
        // Assigning null stores null but leaves the margin control showing the previous element's
        // position.
        if (value != null)
        {
          // The margin control gets the element's VerticalPosition, not the element itself.
          marginControl.Value = value.VerticalPosition;
        }
      }
    }
    #endregion
  }
}
