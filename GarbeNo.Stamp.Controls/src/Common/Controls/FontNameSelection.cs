/*
 * Offers a drop-down list of font names from FontMapper, with PDF font names first and installed
 * TrueType names after them, and exposes the chosen entry as Value. The list is filled once in the
 * constructor. ValueChanged is raised only when the combo box's selected index changes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GarbeNo.Common.PdfKit;

namespace GarbeNo.Common.Controls
{
	/// <summary>
	/// Summary description for FontNameSelection.
	/// </summary>
	public class FontNameSelection : System.Windows.Forms.UserControl
	{
		public event EventHandler ValueChanged;

		private System.Windows.Forms.ComboBox cbFont;
		private System.ComponentModel.Container components = null;

		public FontNameSelection()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// This call must follow InitializeComponent, because FillItems needs cbFont to exist.
			FillItems();
		}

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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.cbFont = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// cbFont
			// 
			this.cbFont.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cbFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbFont.Location = new System.Drawing.Point(0, 0);
			this.cbFont.Name = "cbFont";
			this.cbFont.Size = new System.Drawing.Size(312, 21);
			this.cbFont.TabIndex = 0;
			this.cbFont.SelectedIndexChanged += new System.EventHandler(this.cbFont_SelectedIndexChanged);
			// 
			// FontNameSelection
			// 
			this.Controls.Add(this.cbFont);
			this.Name = "FontNameSelection";
			this.Size = new System.Drawing.Size(312, 24);
			this.ResumeLayout(false);
		}
		#endregion

		public string Value
		{
			get { return cbFont.Text; }
			// ValueChanged follows only from a change of selected index, not from this setter
			// directly.
			set { cbFont.Text = value; }
		}

		private void FireValueChanged()
		{
			if (ValueChanged != null)
			{
				ValueChanged(this, new EventArgs());
			}
		}

		private void FillItems()
		{
			// Clearing first makes a repeat call rebuild the list rather than append to it. A name
			// found in both sources is added twice.
			cbFont.Items.Clear();
			foreach (string s in FontMapper.PdfFontNames)
			{
				cbFont.Items.Add(s);
			}
			foreach (string s in FontMapper.InstalledTrueTypeFontNames)
			{
				cbFont.Items.Add(s);
			}
		}

		private void cbFont_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			FireValueChanged();
		}
	}
}
