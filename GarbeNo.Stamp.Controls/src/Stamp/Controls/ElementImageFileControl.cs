/*
 * Edits an image stamp element's source file path and page number. Assigning CurrentElement casts
 * the value to ImageStampElement and copies its Path and PageNumber into the file picker and the
 * spinner. The two ValueChanged handlers copy edits back while an element is set.
 */
using System;

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GarbeNo.Common.Controls;
using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls
{
	/// <summary>
	/// Summary description for ElementImageFileControl.
	/// </summary>
	public class ElementImageFileControl : System.Windows.Forms.UserControl, IElementControl
	{
		private ImageStampElement element = null;
		private System.Windows.Forms.GroupBox gbDocument;
		private System.Windows.Forms.NumericUpDown udPageNumber;
		private System.Windows.Forms.Label label2;
		private GarbeNo.Common.Controls.FileSelection fsImagePath;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ElementImageFileControl()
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
			this.gbDocument = new System.Windows.Forms.GroupBox();
			this.udPageNumber = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.fsImagePath = new GarbeNo.Common.Controls.FileSelection();
			this.gbDocument.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.udPageNumber)).BeginInit();
			this.SuspendLayout();
			// 
			// gbDocument
			// 
			this.gbDocument.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.udPageNumber,
																					this.label2,
																					this.fsImagePath});
			this.gbDocument.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbDocument.Location = new System.Drawing.Point(0, 0);
			this.gbDocument.Name = "gbDocument";
			this.gbDocument.Size = new System.Drawing.Size(384, 104);
			this.gbDocument.TabIndex = 7;
			this.gbDocument.TabStop = false;
			this.gbDocument.Text = "Image file";
			// 
			// udPageNumber
			// 
			this.udPageNumber.Location = new System.Drawing.Point(16, 72);
			this.udPageNumber.Maximum = new System.Decimal(new int[] {
																		 65000,
																		 0,
																		 0,
																		 0});
			this.udPageNumber.Minimum = new System.Decimal(new int[] {
																		 1,
																		 0,
																		 0,
																		 0});
			this.udPageNumber.Name = "udPageNumber";
			this.udPageNumber.Size = new System.Drawing.Size(48, 20);
			this.udPageNumber.TabIndex = 4;
			this.udPageNumber.Value = new System.Decimal(new int[] {
																	   1,
																	   0,
																	   0,
																	   0});
			this.udPageNumber.ValueChanged += new System.EventHandler(this.udPageNumber_ValueChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 56);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 16);
			this.label2.TabIndex = 3;
			this.label2.Text = "Page number";
			// 
			// fsImagePath
			// 
			this.fsImagePath.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			this.fsImagePath.DefaultExt = "pdf";
			this.fsImagePath.FileName = "";
			this.fsImagePath.Filter = "";
			this.fsImagePath.FilterIndex = 1;
			this.fsImagePath.Location = new System.Drawing.Point(16, 24);
			this.fsImagePath.Name = "fsImagePath";
			this.fsImagePath.Size = new System.Drawing.Size(352, 24);
			this.fsImagePath.TabIndex = 2;
			this.fsImagePath.Title = "Select a PDF document";
			this.fsImagePath.ValueChanged += new System.EventHandler(this.fsImagePath_ValueChanged);
			// 
			// ElementImageFileControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.gbDocument});
			this.Name = "ElementImageFileControl";
			this.Size = new System.Drawing.Size(384, 104);
			this.gbDocument.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.udPageNumber)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion


		private void fsImagePath_ValueChanged(object sender, System.EventArgs e)
		{
			if (element != null)
			{
				element.Path = fsImagePath.FileName;
			}
		}

		private void udPageNumber_ValueChanged(object sender, System.EventArgs e)
		{
			if (element != null)
			{
				// The spinner counts pages from 1 (range 1 to 65000) while PageNumber counts from
				// 0, so a shown 3 is stored as 2.
				element.PageNumber = (int)udPageNumber.Value - 1;
			}
		}

		public StampElement CurrentElement
		{
			get
			{
				return element;
			}
			set
			{
				// Any StampElement that is not an ImageStampElement makes this cast throw
				// InvalidCastException; null passes and leaves the fields showing their old
				// values.
				element = (ImageStampElement)value;
				if (element != null)
				{
					fsImagePath.FileName = element.Path;
					// A stored 0 shows as 1; a PageNumber outside 0 to 64999 makes NumericUpDown
					// throw ArgumentOutOfRangeException.
					udPageNumber.Value = element.PageNumber + 1;
				}
			}
		}
	}
}
