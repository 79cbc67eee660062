/*
 * Edits a PDF stamp element: its source file, its page number and which PDF page box (crop, trim,
 * bleed, art or media) it uses. Assigning CurrentElement casts to PDFStampElement and loads all
 * three into the file picker, the spinner and five radio buttons. Each control's change handler
 * writes its value back, with the radio buttons going through SetPageBoundary. The handlers do
 * nothing while no element is set.
 */
using System;

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GarbeNo.Common.Controls;
using GarbeNo.Stamp.Core;
using TallComponents.PDF;

namespace GarbeNo.Stamp.Controls
{
	/// <summary>
	/// Summary description for ElementPDFDocumentControl.
	/// </summary>
	public class ElementPDFDocumentControl : System.Windows.Forms.UserControl, IElementControl
	{
		private PDFStampElement element = null;
		private System.Windows.Forms.GroupBox gbDocument;
		private System.Windows.Forms.NumericUpDown udPageNumber;
		private System.Windows.Forms.Label label2;
		private GarbeNo.Common.Controls.FileSelection fsPdfPath;
		private System.Windows.Forms.RadioButton rbArtBox;
		private System.Windows.Forms.Label lbPageBoundary;
		private System.Windows.Forms.RadioButton rbMediaBox;
		private System.Windows.Forms.RadioButton rbCropBox;
		private System.Windows.Forms.RadioButton rbBleedBox;
		private System.Windows.Forms.RadioButton rbTrimBox;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ElementPDFDocumentControl()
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
			this.rbTrimBox = new System.Windows.Forms.RadioButton();
			this.rbBleedBox = new System.Windows.Forms.RadioButton();
			this.rbCropBox = new System.Windows.Forms.RadioButton();
			this.rbMediaBox = new System.Windows.Forms.RadioButton();
			this.lbPageBoundary = new System.Windows.Forms.Label();
			this.rbArtBox = new System.Windows.Forms.RadioButton();
			this.udPageNumber = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.fsPdfPath = new GarbeNo.Common.Controls.FileSelection();
			this.gbDocument.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.udPageNumber)).BeginInit();
			this.SuspendLayout();
			// 
			// gbDocument
			// 
			this.gbDocument.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.rbTrimBox,
																					 this.rbBleedBox,
																					 this.rbCropBox,
																					 this.rbMediaBox,
																					 this.lbPageBoundary,
																					 this.rbArtBox,
																					 this.udPageNumber,
																					 this.label2,
																					 this.fsPdfPath});
			this.gbDocument.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbDocument.Location = new System.Drawing.Point(0, 0);
			this.gbDocument.Name = "gbDocument";
			this.gbDocument.Size = new System.Drawing.Size(384, 208);
			this.gbDocument.TabIndex = 7;
			this.gbDocument.TabStop = false;
			this.gbDocument.Text = "PDF document";
			// 
			// rbTrimBox
			// 
			this.rbTrimBox.Location = new System.Drawing.Point(16, 136);
			this.rbTrimBox.Name = "rbTrimBox";
			this.rbTrimBox.Size = new System.Drawing.Size(88, 16);
			this.rbTrimBox.TabIndex = 10;
			this.rbTrimBox.Text = "Trim";
			this.rbTrimBox.CheckedChanged += new System.EventHandler(this.rbTrimBox_CheckedChanged);
			// 
			// rbBleedBox
			// 
			this.rbBleedBox.Location = new System.Drawing.Point(16, 152);
			this.rbBleedBox.Name = "rbBleedBox";
			this.rbBleedBox.Size = new System.Drawing.Size(88, 16);
			this.rbBleedBox.TabIndex = 9;
			this.rbBleedBox.Text = "Bleed";
			this.rbBleedBox.CheckedChanged += new System.EventHandler(this.rbBleedBox_CheckedChanged);
			// 
			// rbCropBox
			// 
			this.rbCropBox.Location = new System.Drawing.Point(16, 120);
			this.rbCropBox.Name = "rbCropBox";
			this.rbCropBox.Size = new System.Drawing.Size(88, 16);
			this.rbCropBox.TabIndex = 8;
			this.rbCropBox.Text = "Crop";
			this.rbCropBox.CheckedChanged += new System.EventHandler(this.rbCropBox_CheckedChanged);
			// 
			// rbMediaBox
			// 
			this.rbMediaBox.Location = new System.Drawing.Point(16, 184);
			this.rbMediaBox.Name = "rbMediaBox";
			this.rbMediaBox.Size = new System.Drawing.Size(88, 16);
			this.rbMediaBox.TabIndex = 7;
			this.rbMediaBox.Text = "Media";
			this.rbMediaBox.CheckedChanged += new System.EventHandler(this.rbMediaBox_CheckedChanged);
			// 
			// lbPageBoundary
			// 
			this.lbPageBoundary.Location = new System.Drawing.Point(16, 104);
			this.lbPageBoundary.Name = "lbPageBoundary";
			this.lbPageBoundary.TabIndex = 6;
			this.lbPageBoundary.Text = "Crop margins";
			this.lbPageBoundary.Size = new System.Drawing.Size(88, 16);
			// 
			// rbArtBox
			// 
			this.rbArtBox.Location = new System.Drawing.Point(16, 168);
			this.rbArtBox.Name = "rbArtBox";
			this.rbArtBox.Size = new System.Drawing.Size(88, 16);
			this.rbArtBox.TabIndex = 5;
			this.rbArtBox.Text = "Art";
			this.rbArtBox.CheckedChanged += new System.EventHandler(this.rbArtBox_CheckedChanged);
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
			// fsPdfPath
			// 
			this.fsPdfPath.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			this.fsPdfPath.DefaultExt = "pdf";
			this.fsPdfPath.FileName = "";
			this.fsPdfPath.Filter = "";
			this.fsPdfPath.FilterIndex = 1;
			this.fsPdfPath.Location = new System.Drawing.Point(16, 24);
			this.fsPdfPath.Name = "fsPdfPath";
			this.fsPdfPath.Size = new System.Drawing.Size(352, 24);
			this.fsPdfPath.TabIndex = 2;
			this.fsPdfPath.Title = "Select a PDF document";
			this.fsPdfPath.ValueChanged += new System.EventHandler(this.fsPdfPath_ValueChanged);
			// 
			// ElementPDFDocumentControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.gbDocument});
			this.Name = "ElementPDFDocumentControl";
			this.Size = new System.Drawing.Size(384, 208);
			this.gbDocument.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.udPageNumber)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion


		private void fsPdfPath_ValueChanged(object sender, System.EventArgs e)
		{
			if (element != null)
			{
				element.Path = fsPdfPath.FileName;
			}
		}

		private void udPageNumber_ValueChanged(object sender, System.EventArgs e)
		{
			if (element != null)
			{
				// The spinner shows pages from 1 (1 to 65000) while PageNumber stores them from 0,
				// so a shown 5 becomes 4.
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
				// Throws InvalidCastException for elements that are not PDFStampElement; null is
				// accepted and leaves the controls as they were.
				element = (PDFStampElement)value;
				if (element != null)
				{
					fsPdfPath.FileName = element.Path;
					udPageNumber.Value = element.PageNumber + 1;
					PageBoundary boundary = element.PageBoundary;
					// Exactly one button ends up ticked when the boundary is one of these five
					// boxes; for any other PageBoundary value all five end up unticked.
					rbCropBox.Checked = boundary == PageBoundary.CropBox;
					rbTrimBox.Checked = boundary == PageBoundary.TrimBox;
					rbBleedBox.Checked = boundary == PageBoundary.BleedBox;
					rbArtBox.Checked = boundary == PageBoundary.ArtBox;
					rbMediaBox.Checked = boundary == PageBoundary.MediaBox;
				}
			}
		}

		/// <summary>
		/// Shared by the five CheckedChanged handlers, each of which passes the box its button
		/// stands for. Nothing is written while no element is set.
		/// </summary>
		private void SetPageBoundary(PageBoundary box)
		{
			if (element != null)
			{
				element.PageBoundary = box;
			}
		}

		private void rbCropBox_CheckedChanged(object sender, System.EventArgs e)
		{
			SetPageBoundary(PageBoundary.CropBox);
		}

		private void rbTrimBox_CheckedChanged(object sender, System.EventArgs e)
		{
			SetPageBoundary(PageBoundary.TrimBox);
		}

		private void rbBleedBox_CheckedChanged(object sender, System.EventArgs e)
		{
			SetPageBoundary(PageBoundary.BleedBox);
		}

		private void rbArtBox_CheckedChanged(object sender, System.EventArgs e)
		{
			SetPageBoundary(PageBoundary.ArtBox);
		}

		private void rbMediaBox_CheckedChanged(object sender, System.EventArgs e)
		{
			SetPageBoundary(PageBoundary.MediaBox);
		}
	}
}
