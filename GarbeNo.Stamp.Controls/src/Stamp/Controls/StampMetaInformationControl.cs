/*
 * Shows and edits the description and author of a stamp definition in two text boxes. Assigning
 * StampDefinition copies its values into the boxes. Each edit in a box is written into the
 * definition's StampInformation and then raises InformationChanged, even when no definition is
 * set. ReadOnly locks both boxes together.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GarbeNo.Stamp.Controls
{
	/// <summary>
	/// Summary description for StampMetaInformationControl.
	/// </summary>
	public class StampMetaInformationControl : System.Windows.Forms.UserControl
	{
		public event EventHandler InformationChanged;

		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.GroupBox gbInfo;
		private System.Windows.Forms.TextBox tbAuthor;
		private System.Windows.Forms.Label lbAuthor;
		private System.Windows.Forms.TextBox tbDescription;
		private System.Windows.Forms.Label label1;
		private GarbeNo.Stamp.Core.StampDefinition stamp;


		public StampMetaInformationControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.gbInfo = new System.Windows.Forms.GroupBox();
			this.tbAuthor = new System.Windows.Forms.TextBox();
			this.lbAuthor = new System.Windows.Forms.Label();
			this.tbDescription = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.gbInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbInfo
			// 
			this.gbInfo.Controls.Add(this.tbAuthor);
			this.gbInfo.Controls.Add(this.lbAuthor);
			this.gbInfo.Controls.Add(this.tbDescription);
			this.gbInfo.Controls.Add(this.label1);
			this.gbInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbInfo.Location = new System.Drawing.Point(0, 0);
			this.gbInfo.Name = "gbInfo";
			this.gbInfo.Size = new System.Drawing.Size(600, 88);
			this.gbInfo.TabIndex = 4;
			this.gbInfo.TabStop = false;
			this.gbInfo.Text = "Stamp definition information";
			// 
			// tbAuthor
			// 
			this.tbAuthor.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.tbAuthor.Location = new System.Drawing.Point(88, 56);
			this.tbAuthor.Name = "tbAuthor";
			this.tbAuthor.Size = new System.Drawing.Size(496, 20);
			this.tbAuthor.TabIndex = 7;
			this.tbAuthor.Text = "";
			this.tbAuthor.TextChanged += new System.EventHandler(this.tbAuthor_TextChanged);
			// 
			// lbAuthor
			// 
			this.lbAuthor.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.lbAuthor.Location = new System.Drawing.Point(16, 56);
			this.lbAuthor.Name = "lbAuthor";
			this.lbAuthor.Size = new System.Drawing.Size(64, 16);
			this.lbAuthor.TabIndex = 6;
			this.lbAuthor.Text = "Author";
			// 
			// tbDescription
			// 
			this.tbDescription.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.tbDescription.Location = new System.Drawing.Point(88, 24);
			this.tbDescription.Name = "tbDescription";
			this.tbDescription.Size = new System.Drawing.Size(496, 20);
			this.tbDescription.TabIndex = 5;
			this.tbDescription.Text = "";
			this.tbDescription.TextChanged += new System.EventHandler(this.tbDescription_TextChanged);
			// 
			// label1
			// 
			this.label1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.label1.Location = new System.Drawing.Point(16, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 16);
			this.label1.TabIndex = 4;
			this.label1.Text = "Description";
			// 
			// StampMetaInformationControl
			// 
			this.Controls.Add(this.gbInfo);
			this.Name = "StampMetaInformationControl";
			this.Size = new System.Drawing.Size(600, 88);
			this.gbInfo.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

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

		public GarbeNo.Stamp.Core.StampDefinition StampDefinition
		{
			get { return stamp; }
			set 
			{
				// Assigning the same instance again does nothing, and assigning null clears the
				// reference but leaves the boxes showing the previous text.
				if(!object.ReferenceEquals(stamp, value))
				{
					stamp = value;
									
					if(value != null)
					{
						// The field is set before these assignments, so the TextChanged handlers
						// they trigger write into the new definition and raise InformationChanged.
						this.tbDescription.Text = value.StampInformation.Description;
						this.tbAuthor.Text = value.StampInformation.Author;					
					}
				}
			}
		}

		public string Description
		{
			get { return this.tbDescription.Text; }
		}

		public string Author
		{
			get { return this.tbAuthor.Text; } 
		}

		public bool ReadOnly
		{
			// Reports only the description box, which the setter keeps in step with the author
			// box.
			get { return this.tbDescription.ReadOnly; }
			set 
			{ 
				tbDescription.ReadOnly = value;
				tbAuthor.ReadOnly = value;
			}
		}

		private void tbDescription_TextChanged(object sender, System.EventArgs e)
		{			
			if(stamp != null) stamp.StampInformation.Description = tbDescription.Text;
			FireInformationChanged();
		}

		private void tbAuthor_TextChanged(object sender, System.EventArgs e)
		{			
			if(stamp != null) stamp.StampInformation.Author = tbAuthor.Text;
			FireInformationChanged();
		}

		private void FireInformationChanged()
		{
			// Listeners get this control as sender and an empty EventArgs.
			if(InformationChanged != null) InformationChanged(this, new EventArgs());
		}
	}
}
