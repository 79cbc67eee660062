/*
 * Mutable per-run state handed to stamp elements: the page position within the current document
 * and across all documents, the source DocumentInfo, and metadata copied from the open PDF.
 */
using System.Xml.Serialization;

using TallComponents.PDF;
using TallComponents.PDF.ReaderControls;

namespace GarbeNo.Stamp.Core
{
	public class ProcessVariables
	{
		public int PageIndex;
		public int PageCount;

		public int TotalPageIndex;
		public int TotalPageCount;

		public DocumentInfo Document;

		public ProcessVariables() : this(0, 0)
		{
		}

		public string Title = string.Empty;
		public string Author = string.Empty;
		public string Subject = string.Empty;
		public string Keywords = string.Empty;

		public ProcessVariables(int pageIndex, int pageCount)
		{
			this.PageIndex = pageIndex;
			this.PageCount = pageCount;

			this.TotalPageIndex = pageIndex;
			this.TotalPageCount = pageCount;

			Document = null;
		}

		/// <summary>
		/// Refreshes PageCount and the four metadata strings from the document; PageIndex, the
		/// totals and Document are left for the caller to set.
		/// </summary>
		public void Initialize(TallComponents.PDF.ReaderControls.Document document)
		{
			this.PageCount = document.Pages.Count;
			this.Title = document.DocumentInfo.Title;
			this.Author = document.DocumentInfo.Author;
			this.Subject = document.DocumentInfo.Subject;
			this.Keywords = document.DocumentInfo.Keywords;
		}
	}
}
