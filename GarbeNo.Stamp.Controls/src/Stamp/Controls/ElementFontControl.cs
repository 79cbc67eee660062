/*
 * Edits the font of a text stamp element: its name, size, bold and italic settings. CurrentElement
 * copies those four properties into the selection controls. Each control's change handler then
 * writes its own property straight back to the element. No handler writes anything until an
 * element has been set.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls
{
	/// <summary>
	/// User control for specifying font information of an element.
	/// </summary>
	public class ElementFontControl : System.Windows.Forms.UserControl, IElementControl
	{
		private System.Windows.Forms.GroupBox gbFont;
		private System.Windows.Forms.Label lbFontSize;
		private System.Windows.Forms.CheckBox cbItalic;
		private System.Windows.Forms.CheckBox cbBold;
		private GarbeNo.Common.Controls.FontSizeSelection fontSizeSelection;
		private GarbeNo.Common.Controls.FontNameSelection fontNameSelection;

		/// <summary>
		/// Holds the element cast to TextStampElement; every handler skips its write while this is
		/// null.
		/// </summary>
		private TextStampElement element;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Constructs a new ElementFontControl.
		/// </summary>
		public ElementFontControl()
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
			this.gbFont = new System.Windows.Forms.GroupBox();
			this.fontSizeSelection = new GarbeNo.Common.Controls.FontSizeSelection();
			this.lbFontSize = new System.Windows.Forms.Label();
			this.cbItalic = new System.Windows.Forms.CheckBox();
			this.cbBold = new System.Windows.Forms.CheckBox();
			this.fontNameSelection = new GarbeNo.Common.Controls.FontNameSelection();
			this.gbFont.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbFont
			// 
			this.gbFont.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.fontSizeSelection,
																				 this.lbFontSize,
																				 this.cbItalic,
																				 this.cbBold,
																				 this.fontNameSelection});
			this.gbFont.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbFont.Location = new System.Drawing.Point(0, 0);
			this.gbFont.Name = "gbFont";
			this.gbFont.Size = new System.Drawing.Size(472, 128);
			this.gbFont.TabIndex = 14;
			this.gbFont.TabStop = false;
			this.gbFont.Text = "Font";
			// 
			// fontSizeSelection
			// 
			this.fontSizeSelection.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
			this.fontSizeSelection.Location = new System.Drawing.Point(16, 96);
			this.fontSizeSelection.Name = "fontSizeSelection";
			this.fontSizeSelection.Size = new System.Drawing.Size(144, 24);
			this.fontSizeSelection.TabIndex = 14;
			this.fontSizeSelection.Value = ((float)(16));
			this.fontSizeSelection.ValueChanged += new System.EventHandler(this.fontSizeSelection_ValueChanged);
			// 
			// lbFontSize
			// 
			this.lbFontSize.Location = new System.Drawing.Point(16, 80);
			this.lbFontSize.Name = "lbFontSize";
			this.lbFontSize.Size = new System.Drawing.Size(64, 16);
			this.lbFontSize.TabIndex = 13;
			this.lbFontSize.Text = "Font size";
			// 
			// cbItalic
			// 
			this.cbItalic.Location = new System.Drawing.Point(96, 56);
			this.cbItalic.Name = "cbItalic";
			this.cbItalic.Size = new System.Drawing.Size(56, 16);
			this.cbItalic.TabIndex = 12;
			this.cbItalic.Text = "Italic";
			this.cbItalic.CheckedChanged += new System.EventHandler(this.cbItalic_CheckedChanged);
			// 
			// cbBold
			// 
			this.cbBold.Location = new System.Drawing.Point(16, 56);
			this.cbBold.Name = "cbBold";
			this.cbBold.Size = new System.Drawing.Size(56, 16);
			this.cbBold.TabIndex = 11;
			this.cbBold.Text = "Bold";
			this.cbBold.CheckedChanged += new System.EventHandler(this.cbBold_CheckedChanged);
			// 
			// fontNameSelection
			// 
			this.fontNameSelection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.fontNameSelection.Location = new System.Drawing.Point(16, 24);
			this.fontNameSelection.Name = "fontNameSelection";
			this.fontNameSelection.Size = new System.Drawing.Size(440, 24);
			this.fontNameSelection.TabIndex = 9;
			this.fontNameSelection.Value = "";
			this.fontNameSelection.ValueChanged += new System.EventHandler(this.fontNameSelection_FontNameChanged);
			// 
			// ElementFontControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.gbFont});
			this.Name = "ElementFontControl";
			this.Size = new System.Drawing.Size(472, 128);
			this.gbFont.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Gets or sets the element that are edited.
		/// </summary>
		public StampElement CurrentElement
		{
			get	{ return element; }
			set 
			{ 
				// Needs a TextStampElement or null; any other StampElement makes the cast throw
				// InvalidCastException. A null value leaves the controls showing the previous
				// element's font.
				element = (TextStampElement) value;
				if (element != null)
				{
					// The element is assigned before these lines, so change events they raise
					// write into this element, not a previous one.
					fontNameSelection.Value = element.FontName;
					fontSizeSelection.Value = element.FontSize;
					cbBold.Checked = element.Bold;
					cbItalic.Checked = element.Italic;
				}
				UpdateEnabledStatus();
			}
		}

		private void UpdateEnabledStatus()
		{
		}


		private void fontNameSelection_FontNameChanged(object sender, System.EventArgs e)
		{
			if (element != null)
			{
				element.FontName = fontNameSelection.Value;
			}
		}

		private void fontSizeSelection_ValueChanged(object sender, System.EventArgs e)
		{
			if (element != null)
			{
				// The size the selection returns is stored in whole points, a fraction dropped. This
				// control applies no range check.
				element.FontSize = (int)fontSizeSelection.Value;
			}
		}

		/// <summary>
		/// Bold and italic are separate flags on the element, so both can be on at once.
		/// </summary>
		private void cbBold_CheckedChanged(object sender, System.EventArgs e)
		{
			if (element != null)
			{
				element.Bold = cbBold.Checked;
			}
		}

		private void cbItalic_CheckedChanged(object sender, System.EventArgs e)
		{
			if (element != null)
			{
				element.Italic = cbItalic.Checked;			
			}
		}
	}
}
