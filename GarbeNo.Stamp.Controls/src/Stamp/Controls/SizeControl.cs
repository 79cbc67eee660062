/*
 * Edits the size of a stamp element: three radio buttons choose how the size is measured and two
 * text boxes hold width and height. Assigning Value selects the radio for the element's SizeType,
 * moves the StampChanged subscription from the previous element's definition to the new one, and
 * loads the boxes and unit labels. Each later change to the definition reloads them. Typing parses
 * the text and writes it back, converted to points for absolute sizes and kept as a percentage
 * otherwise, and leaving a box reloads it in formatted form.
 */
namespace GarbeNo.Stamp.Controls
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
    using GarbeNo.Stamp.Core;
    using SizeType = GarbeNo.Stamp.Core.SizeType;

	/// <summary>
	/// Summary description for SizeControl.
	/// </summary>
	public class SizeControl : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.RadioButton rbContentRelative;
        private System.Windows.Forms.RadioButton rbPageRelative;
        private System.Windows.Forms.RadioButton rbAbsolute;
        private System.Windows.Forms.TextBox tbWidth;
        private System.Windows.Forms.TextBox tbHeight;
        private System.Windows.Forms.Label lbWidthUnit;
        private System.Windows.Forms.Label lbHeightUnit;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// The element whose size is shown; it is null until Value is assigned, and every handler
        /// skips its write while it is null.
        /// </summary>
        private GarbeNo.Stamp.Core.StampElement element;

		public SizeControl()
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
				// Stops listening to the stamp definition.
				Value = null;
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
            this.rbContentRelative = new System.Windows.Forms.RadioButton();
            this.rbPageRelative = new System.Windows.Forms.RadioButton();
            this.rbAbsolute = new System.Windows.Forms.RadioButton();
            this.tbWidth = new System.Windows.Forms.TextBox();
            this.tbHeight = new System.Windows.Forms.TextBox();
            this.lbWidthUnit = new System.Windows.Forms.Label();
            this.lbHeightUnit = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // rbContentRelative
            // 
            this.rbContentRelative.Location = new System.Drawing.Point(0, 0);
            this.rbContentRelative.Name = "rbContentRelative";
            this.rbContentRelative.Size = new System.Drawing.Size(112, 16);
            this.rbContentRelative.TabIndex = 0;
            this.rbContentRelative.Text = "Content relative";
            this.rbContentRelative.CheckedChanged += new System.EventHandler(this.rbContentRelative_CheckedChanged);
            // 
            // rbPageRelative
            // 
            this.rbPageRelative.Location = new System.Drawing.Point(0, 16);
            this.rbPageRelative.Name = "rbPageRelative";
            this.rbPageRelative.Size = new System.Drawing.Size(104, 16);
            this.rbPageRelative.TabIndex = 1;
            this.rbPageRelative.Text = "Page relative";
            this.rbPageRelative.CheckedChanged += new System.EventHandler(this.rbPageRelative_CheckedChanged);
            // 
            // rbAbsolute
            // 
            this.rbAbsolute.Location = new System.Drawing.Point(0, 32);
            this.rbAbsolute.Name = "rbAbsolute";
            this.rbAbsolute.Size = new System.Drawing.Size(104, 16);
            this.rbAbsolute.TabIndex = 2;
            this.rbAbsolute.Text = "Absolute";
            this.rbAbsolute.CheckedChanged += new System.EventHandler(this.rbAbsolute_CheckedChanged);
            // 
            // tbWidth
            // 
            this.tbWidth.Location = new System.Drawing.Point(16, 48);
            this.tbWidth.Name = "tbWidth";
            this.tbWidth.Size = new System.Drawing.Size(56, 20);
            this.tbWidth.TabIndex = 3;
            this.tbWidth.Text = "textBox1";
            this.tbWidth.LostFocus += new System.EventHandler(this.tbWidth_LostFocus);
            this.tbWidth.TextChanged += new System.EventHandler(this.tbWidth_TextChanged);
            // 
            // tbHeight
            // 
            this.tbHeight.Location = new System.Drawing.Point(112, 48);
            this.tbHeight.Name = "tbHeight";
            this.tbHeight.Size = new System.Drawing.Size(56, 20);
            this.tbHeight.TabIndex = 5;
            this.tbHeight.Text = "textBox1";
            this.tbHeight.LostFocus += new System.EventHandler(this.tbHeight_LostFocus);
            this.tbHeight.TextChanged += new System.EventHandler(this.tbHeight_TextChanged);
            // 
            // lbWidthUnit
            // 
            this.lbWidthUnit.BackColor = System.Drawing.Color.Transparent;
            this.lbWidthUnit.Location = new System.Drawing.Point(72, 48);
            this.lbWidthUnit.Name = "lbWidthUnit";
            this.lbWidthUnit.Size = new System.Drawing.Size(40, 16);
            this.lbWidthUnit.TabIndex = 6;
            this.lbWidthUnit.Text = "?";
            this.lbWidthUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbHeightUnit
            // 
            this.lbHeightUnit.Location = new System.Drawing.Point(168, 48);
            this.lbHeightUnit.Name = "lbHeightUnit";
            this.lbHeightUnit.Size = new System.Drawing.Size(24, 16);
            this.lbHeightUnit.TabIndex = 7;
            this.lbHeightUnit.Text = "?";
            this.lbHeightUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SizeControl
            // 
            this.Controls.Add(this.lbHeightUnit);
            this.Controls.Add(this.lbWidthUnit);
            this.Controls.Add(this.tbHeight);
            this.Controls.Add(this.tbWidth);
            this.Controls.Add(this.rbAbsolute);
            this.Controls.Add(this.rbPageRelative);
            this.Controls.Add(this.rbContentRelative);
            this.Name = "SizeControl";
            this.Size = new System.Drawing.Size(288, 72);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

        public GarbeNo.Stamp.Core.StampElement Value
        {
            get
            {
                return element;
            }
            set
            {
                // Reassigning the same element does nothing, so it is neither reloaded nor
                // subscribed a second time.
                if(element != value)
                {
                    if (element != null)
                    {
                        // Removal with a fresh delegate works because delegates to the same method
                        // on the same instance compare equal.
                        element.StampDefinition.StampChanged -= new StampChangedDelegate(StampDefinition_StampChanged);
                    }
                    // Stored before the radios are set, so the CheckedChanged handlers they raise
                    // write the matching SizeType into the new element rather than into the old
                    // one.
                    this.element = value;
                    // Null detaches the control: the boxes and labels keep their last content.
                    if (value != null)
                    {
                        rbContentRelative.Checked = value.SizeType == SizeType.ContentRelative;
                        rbPageRelative.Checked = value.SizeType == SizeType.PageRelative;
                        rbAbsolute.Checked = value.SizeType == SizeType.Absolute;

                        value.StampDefinition.StampChanged += new StampChangedDelegate(StampDefinition_StampChanged);
                        LoadValue();
                        UpdateEnabledStatus();
                    }
                }
            }
        }

        #region Event handlers
        private void rbContentRelative_CheckedChanged(object sender, System.EventArgs e)
        {
            // Switching raises CheckedChanged on both the button being cleared and the one being
            // set; testing Checked makes only the newly set one write.
            if(element != null && rbContentRelative.Checked)
            {
                element.SizeType = SizeType.ContentRelative;
                UpdateEnabledStatus();
            }
        }

        private void rbPageRelative_CheckedChanged(object sender, System.EventArgs e)
        {
            if(element != null && rbPageRelative.Checked)
            {
                element.SizeType = SizeType.PageRelative;
                UpdateEnabledStatus();
            }
        }

        private void rbAbsolute_CheckedChanged(object sender, System.EventArgs e)
        {
            if(element != null && rbAbsolute.Checked)
            {
                element.SizeType = SizeType.Absolute;
                UpdateEnabledStatus();
            }
        }
        #endregion

        private void UpdateEnabledStatus()
        {
        }

        /// <summary>
        /// A focused box is left untouched so that text being typed is not replaced while the user
        /// edits. It is reformatted when focus leaves. Without an element there is nothing to load.
        /// </summary>
        private void LoadValue()
        {
            if (element == null)
            {
                return;
            }
            if (!tbWidth.Focused)
            {
                tbWidth.Text = SizeToText(element.Width);
            }
            
            if (!tbHeight.Focused)
            {
                tbHeight.Text = SizeToText(element.Height);
            }

            string postfix = GetPostfix();

            // The width label ends in " x" so the two boxes read as width by height.
            lbWidthUnit.Text = postfix + "  x";
            lbHeightUnit.Text = postfix;
        }

        /// <summary>
        /// Only absolute sizes use the definition's unit: Cm and Inch map to their suffixes and any
        /// other unit to none. Both relative kinds show the percentage suffix.
        /// </summary>
        private string GetPostfix()
        {
            if(element.SizeType == SizeType.Absolute)
            {
                switch(element.StampDefinition.Unit)
                {
                case Unit.Cm:
                    return UIConstants.CM_POSTFIX;
                case Unit.Inch:
                    return UIConstants.INCH_POSTFIX;
                default:
                    return string.Empty;
                }
            }
            else
            {
                return UIConstants.PERCENTAGE_POSTFIX;
            }
        }

        /// <summary>
        /// Fires for every change to the definition, including ones this control makes while the
        /// user types. LoadValue's focus check keeps the box being edited from being rewritten.
        /// </summary>
        private void StampDefinition_StampChanged(object sender, StampChange change)
        {
            LoadValue();
        }

        /// <summary>
        /// Text that does not parse, such as an empty box or a trailing "-", throws. The exception
        /// is swallowed, so the element keeps its last valid width. Text that only shows the
        /// stored size, as LoadValue writes it, is not parsed back, so displaying it does not
        /// round it.
        /// </summary>
        private void tbWidth_TextChanged(object sender, System.EventArgs e)
        {
            if (element != null && tbWidth.Text != SizeToText(element.Width))
            {
                try
                {
                    element.Width = TextToSize(tbWidth.Text);
                }
                catch
                {
                }   
            }
        }

        /// <summary>
        /// Same as the width handler, applied to the height.
        /// </summary>
        private void tbHeight_TextChanged(object sender, System.EventArgs e)
        {
            if (element != null && tbHeight.Text != SizeToText(element.Height))
            {
                try
                {
                    element.Height = TextToSize(tbHeight.Text);
                }
                catch
                {
                }   
            }
        }

        /// <summary>
        /// Absolute sizes are stored in points and converted to the definition's unit for display;
        /// relative sizes are shown as stored. The "f" format uses the culture's default decimals,
        /// so 50 shows as 50.00 where that default is two.
        /// </summary>
        private string SizeToText(double size)
        {

            double s;

            switch(element.SizeType)
            {
            case SizeType.Absolute:  
                // entered size is in 'Unit', convert to points
                s = StampDefinition.PointsToValue(element.StampDefinition.Unit, size);
                break;
            default:
                // Page and content relative sizes are always in percentages
                s = size;
                break;
            }

            return s.ToString("f");
        }

        private double TextToSize(string text)
        {
            // Parses with the current culture and no range check. Empty or non-numeric text
            // throws, which the TextChanged handlers swallow, while a negative number passes
            // through.
            double size = double.Parse(text.Trim());
            
            // The conversion follows the mode selected now, so the same text is read in the
            // definition's unit under Absolute and as a percentage otherwise.
            SizeType sizeType = element.SizeType;

            switch(sizeType)
            {
            case SizeType.Absolute:  
                // entered size is in 'Unit', convert to points
                return StampDefinition.ValueToPoints(element.StampDefinition.Unit, size);
            default:
                // Page and content relative sizes are always in percentages
                return size;
            }        
        }

        private void tbWidth_LostFocus(object sender, System.EventArgs e)
        {
            // Also refreshes the height box, if it is not focused, and both unit labels.
            LoadValue();
        }

        private void tbHeight_LostFocus(object sender, System.EventArgs e)
        {
            LoadValue();
        }

    }
}
