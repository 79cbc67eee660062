/*
 * Edits a DocumentInformation object through four captioned fields for title, author, subject and
 * keywords inside one group box. Assigning the DocumentInformation property copies the object's
 * values into the fields. Each field's ValueChanged handler then writes its edited text back into
 * that same object, so changes reach it directly with no separate save step.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls
{
	public class DocumentInformationControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Required designer variable
		/// </summary>
		private Container components = null;
		private DocumentInformation documentInformation;
		private DocumentInformationField fldKeywords;
		private DocumentInformationField fldSubject;
		private DocumentInformationField fldAuthor;
		private DocumentInformationField fldTitle;
		private System.Windows.Forms.GroupBox gbDocumentInfo;

		public DocumentInformationControl()
		{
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.gbDocumentInfo = new System.Windows.Forms.GroupBox();
			this.fldKeywords = new GarbeNo.Stamp.Controls.DocumentInformationField();
			this.fldSubject = new GarbeNo.Stamp.Controls.DocumentInformationField();
			this.fldAuthor = new GarbeNo.Stamp.Controls.DocumentInformationField();
			this.fldTitle = new GarbeNo.Stamp.Controls.DocumentInformationField();
			this.gbDocumentInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbDocumentInfo
			// 
			this.gbDocumentInfo.Controls.Add(this.fldKeywords);
			this.gbDocumentInfo.Controls.Add(this.fldSubject);
			this.gbDocumentInfo.Controls.Add(this.fldAuthor);
			this.gbDocumentInfo.Controls.Add(this.fldTitle);
			this.gbDocumentInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbDocumentInfo.Location = new System.Drawing.Point(0, 0);
			this.gbDocumentInfo.Name = "gbDocumentInfo";
			this.gbDocumentInfo.Size = new System.Drawing.Size(560, 152);
			this.gbDocumentInfo.TabIndex = 4;
			this.gbDocumentInfo.TabStop = false;
			this.gbDocumentInfo.Text = "Document information";
			// 
			// fldKeywords
			// 
			this.fldKeywords.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.fldKeywords.Caption = "&Keywords";
			this.fldKeywords.Checked = true;
			this.fldKeywords.Location = new System.Drawing.Point(8, 112);
			this.fldKeywords.Name = "fldKeywords";
			this.fldKeywords.Size = new System.Drawing.Size(544, 32);
			this.fldKeywords.TabIndex = 7;
			this.fldKeywords.Value = "";
			this.fldKeywords.ValueChanged += new GarbeNo.Stamp.Controls.ValueChangedDelegate(this.fldKeywords_ValueChanged);
			// 
			// fldSubject
			// 
			this.fldSubject.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.fldSubject.Caption = "&Subject";
			this.fldSubject.Checked = true;
			this.fldSubject.Location = new System.Drawing.Point(8, 80);
			this.fldSubject.Name = "fldSubject";
			this.fldSubject.Size = new System.Drawing.Size(544, 32);
			this.fldSubject.TabIndex = 6;
			this.fldSubject.Value = "";
			this.fldSubject.ValueChanged += new GarbeNo.Stamp.Controls.ValueChangedDelegate(this.fldSubject_ValueChanged);
			// 
			// fldAuthor
			// 
			this.fldAuthor.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.fldAuthor.Caption = "&Author";
			this.fldAuthor.Checked = true;
			this.fldAuthor.Location = new System.Drawing.Point(8, 48);
			this.fldAuthor.Name = "fldAuthor";
			this.fldAuthor.Size = new System.Drawing.Size(544, 32);
			this.fldAuthor.TabIndex = 5;
			this.fldAuthor.Value = "";
			this.fldAuthor.ValueChanged += new GarbeNo.Stamp.Controls.ValueChangedDelegate(this.fldAuthor_ValueChanged);
			// 
			// fldTitle
			// 
			this.fldTitle.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.fldTitle.Caption = "&Title";
			this.fldTitle.Checked = true;
			this.fldTitle.Location = new System.Drawing.Point(8, 16);
			this.fldTitle.Name = "fldTitle";
			this.fldTitle.Size = new System.Drawing.Size(544, 32);
			this.fldTitle.TabIndex = 4;
			this.fldTitle.Value = "";
			this.fldTitle.ValueChanged += new GarbeNo.Stamp.Controls.ValueChangedDelegate(this.fldTitle_ValueChanged);
			// 
			// DocumentInformationControl
			// 
			this.Controls.Add(this.gbDocumentInfo);
			this.Name = "DocumentInformationControl";
			this.Size = new System.Drawing.Size(560, 152);
			this.gbDocumentInfo.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Assigning null leaves the fields showing the previous object's values but stops the
		/// handlers from writing anywhere.
		/// </summary>
		public DocumentInformation DocumentInformation {
			get { return documentInformation; }
			set {
				documentInformation = value;
				if (value != null) {
					fldTitle.Value = value.Title;
					fldAuthor.Value = value.Author;
					fldSubject.Value = value.Subject;
					fldKeywords.Value = value.Keywords;
				}
			}
		}

		/// <summary>
		/// Each handler checks for a null object, so edits made before DocumentInformation is
		/// assigned are not stored.
		/// </summary>
		private void fldTitle_ValueChanged(object sender) {
			if (documentInformation != null) {
				documentInformation.Title = fldTitle.Value;
			}
		}

		private void fldAuthor_ValueChanged(object sender) {
			if (documentInformation != null) {
				documentInformation.Author = fldAuthor.Value;
			}
		}

		private void fldSubject_ValueChanged(object sender) {
			if (documentInformation != null) {
				documentInformation.Subject = fldSubject.Value;
			}
		}

		private void fldKeywords_ValueChanged(object sender) {
			if (documentInformation != null) {
				documentInformation.Keywords = fldKeywords.Value;
			}
		}
	}
}
