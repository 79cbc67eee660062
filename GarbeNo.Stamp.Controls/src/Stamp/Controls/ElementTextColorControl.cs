/*
 * Shows and edits the TextColor of a TextStampElement through a ColorPicker placed in a group box.
 * Setting CurrentElement casts the element, stores it and copies its color into the picker. The
 * picker's ColorChanged event writes the picked color back to the stored element. No color is
 * written while no element is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GarbeNo.Common.Controls;
using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls
{
	public class ElementTextColorControl : System.Windows.Forms.UserControl, IElementControl
	{
		#region Instance Variables
		/// <summary>
		/// Typed as TextStampElement because TextColor is read and written through it.
		/// </summary>
		private GarbeNo.Stamp.Core.TextStampElement element;
		private System.Windows.Forms.GroupBox gbColor;
    private ColorPicker fontColorPicker;
    /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructor
		public ElementTextColorControl()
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
      this.gbColor = new System.Windows.Forms.GroupBox();
      this.fontColorPicker = new ColorPicker();
      this.gbColor.SuspendLayout();
      this.SuspendLayout();
      // 
      // gbColor
      // 
      this.gbColor.Controls.Add(this.fontColorPicker);
      this.gbColor.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gbColor.Location = new System.Drawing.Point(0, 0);
      this.gbColor.Name = "gbColor";
      this.gbColor.Size = new System.Drawing.Size(368, 56);
      this.gbColor.TabIndex = 16;
      this.gbColor.TabStop = false;
      this.gbColor.Text = "Text color";
      // 
      // fontColorPicker
      // 
      this.fontColorPicker.Color = System.Drawing.Color.Red;
      this.fontColorPicker.Location = new System.Drawing.Point(16, 24);
      this.fontColorPicker.Name = "fontColorPicker";
      this.fontColorPicker.Size = new System.Drawing.Size(16, 16);
      this.fontColorPicker.TabIndex = 3;
      this.fontColorPicker.ColorChanged += new System.EventHandler(this.fontColorPicker_ColorChanged);
      // 
      // ElementTextColorControl
      // 
      this.Controls.Add(this.gbColor);
      this.Name = "ElementTextColorControl";
      this.Size = new System.Drawing.Size(368, 56);
      this.gbColor.ResumeLayout(false);
      this.ResumeLayout(false);
      
    }
		#endregion

		#region Properties
		public StampElement CurrentElement
		{
			get
			{
				return element;
			}
			set
			{
				// A StampElement of any other type makes this cast throw InvalidCastException.
				// Null passes through the cast.
				this.element = (TextStampElement) value;
				if (element != null)
				{
          // The element is stored before this line, so any ColorChanged raised here writes the
          // same color back to it.
          fontColorPicker.Color = element.TextColor;
        }
				UpdateEnabledStatus();
			}
		}
		#endregion

    #region Event handling
    /// <summary>
    /// Changes made while no element is set stay in the picker only.
    /// </summary>
    private void fontColorPicker_ColorChanged(object sender, EventArgs e)
    {
      if (element != null)
      {
        element.TextColor = fontColorPicker.Color;
      }
    }

    private void UpdateEnabledStatus()
    {

    }
    #endregion
  }
}
