/*
 * Edits one StampPosition. Two radio buttons choose absolute or page-relative placement, and a
 * text box holds the value, shown in the definition's unit or as a percentage. Assigning Value
 * subscribes to the owning definition's StampChanged event so that outside changes refresh the
 * display, and Dispose clears Value to drop that subscription. Each keystroke that leaves
 * parseable text is converted back and stored.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GarbeNo.Stamp.Controls
{
	/// <summary>
	/// Summary description for VerticalMarginControl.
	/// </summary>
	public class VerticalMarginControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label lbPostfix;
		private System.Windows.Forms.TextBox tbValue;
		private System.Windows.Forms.RadioButton rbRelative;
		private System.Windows.Forms.RadioButton rbAbsolute;
		private GarbeNo.Stamp.Core.StampPosition position;

		public VerticalMarginControl()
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
			this.lbPostfix = new System.Windows.Forms.Label();
			this.tbValue = new System.Windows.Forms.TextBox();
			this.rbRelative = new System.Windows.Forms.RadioButton();
			this.rbAbsolute = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// lbPostfix
			// 
			this.lbPostfix.Location = new System.Drawing.Point(104, 32);
			this.lbPostfix.Name = "lbPostfix";
			this.lbPostfix.Size = new System.Drawing.Size(40, 24);
			this.lbPostfix.TabIndex = 9;
			this.lbPostfix.Text = "?";
			this.lbPostfix.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tbValue
			// 
			this.tbValue.Location = new System.Drawing.Point(16, 32);
			this.tbValue.Name = "tbValue";
			this.tbValue.Size = new System.Drawing.Size(88, 20);
			this.tbValue.TabIndex = 8;
			this.tbValue.Text = "<value>";
			this.tbValue.TextChanged += new System.EventHandler(this.tbValue_TextChanged);
			this.tbValue.LostFocus += new System.EventHandler(this.tbValue_LostFocus);
			// 
			// rbRelative
			// 
			this.rbRelative.Location = new System.Drawing.Point(0, 16);
			this.rbRelative.Name = "rbRelative";
			this.rbRelative.Size = new System.Drawing.Size(88, 16);
			this.rbRelative.TabIndex = 6;
			this.rbRelative.Text = "Page relative";
			this.rbRelative.CheckedChanged += new System.EventHandler(this.rbRelative_CheckedChanged);
			// 
			// rbAbsolute
			// 
			this.rbAbsolute.Location = new System.Drawing.Point(0, 0);
			this.rbAbsolute.Name = "rbAbsolute";
			this.rbAbsolute.Size = new System.Drawing.Size(88, 16);
			this.rbAbsolute.TabIndex = 5;
			this.rbAbsolute.Text = "Absolute";
			this.rbAbsolute.CheckedChanged += new System.EventHandler(this.rbAbsolute_CheckedChanged);
			// 
			// VerticalMarginControl
			// 
			this.Controls.Add(this.tbValue);
			this.Controls.Add(this.rbRelative);
			this.Controls.Add(this.rbAbsolute);
			this.Controls.Add(this.lbPostfix);
			this.Name = "VerticalMarginControl";
			this.Size = new System.Drawing.Size(184, 56);
			this.ResumeLayout(false);

		}
		#endregion

		public GarbeNo.Stamp.Core.StampPosition Value
		{
			get { return position; }
			set 
			{ 
				if(!object.ReferenceEquals(position, value))
				{
					// The handler is detached from the old definition before the field changes, so
					// a replaced position no longer refreshes this control.
					if(position != null) position.Element.StampDefinition.StampChanged -= new GarbeNo.Stamp.Core.StampChangedDelegate(this.StampDefinition_StampChanged);
					this.position = value;

					if(value != null)
					{
						value.Element.StampDefinition.StampChanged += new GarbeNo.Stamp.Core.StampChangedDelegate(this.StampDefinition_StampChanged);
						// Setting these fires the CheckedChanged handlers, which write the same
						// type back to the position that was just assigned.
						rbAbsolute.Checked = value.Absolute;
						rbRelative.Checked = value.Relative;
						this.LoadValue();
					}
				}
			}
		}

		private void rbAbsolute_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only the button that turns on writes, so the other button turning off does not
			// overwrite the type.
			if(position != null && rbAbsolute.Checked) position.PositionType = Core.PositionType.Absolute;
		}

		private void rbRelative_CheckedChanged(object sender, System.EventArgs e)
		{
			if(position != null && rbRelative.Checked) position.PositionType = Core.PositionType.Percentage;
		}

		private void StampDefinition_StampChanged(object sender, GarbeNo.Stamp.Core.StampChange change)
		{
			this.LoadValue();
		}

		private void LoadValue()
		{
			if(position != null)
			{
				// A focused box is left alone so that refreshes caused by the user's own edits do
				// not replace what is being typed. tbValue_LostFocus reloads the box afterwards.
				if(!tbValue.Focused) tbValue.Text = this.PositionToText(position.Value);
				lbPostfix.Text = GetPostfix();
			}
		}

		private string GetPostfix()
		{
			// Absolute values show the definition's unit: cm, the inch mark, or nothing for any
			// other unit. Relative values show %.
			if(position.Absolute)
			{
				switch(position.Element.StampDefinition.Unit)
				{
					case GarbeNo.Stamp.Core.Unit.Cm:
						return UIConstants.CM_POSTFIX;
					case GarbeNo.Stamp.Core.Unit.Inch:
						return UIConstants.INCH_POSTFIX;
					default:
						return string.Empty;
				}
			}
			else return UIConstants.PERCENTAGE_POSTFIX;
		}

		private void tbValue_TextChanged(object sender, System.EventArgs e)
		{
			// Text that only shows the stored value, as LoadValue writes it, is not parsed back,
			// so displaying the value does not round it.
			if(position != null && tbValue.Text != this.PositionToText(position.Value)) 
			{
				try
				{
					// Text that does not parse throws here and is ignored, so the stored value
					// stays unchanged until the next valid edit.
					position.Value = this.TextToPosition(tbValue.Text);
				}
				catch
				{}
			}
		}

		private string PositionToText(double value)
		{      
			if(position.Absolute) value = GarbeNo.Stamp.Core.StampDefinition.PointsToValue(position.Element.StampDefinition.Unit, value);	
			// The "f" format uses the culture's default number of fixed-point digits, typically
			// two, so a relative 12.5 shows as 12.50.
			return value.ToString("f");
		}

		private double TextToPosition(string text)
		{
			// The text is parsed with the current culture. Relative percentages are stored as
			// typed, and absolute values are converted to points.
			double value = double.Parse(text.Trim());
			if(position.Absolute) return GarbeNo.Stamp.Core.StampDefinition.ValueToPoints(position.Element.StampDefinition.Unit, value);
			else return value;
		}

		private void tbValue_LostFocus(object sender, System.EventArgs e)
		{
			LoadValue();
		}
	}
}
