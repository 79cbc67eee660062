namespace GarbeNo.Stamp.Controls
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using GarbeNo.Stamp.Core;

	public class LogFilesTab : UserControl
	{
		private ImageList resultImageList;
		private Panel logPane;
		private Label lblLog;
		private Splitter splitter1;
		private Panel resultPane;
		private Label lblResults;
		private ListView lvResults;
		private ColumnHeader chDocument;
		private ColumnHeader chStatus;
		private TextBox tbLog;
		private System.ComponentModel.IContainer components;

		public event DocumentClicked DocumentClick;
		public event DocumentDoubleClicked DocumentDoubleClick;

		public LogFilesTab()
		{
			InitializeComponent();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogFilesTab));
			this.resultImageList = new System.Windows.Forms.ImageList(this.components);
			this.logPane = new System.Windows.Forms.Panel();
			this.tbLog = new System.Windows.Forms.TextBox();
			this.lblLog = new System.Windows.Forms.Label();
			this.resultPane = new System.Windows.Forms.Panel();
			this.lvResults = new System.Windows.Forms.ListView();
			this.chDocument = new System.Windows.Forms.ColumnHeader();
			this.chStatus = new System.Windows.Forms.ColumnHeader();
			this.lblResults = new System.Windows.Forms.Label();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.logPane.SuspendLayout();
			this.resultPane.SuspendLayout();
			this.SuspendLayout();
			// 
			// resultImageList
			// 
			this.resultImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("resultImageList.ImageStream")));
			this.resultImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.resultImageList.Images.SetKeyName(0, "");
			this.resultImageList.Images.SetKeyName(1, "");
			this.resultImageList.Images.SetKeyName(2, "");
			// 
			// logPane
			// 
			this.logPane.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.tbLog,
																				  this.lblLog});
			this.logPane.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.logPane.Location = new System.Drawing.Point(0, 320);
			this.logPane.Name = "logPane";
			this.logPane.Size = new System.Drawing.Size(472, 160);
			this.logPane.TabIndex = 2;
			// 
			// tbLog
			// 
			this.tbLog.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbLog.Location = new System.Drawing.Point(0, 16);
			this.tbLog.Multiline = true;
			this.tbLog.Name = "tbLog";
			this.tbLog.ReadOnly = true;
			this.tbLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.tbLog.Size = new System.Drawing.Size(472, 144);
			this.tbLog.TabIndex = 1;
			// 
			// lblLog
			// 
			this.lblLog.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblLog.Location = new System.Drawing.Point(0, 0);
			this.lblLog.Name = "lblLog";
			this.lblLog.Size = new System.Drawing.Size(472, 16);
			this.lblLog.TabIndex = 0;
			this.lblLog.Text = "Log";
			// 
			// resultPane
			// 
			this.resultPane.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.lvResults,
																					 this.lblResults});
			this.resultPane.Dock = System.Windows.Forms.DockStyle.Fill;
			this.resultPane.Location = new System.Drawing.Point(0, 0);
			this.resultPane.Name = "resultPane";
			this.resultPane.Size = new System.Drawing.Size(472, 312);
			this.resultPane.TabIndex = 4;
			// 
			// lvResults
			// 
			this.lvResults.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.chDocument,
																						this.chStatus});
			this.lvResults.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvResults.FullRowSelect = true;
			this.lvResults.Location = new System.Drawing.Point(0, 16);
			this.lvResults.Name = "lvResults";
			this.lvResults.Size = new System.Drawing.Size(472, 296);
			this.lvResults.SmallImageList = this.resultImageList;
			this.lvResults.TabIndex = 1;
			this.lvResults.UseCompatibleStateImageBehavior = false;
			this.lvResults.View = System.Windows.Forms.View.Details;
			this.lvResults.Click += new System.EventHandler(this.lvResults_Click);
			this.lvResults.DoubleClick += new System.EventHandler(this.lvResults_DoubleClick);
			// 
			// chDocument
			// 
			this.chDocument.Text = "Document";
			this.chDocument.Width = 200;
			// 
			// chStatus
			// 
			this.chStatus.Text = "Status";
			this.chStatus.Width = 80;
			// 
			// lblResults
			// 
			this.lblResults.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblResults.Location = new System.Drawing.Point(0, 0);
			this.lblResults.Name = "lblResults";
			this.lblResults.Size = new System.Drawing.Size(472, 16);
			this.lblResults.TabIndex = 0;
			this.lblResults.Text = "Results";
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter1.Location = new System.Drawing.Point(0, 312);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(472, 8);
			this.splitter1.TabIndex = 3;
			this.splitter1.TabStop = false;
			// 
			// LogFilesTab
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.resultPane,
																		  this.splitter1,
																		  this.logPane});
			this.Name = "LogFilesTab";
			this.Size = new System.Drawing.Size(472, 480);
			this.logPane.ResumeLayout(false);
			this.logPane.PerformLayout();
			this.resultPane.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		public void AddLogLine(LogLevel level, string message)
		{
			if (tbLog.TextLength > 0)
			{
				tbLog.Text += Environment.NewLine;
			}
			tbLog.Text += message;
		}


		public void AddDocument(DocumentInfo doc)
		{

			ListViewItem lvi = lvResults.Items.Add(
				System.IO.Path.GetFileNameWithoutExtension(doc.Path));
			
			lvi.Tag = new ResultDocumentInfo(doc);
			lvi.SubItems.Add("");
			lvi.ImageIndex = 0;

			// Ensure that the new item is visible
			lvResults.EnsureVisible(lvi.Index);
		}

		public void SetResultStatus(string path, string outputPath, DocumentState state)
		{
			foreach (ListViewItem item in lvResults.Items)
			{
				ResultDocumentInfo resultDoc = item.Tag as ResultDocumentInfo;
				if (resultDoc.DocumentInfo.Path == path)
				{
					resultDoc.OutputPath = outputPath;

					item.SubItems[1].Text = State2Text(state);
					item.ImageIndex = State2ImageIndex(state);
					lvResults.EnsureVisible(item.Index);
					break;
				}

			}
		}

		private static string State2Text(DocumentState state)
		{
			switch (state)
			{

			case DocumentState.Loading:
				return "Loading...";
			case DocumentState.Stamping:
				return "Stamping...";
			case DocumentState.Stamped:
				return "Stamped!";
			case DocumentState.Error:
				return "Error";
			default:
				return string.Empty;
			}

		}

		private static int State2ImageIndex(DocumentState state)
		{
			switch (state)
			{
				case DocumentState.Stamped:
					return 1;
				case DocumentState.Error:
					return 2;
				default:
					return 0;
			}
		}

		public void Clear() 
		{
			tbLog.Text = string.Empty;
			lvResults.Items.Clear();
		}

		private void lvResults_Click(object sender, EventArgs e)
		{
			if (lvResults.SelectedItems.Count > 0)
			{
				ListViewItem item = lvResults.SelectedItems[0];
				if (DocumentClick != null)
				{
					ResultDocumentInfo resultDoc = item.Tag as ResultDocumentInfo;
					if (resultDoc.OutputPath != null)
					{
						DocumentClick(this, resultDoc.OutputDocumentInfo);
					}

				}			
			}
		}

		private void lvResults_DoubleClick(object sender, EventArgs e)
		{
			if (lvResults.SelectedItems.Count > 0)
			{
				ListViewItem item = lvResults.SelectedItems[0];
				if (DocumentDoubleClick != null)
				{
					ResultDocumentInfo resultDoc = item.Tag as ResultDocumentInfo;
					if (resultDoc.OutputPath != null)
					{
						DocumentDoubleClick(this, resultDoc.OutputDocumentInfo);
					}
				}
			}
		}

	}
}
