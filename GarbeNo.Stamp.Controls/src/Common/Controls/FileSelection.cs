/*
 * Lets the user pick a file path by typing it into a text box or by browsing with an open-file
 * dialog, and reports each change through ValueChanged. Typed edits reach ValueChanged through
 * tbFile_TextChanged. A browse seeds the dialog from the box, copies the chosen name back and
 * raises the event itself. DefaultExt, Title, Filter and FilterIndex pass straight through to the
 * dialog, so they only affect the next browse.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GarbeNo.Common.Controls
{
	/// <summary>
	/// Summary description for FileSelection.
	/// </summary>
	public class FileSelection : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Raised with empty EventArgs when the path text changes, including changes made through
		/// FileName.
		/// </summary>
		public event EventHandler ValueChanged;

		private System.Windows.Forms.TextBox tbFile;
		private System.Windows.Forms.Button cmdBrowse;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private  System.ComponentModel.Container components = null;

		public FileSelection()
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
			this.tbFile = new System.Windows.Forms.TextBox();
			this.cmdBrowse = new System.Windows.Forms.Button();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// tbFile
			// 
			this.tbFile.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.tbFile.Location = new System.Drawing.Point(0, 0);
			this.tbFile.Name = "tbFile";
			this.tbFile.Size = new System.Drawing.Size(528, 20);
			this.tbFile.TabIndex = 0;
			this.tbFile.Text = "";
			this.tbFile.TextChanged += new System.EventHandler(this.tbFile_TextChanged);
			// 
			// cmdBrowse
			// 
			this.cmdBrowse.Anchor = ((System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.cmdBrowse.Location = new System.Drawing.Point(536, 0);
			this.cmdBrowse.Name = "cmdBrowse";
			this.cmdBrowse.Size = new System.Drawing.Size(24, 16);
			this.cmdBrowse.TabIndex = 1;
			this.cmdBrowse.Text = "...";
			this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
			// 
			// FileSelection
			// 
			this.Controls.Add(this.cmdBrowse);
			this.Controls.Add(this.tbFile);
			this.Name = "FileSelection";
			this.Size = new System.Drawing.Size(568, 16);
			this.ResumeLayout(false);
		}
		#endregion

		public string FileName
		{
			get 
			{
				return tbFile.Text;
			}
			set
			{
				// When the text differs, this assignment raises TextChanged, so it also triggers
				// ValueChanged.
				tbFile.Text = value;
			}
		}

		public string DefaultExt
		{
			get 
			{
				return openFileDialog.DefaultExt;
			}
			set
			{
				openFileDialog.DefaultExt = value;
			}
		}

		public string Title
		{
			get 
			{
				return openFileDialog.Title;
			}
			set
			{
				openFileDialog.Title = value;
			}
		}

		public string Filter
		{
			get 
			{
				return openFileDialog.Filter;
			}
			set
			{
				openFileDialog.Filter = value;
			}
		}

		/// <summary>
		/// OpenFileDialog counts this index from one, pointing at a pair of entries in Filter.
		/// </summary>
		public int FilterIndex
		{
			get 
			{
				return openFileDialog.FilterIndex;
			}
			set
			{
				openFileDialog.FilterIndex = value;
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
			// An empty box leaves the dialog's previous FileName in place instead of clearing it.
			if (tbFile.Text != "")
			{
				openFileDialog.FileName = tbFile.Text;
			}
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				// The box changes only on OK. If the name differs, TextChanged raises
				// ValueChanged, and the call below raises it again.
				tbFile.Text = openFileDialog.FileName;
				FireValueChanged();
			}
		}

		private void tbFile_TextChanged(object sender, EventArgs e)
		{
			FireValueChanged();
		}
	}
}
