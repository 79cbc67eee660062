namespace GarbeNo.Stamp.Controls
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using GarbeNo.Stamp.Core;

	/// <summary>
	/// Edits the FileRenamePolicy and destination folder of the OutputSettings instance it is
	/// given. Changes are written straight into that object, which is not copied.
	/// </summary>
	public class OutputSettingsControl : System.Windows.Forms.UserControl
	{
		private const string DIRECTORY_EMPTY = "A directory must be entered.";
		private const string DIRECTORY_DOES_NOT_EXIST = "The directory {0} does not exists. Do you want to create it?";

		public event EventHandler SettingsChanged;

		private OutputSettings outputSettings;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.GroupBox gbSettings;
		private GarbeNo.Common.Controls.FolderSelection targetDir;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton rbOverwrite;
		private System.Windows.Forms.RadioButton rbCopyToDir;
		private System.Windows.Forms.RadioButton rbRenameFiles;
		private System.ComponentModel.IContainer components;

		private bool singleMode = false;


		public OutputSettingsControl()
		{
			InitializeComponent();

			UpdateEnabledStatus();
		}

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
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputSettingsControl));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.gbSettings = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.rbOverwrite = new System.Windows.Forms.RadioButton();
			this.rbCopyToDir = new System.Windows.Forms.RadioButton();
			this.rbRenameFiles = new System.Windows.Forms.RadioButton();
			this.targetDir = new GarbeNo.Common.Controls.FolderSelection();
			this.gbSettings.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "");
			this.imageList1.Images.SetKeyName(1, "");
			this.imageList1.Images.SetKeyName(2, "");
			// 
			// gbSettings
			// 
			this.gbSettings.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.label1,
																					 this.rbOverwrite,
																					 this.rbCopyToDir,
																					 this.rbRenameFiles,
																					 this.targetDir});
			this.gbSettings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbSettings.Location = new System.Drawing.Point(0, 0);
			this.gbSettings.Name = "gbSettings";
			this.gbSettings.Size = new System.Drawing.Size(632, 96);
			this.gbSettings.TabIndex = 5;
			this.gbSettings.TabStop = false;
			this.gbSettings.Text = "Output destination";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 64);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 16);
			this.label1.TabIndex = 8;
			this.label1.Text = "Output folder";
			// 
			// rbOverwrite
			// 
			this.rbOverwrite.Image = ((System.Drawing.Image)(resources.GetObject("rbOverwrite.Image")));
			this.rbOverwrite.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.rbOverwrite.Location = new System.Drawing.Point(344, 24);
			this.rbOverwrite.Name = "rbOverwrite";
			this.rbOverwrite.Size = new System.Drawing.Size(136, 32);
			this.rbOverwrite.TabIndex = 7;
			this.rbOverwrite.Text = "Over&write original documents";
			this.rbOverwrite.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.rbOverwrite.CheckedChanged += new System.EventHandler(this.rbOverwrite_CheckedChanged);
			// 
			// rbCopyToDir
			// 
			this.rbCopyToDir.Image = ((System.Drawing.Image)(resources.GetObject("rbCopyToDir.Image")));
			this.rbCopyToDir.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.rbCopyToDir.Location = new System.Drawing.Point(176, 24);
			this.rbCopyToDir.Name = "rbCopyToDir";
			this.rbCopyToDir.Size = new System.Drawing.Size(160, 32);
			this.rbCopyToDir.TabIndex = 6;
			this.rbCopyToDir.Text = "&Output stamped documents to folder";
			this.rbCopyToDir.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.rbCopyToDir.CheckedChanged += new System.EventHandler(this.rbCopyToDir_CheckedChanged);
			// 
			// rbRenameFiles
			// 
			this.rbRenameFiles.Image = ((System.Drawing.Image)(resources.GetObject("rbRenameFiles.Image")));
			this.rbRenameFiles.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.rbRenameFiles.Location = new System.Drawing.Point(16, 24);
			this.rbRenameFiles.Name = "rbRenameFiles";
			this.rbRenameFiles.Size = new System.Drawing.Size(152, 32);
			this.rbRenameFiles.TabIndex = 5;
			this.rbRenameFiles.Text = "Save and ove&rwrite original documents";
			this.rbRenameFiles.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.rbRenameFiles.CheckedChanged += new System.EventHandler(this.rbRenameFiles_CheckedChanged);
			// 
			// targetDir
			// 
			this.targetDir.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.targetDir.Location = new System.Drawing.Point(96, 64);
			this.targetDir.Name = "targetDir";
			this.targetDir.SelectedPath = "";
			this.targetDir.Size = new System.Drawing.Size(528, 24);
			this.targetDir.TabIndex = 9;
			this.targetDir.ValueChanged += new System.EventHandler(this.targetDir_ValueChanged);
			// 
			// OutputSettingsControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.gbSettings});
			this.Name = "OutputSettingsControl";
			this.Size = new System.Drawing.Size(632, 96);
			this.gbSettings.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		public OutputSettings OutputSettings
		{
			get
			{
				return outputSettings;
			}
			set
			{
				// The reference is stored before the buttons are set, because assigning Checked
				// below runs the CheckedChanged handlers. Those handlers write into this same
				// object and can raise SettingsChanged during this setter. A null value is stored
				// but leaves the buttons as they were.
				this.outputSettings = value;
				if (value != null)
				{
					rbRenameFiles.Checked = (value.RenamePolicy == FileRenamePolicy.RenameToBak);
					rbCopyToDir.Checked = (value.RenamePolicy == FileRenamePolicy.CopyToFolder);
					rbOverwrite.Checked = (value.RenamePolicy == FileRenamePolicy.Overwrite);

					if (rbCopyToDir.Checked)
					{
						this.targetDir.SelectedPath = value.DestinationFolder;
					}
					else
					{
						this.targetDir.SelectedPath = "";
					}

					UpdateEnabledStatus();
				}
			}
		}

		/// <summary>
		/// Returns false when the folder is empty or the user answers No, and moves focus to the
		/// folder box in both cases. Cancel also returns false but leaves focus where it is. Yes
		/// creates the directory and passes, and an exception from CreateDirectory goes to the
		/// caller.
		/// </summary>
		public bool ValidateControl()
		{
			if (rbCopyToDir.Checked)
			{
				string selectedPath = targetDir.SelectedPath;

				if (selectedPath.Length == 0)
				{
					MessageBox.Show(
						DIRECTORY_EMPTY, 
						null, 
						MessageBoxButtons.OK, 
						MessageBoxIcon.Exclamation);
					targetDir.Focus();
					return false;
				}

				if (!System.IO.Directory.Exists(selectedPath))
				{
					string message = string.Format(DIRECTORY_DOES_NOT_EXIST, selectedPath);
					DialogResult result = MessageBox.Show(message, null, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);

					switch(result)
					{
						case DialogResult.Yes:
							System.IO.Directory.CreateDirectory(selectedPath);
							break;
						case DialogResult.No:
							targetDir.Focus();
							return false;							
						default:
							return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// The control shrinks to hide the folder row unless copy-to-folder is chosen. Both heights
		/// are derived from targetDir's position, with 8 pixels left below it when it is shown.
		/// </summary>
		private void UpdateEnabledStatus()
		{
			targetDir.Enabled = rbCopyToDir.Checked;

			if (rbCopyToDir.Checked)
			{
				this.Height = targetDir.Top + targetDir.Height + 8;
			}
			else
			{
				this.Height = targetDir.Top;
			}
		}

		private void FireSettingsChanged()
		{
			if (SettingsChanged != null)
			{
				SettingsChanged(this, new EventArgs());
			}
		}

		public bool SingleMode 
		{
			get 
			{
				return singleMode;
			}
			set 
			{
				if (singleMode != value)
				{
					singleMode = value;
					UpdateText();
				}
			}
		}

		private void UpdateText() 
		{
			if (singleMode)
			{
				rbRenameFiles.Text = "&Rename original document";
				rbCopyToDir.Text = "&Output to stamped document to folder";
				rbOverwrite.Text = "Over&write original document";
			}
			else
			{
				rbRenameFiles.Text = "&Rename original documents";
				rbCopyToDir.Text = "&Output to stamped documents to folder";
				rbOverwrite.Text = "Over&write original documents";
			}
		}

		#region Event handlers
		
		private void rbRenameFiles_CheckedChanged(object sender, EventArgs e)
		{
			if (this.rbRenameFiles.Checked && this.OutputSettings != null)
			{
				OutputSettings.RenamePolicy = FileRenamePolicy.RenameToBak;
			}
			FireSettingsChanged();
			UpdateEnabledStatus();
		}


		private void rbCopyToDir_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.rbCopyToDir.Checked)
			{
				if (OutputSettings != null)
				{
					OutputSettings.RenamePolicy = FileRenamePolicy.CopyToFolder;
				}


				// An empty folder is filled from the user preference. The assignment raises
				// targetDir_ValueChanged, and that handler stores the folder in DestinationFolder.
				if (targetDir.SelectedPath.Length == 0)
				{
					targetDir.SelectedPath = Preferences.UserPreferences.Preferences.TargetDirectory;
				}				
				UpdateEnabledStatus();
				targetDir.Focus();
			}
			else
			{
				UpdateEnabledStatus();
			}

			FireSettingsChanged();
		}

		private void rbOverwrite_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.rbOverwrite.Checked && this.OutputSettings != null)
			{
				OutputSettings.RenamePolicy = FileRenamePolicy.Overwrite;
			}
			FireSettingsChanged();
			UpdateEnabledStatus();
		}

		private void targetDir_ValueChanged(object sender, System.EventArgs e)
		{
			if (OutputSettings != null)
			{
				OutputSettings.DestinationFolder = targetDir.SelectedPath;
			}
			// Every folder change that targetDir reports overwrites the preference. It becomes the
			// default that rbCopyToDir_CheckedChanged fills in.
			Preferences.UserPreferences.Preferences.TargetDirectory = targetDir.SelectedPath;
			FireSettingsChanged();
		}

		#endregion


	}
}
