using System;
using System.Drawing;
using GarbeNo.Common.PdfKit;
using TallComponents.PDF;
using TallComponents.PDF.ReaderControls;
using TallComponents.PDF.Shapes;

namespace GarbeNo.Stamp.Core {
	/// <summary>
	/// Stamp element that uses page content from a PDF file.
	/// </summary>
	public class PDFStampElement : ImageStampElementBase {
		private const string PDF_NOT_FOUND = "The file '{0}' does not exist.";
		private const string PDF_LOAD_ERROR = "The file '{0}' cannot be loaded, because {1}.";
		private Page pageCache;
		private PageBoundary pageBoundary = PageBoundary.CropBox;
		private EmbeddedData embeddedDocument;

		/// <summary>
		/// Defines whether the element keeps its aspect ratio when resizing it.
		/// </summary>
		protected bool KeepAspectRatio {
			get {
				// Page-relative sizing fills the box exactly; every other mode keeps the source
				// page proportions inside it.
				return SizeType != SizeType.PageRelative;
			}
		}

		/// <summary>
		/// The data for the embedded document.
		/// </summary>
		public EmbeddedData EmbeddedDocument {
			get { return embeddedDocument; }
			set { embeddedDocument = value; }
		}

		/// <summary>
		/// Which page boundary from the embedded document to use.
		/// </summary>
		public PageBoundary PageBoundary {
			get { return pageBoundary; }
			set {
				if (pageBoundary != value) {
					pageBoundary = value;
					FireStampChanged();
				}
			}
		}

		/// <summary>
		/// Stamp element that uses page content from a PDF file.
		/// </summary>		
		public PDFStampElement() { }

		internal override void EmbedData() {
			// Embeds only when nothing is embedded yet and the expanded path exists; a missing
			// file is left for LoadPage to report.
			if (embeddedDocument == null) {
				string documentPath = StampDefinition.ExpandPath(Path);
				if (System.IO.File.Exists(documentPath)) {
					embeddedDocument = new EmbeddedData(documentPath);
				}
			}
		}

		/// <summary>
		/// Add the content of a page as a page-shape and calc the size.
		/// </summary>
		/// <param name="box">The box to contain the image.</param>
		/// <param name="vars">The variables to use in content.</param>
		/// <returns>The size used by the image.</returns>
		protected override SizeF AddElementToShapes(ShapeCollection box, ProcessVariables vars) {
			Page page = LoadPage();
			if (page != null) {
				PageShape shape = new PageShape(page, 0, 0, box.Width, box.Height, KeepAspectRatio, 0, PageBoundary);
				box.Add(shape);
				return new SizeF((float)shape.Width, (float)shape.Height);
			} else {
				return new SizeF();
			}
		}

		/// <summary>
		/// Calculate size of page.
		/// </summary>
		/// <param name="pageSize">The size of the page this will be stamped on - the destination size.</param>
		/// <param name="dstPage">The destination page - the page to be stamped.</param>
		/// <param name="vars">The variables to use in content.</param>
		/// <returns>The size of the page.</returns>
		protected override SizeF GetContentSize(SizeF pageSize, VisualPage dstPage, ProcessVariables vars) {
			Page page = LoadPage();
			if (page != null) {
				TallComponents.PDF.Rectangle box = VisibleBox(page);
				// If the chosen boundary box is missing the full page size is used instead.
				if (box != null) {
					return new SizeF((float)box.Width, (float)box.Height);
				} else {
					return new SizeF((float)page.Width, (float)page.Height);
				}
			} else {
				return new SizeF();
			}
		}

		private TallComponents.PDF.Rectangle VisibleBox(Page page) {
			switch (PageBoundary) {
				case PageBoundary.MediaBox:
					return page.MediaBox;
				case PageBoundary.CropBox:
					return page.CropBox;
				case PageBoundary.TrimBox:
					return page.TrimBox;
				case PageBoundary.BleedBox:
					return page.BleedBox;
				case PageBoundary.ArtBox:
					return page.ArtBox;
			}
			// Unhandled boundary values fall back to the crop box, the same as the default.
			return page.CropBox;
		}

		/// <summary>
		/// React to a change to the image path.
		/// </summary>
		protected override void OnImageAttributeChange() {
			pageCache = null;
			// Dropping the cached page and embedded copy forces the next load to use the new Path
			// or PageNumber.
			embeddedDocument = null;
		}

		private Page LoadPage() {
			// The loaded page is cached, so later changes to the file on disk are not seen until
			// Path or PageNumber changes.
			if (pageCache == null) {
				System.IO.Stream dataStream = null;
				if (embeddedDocument != null) {
					dataStream = embeddedDocument.DataStream;
				} else {
					String document = StampDefinition.ExpandPath(Path);

					if (System.IO.File.Exists(document)) {
						try {
							byte[] data = PdfUtils.ReadDocument(document);
							dataStream = new System.IO.MemoryStream(data);
						} catch (Exception e) {
							string message = String.Format(PDF_LOAD_ERROR, document, e.Message);
							StampDefinition.FireStampLog(LogLevel.Error, message);
						}
					} else {
						string message = String.Format(PDF_NOT_FOUND, document);
						StampDefinition.FireStampLog(LogLevel.Error, message);
					}

				}
				if (dataStream != null) {
					Document pdf = new Document(new System.IO.BinaryReader(dataStream));
					// PageNumber is zero-based; an index past the last page leaves the cache empty
					// and the element draws nothing, logging nothing.
					if (PageNumber < pdf.Pages.Count) {
						pageCache = pdf.Pages[PageNumber];
					}
				}
			}
			return pageCache;
		}
	}
}
