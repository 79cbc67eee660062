/*
 * Lets the user choose a folder by typing a path or by browsing with a folder browser dialog, and
 * exposes the result as SelectedPath. Each text change, whether typed or set in code, raises
 * ValueChanged through tbFolder_TextChanged. A confirmed browse writes the dialog's path back to
 * the box and also raises the event directly.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GarbeNo.Common.Controls
{
	/// <summary>
	/// Summary description for FolderSelection.
	/// </summary>
	public class FolderSelection : System.Windows.Forms.UserControl
	{
		public event EventHandler ValueChanged;

		private System.Windows.Forms.Button cmdBrowse;
		private System.Windows.Forms.TextBox tbFolder;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDlg;
		private System.ComponentModel.Container components = null;

		public FolderSelection()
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
			this.tbFolder = new System.Windows.Forms.TextBox();
			this.cmdBrowse = new System.Windows.Forms.Button();
			this.folderBrowserDlg = new System.Windows.Forms.FolderBrowserDialog();
			this.SuspendLayout();
			// 
			// tbFolder
			// 
			this.tbFolder.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbFolder.Location = new System.Drawing.Point(0, 0);
			this.tbFolder.Name = "tbFolder";
			this.tbFolder.Size = new System.Drawing.Size(528, 20);
			this.tbFolder.TabIndex = 0;
			this.tbFolder.TextChanged += new System.EventHandler(this.tbFolder_TextChanged);
			// 
			// cmdBrowse
			// 
			this.cmdBrowse.Anchor = ((System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.cmdBrowse.Location = new System.Drawing.Point(544, 0);
			this.cmdBrowse.Name = "cmdBrowse";
			this.cmdBrowse.Size = new System.Drawing.Size(24, 16);
			this.cmdBrowse.TabIndex = 1;
			this.cmdBrowse.Text = "...";
			this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
			// 
			// FolderSelection
			// 
			this.Controls.Add(this.cmdBrowse);
			this.Controls.Add(this.tbFolder);
			this.Name = "FolderSelection";
			this.Size = new System.Drawing.Size(576, 24);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public string SelectedPath
		{
			get
			{
				return tbFolder.Text;
			}
			set
			{
				// When the value differs, setting the path raises ValueChanged through the text
				// box's TextChanged handler.
				tbFolder.Text = value;
			}
		}

		private void FireValueChanged()
		{
			if (ValueChanged != null)
			{
				ValueChanged(this, new EventArgs());
			}
		}

		private void cmdBrowse_Click(object sender, System.EventArgs e)
		{
			// Seeding only from non-empty text keeps the dialog's previous selection when the box
			// is blank.
			if (tbFolder.Text != "")
			{
				folderBrowserDlg.SelectedPath = tbFolder.Text;
			}
			if (folderBrowserDlg.ShowDialog() == DialogResult.OK)
			{
				// A cancelled dialog leaves the box untouched and raises nothing.
				tbFolder.Text = folderBrowserDlg.SelectedPath;
				FireValueChanged();
			}
		}

		private void tbFolder_TextChanged(object sender, System.EventArgs e)
		{
			FireValueChanged();
		}
	}
}
