using TallComponents.PDF.ReaderControls;

namespace GarbeNo.Stamp.Core
{
	/// <summary>
	/// The description of the document to insert into each processed document (overrides existing).
	/// </summary>
	public class DocumentInformation : StampChild {
	    /// <summary>
	    /// Create default document of information
	    /// </summary>
	    public DocumentInformation() {
	    }
	    /// <summary>
		/// Create a document information for a stamp.
        /// </summary>
		/// <param name="stamp">The stamp to create for.</param>
        public DocumentInformation(StampDefinition stamp) : base(stamp) { }

	    private string title;
		/// <summary>
		/// The title of the document.
		/// </summary>
		public string Title {
	        get { return title; }
			set {
	            if (title != value) {
	                title = value;
	                // Metadata edits are reported as MetaInfo changes, separate from content
	                // changes.
	                FireStampChanged(StampChange.MetaInfo);
	            }
	        }
	    }

		private string author;

		/// <summary>
		/// The author of the document.
		/// </summary>
		public string Author {
	        get { return author; }
			set {
	            if (author != value) {
	                author = value;
	                FireStampChanged(StampChange.MetaInfo);
	            }
	        }
	    }

		private string subject;

		/// <summary>
		/// The subject of the document.
		/// </summary>
		public string Subject {
	        get { return subject; }
			set {
	            if (subject != value) {
	                subject = value;
	                FireStampChanged(StampChange.MetaInfo);
	            }
	        }
	    }

		private string keywords;

		/// <summary>
		/// Keywords associated with the document.
		/// </summary>
		public string Keywords {
	        get { return keywords; }
			set {
	            if (keywords != value) {
	                keywords = value;
	                FireStampChanged(StampChange.MetaInfo);
	            }
	        }
	    }

		/// <summary>
		/// Apply the description to a document.
		/// </summary>
		/// <param name="document"></param>
		internal void Apply(Document document) {
	        // A null field leaves the document's existing value alone, while an empty string
	        // overwrites it.
	        if (title != null) document.DocumentInfo.Title = title;
	        if (author != null) document.DocumentInfo.Author = author;
	        if (subject != null) document.DocumentInfo.Subject = subject;
	        if (keywords != null) document.DocumentInfo.Keywords = keywords;
	    }
	}
}
