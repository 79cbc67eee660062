/*
 * Edits one StampPosition through a small panel: two radio buttons pick absolute or page-relative
 * placement, an anchor picker sets the anchor, and a text box holds the coordinate. Assigning
 * Value subscribes to the stamp definition's StampChanged, so the text and the unit label reload
 * whenever the stamp changes, and Dispose clears Value to drop that subscription. Text is
 * converted between stored points and the definition's unit only in absolute mode.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;

using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls
{
	public class PositionControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.RadioButton rbAbsolute;
		private System.Windows.Forms.RadioButton rbRelative;
		private GarbeNo.Stamp.Controls.AnchorControl anchorControl;
		private System.Windows.Forms.TextBox tbValue;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label lbPostfix;
		private StampPosition position = null;

		public PositionControl()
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
					components.Dispose();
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
			this.rbAbsolute = new System.Windows.Forms.RadioButton();
			this.rbRelative = new System.Windows.Forms.RadioButton();
			this.anchorControl = new GarbeNo.Stamp.Controls.AnchorControl();
			this.tbValue = new System.Windows.Forms.TextBox();
			this.lbPostfix = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// rbAbsolute
			// 
			this.rbAbsolute.Location = new System.Drawing.Point(0, 0);
			this.rbAbsolute.Name = "rbAbsolute";
			this.rbAbsolute.Size = new System.Drawing.Size(88, 16);
			this.rbAbsolute.TabIndex = 0;
			this.rbAbsolute.Text = "Absolute";
			this.rbAbsolute.CheckedChanged += new System.EventHandler(this.rbAbsolute_CheckedChanged);
			// 
			// rbRelative
			// 
			this.rbRelative.Location = new System.Drawing.Point(0, 16);
			this.rbRelative.Name = "rbRelative";
			this.rbRelative.Size = new System.Drawing.Size(88, 16);
			this.rbRelative.TabIndex = 1;
			this.rbRelative.Text = "Page relative";
			this.rbRelative.CheckedChanged += new System.EventHandler(this.rbRelative_CheckedChanged);
			// 
			// anchorControl
			// 
			this.anchorControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.anchorControl.Direction = AnchorDirection.Horizontal;
			this.anchorControl.Location = new System.Drawing.Point(200, 0);
			this.anchorControl.Name = "anchorControl";
			this.anchorControl.Size = new System.Drawing.Size(24, 24);
			this.anchorControl.TabIndex = 2;
			this.anchorControl.Value = GarbeNo.Stamp.Core.Anchor.LeftTop;
			this.anchorControl.ValueChanged += new System.EventHandler(this.anchorControl_ValueChanged);
			// 
			// tbValue
			// 
			this.tbValue.Location = new System.Drawing.Point(16, 32);
			this.tbValue.Name = "tbValue";
			this.tbValue.Size = new System.Drawing.Size(88, 20);
			this.tbValue.TabIndex = 3;
			this.tbValue.Text = "<value>";
			this.tbValue.LostFocus += new System.EventHandler(this.tbValue_LostFocus);
			this.tbValue.TextChanged += new System.EventHandler(this.tbValue_TextChanged);
			// 
			// lbPostfix
			// 
			this.lbPostfix.Location = new System.Drawing.Point(104, 32);
			this.lbPostfix.Name = "lbPostfix";
			this.lbPostfix.Size = new System.Drawing.Size(40, 24);
			this.lbPostfix.TabIndex = 4;
			this.lbPostfix.Text = "?";
			this.lbPostfix.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// PositionControl
			// 
			this.Controls.Add(this.lbPostfix);
			this.Controls.Add(this.tbValue);
			this.Controls.Add(this.anchorControl);
			this.Controls.Add(this.rbRelative);
			this.Controls.Add(this.rbAbsolute);
			this.Name = "PositionControl";
			this.Size = new System.Drawing.Size(232, 56);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public StampPosition Value
		{
			get
			{
				return this.position;
			}
			set
			{
				// Reassigning the same position does nothing, so the handler is never subscribed
				// twice.
				if (this.position != value)
				{
					if (this.position != null)
					{
						// Unsubscribe from the old definition first, otherwise it would keep
						// calling LoadValue for a position no longer shown.
						this.position.Element.StampDefinition.StampChanged -= new StampChangedDelegate(StampDefinition_StampChanged);
					}
					this.position = value;

					if (value != null)
					{
						this.position.Element.StampDefinition.StampChanged += new StampChangedDelegate(StampDefinition_StampChanged);

						// The field already holds the new position here, so the CheckedChanged
						// handlers raised by these assignments write the same type back into it.
						this.rbAbsolute.Checked = value.Absolute;
						this.rbRelative.Checked = value.Relative;

						this.anchorControl.Value = value.Anchor;

						this.LoadValue();
					}
				}
			}
		}

		public AnchorDirection Direction
		{
			get
			{
				return this.anchorControl.Direction;
			}
			set
			{
				this.anchorControl.Direction = value;
			}
		}

		private void rbAbsolute_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only the button that became checked writes, because the button being unchecked also
			// raises CheckedChanged and must be ignored.
			if (this.position != null && this.rbAbsolute.Checked)
			{
				this.position.PositionType = PositionType.Absolute;
			}
		}

		private void rbRelative_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.position != null && this.rbRelative.Checked)
			{
				this.position.PositionType = PositionType.Percentage;
			}
		}

		private void anchorControl_ValueChanged(object sender, System.EventArgs e)
		{
			if (this.position != null)
			{
				this.position.Anchor = this.anchorControl.Value;
			}
		}

		private void StampDefinition_StampChanged(object sender, StampChange change)
		{
			this.LoadValue();
		}

		private void LoadValue()
		{
			if (this.position != null)
			{
				// Text is left alone while the user is typing so that a reload does not overwrite
				// the edit; tbValue_LostFocus reloads it afterwards.
				if (!this.tbValue.Focused)
				{
					this.tbValue.Text = this.PositionToText(this.position.Value);
				}

				this.lbPostfix.Text = GetPostfix();
			}
		}

		private string GetPostfix()
		{
			if (this.position.Absolute)
			{
				switch (this.position.Element.StampDefinition.Unit)
				{
					case Unit.Inch: return UIConstants.INCH_POSTFIX;
					case Unit.Cm: return UIConstants.CM_POSTFIX;
					default: return string.Empty;
				}
			}
			else
			{
				return UIConstants.PERCENTAGE_POSTFIX;
			}
		}

		private void tbValue_TextChanged(object sender, System.EventArgs e)
		{
			// Text that only shows the stored value, as LoadValue writes it, is not parsed back
			// into the position, so displaying it does not round it.
			if (this.position != null && this.tbValue.Text != this.PositionToText(this.position.Value))
			{
				try
				{
					// double.Parse throws on empty or partial input such as "-"; the exception is
					// swallowed and the position keeps its last value.
					this.position.Value = this.TextToPosition(this.tbValue.Text);
				}
				catch {}
			}
		}

		private string PositionToText(double value)
		{
			if (this.position.Absolute)
			{
				// Positions are stored in points; only absolute ones are converted to the
				// definition's unit for display, while percentages pass through.
				value = StampDefinition.PointsToValue(this.position.Element.StampDefinition.Unit, value);
			}

			// Fixed-point format uses the current culture's decimal digits, e.g. 12.5 shows as
			// 12.50 where that count is two.
			return value.ToString("f");
		}

		private double TextToPosition(string text)
		{
			double value = double.Parse(text.Trim());

			if (this.position.Absolute)
			{
				return StampDefinition.ValueToPoints(this.position.Element.StampDefinition.Unit, value);
			}

			return value;
		}

		private void tbValue_LostFocus(object sender, System.EventArgs e)
		{
			this.LoadValue();
		}
	}
}
