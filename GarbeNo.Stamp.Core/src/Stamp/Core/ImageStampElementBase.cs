namespace GarbeNo.Stamp.Core {
	/// <summary>
	/// Base for stamp elements whose content is read from a file.
	/// </summary>
	public abstract class ImageStampElementBase : StampElement {
		/// <summary>
		/// Path starts empty rather than null, so ExpandPath and File.Exists get a string even
		/// before one is set.
		/// </summary>
		private string path = "";
		private int pageNumber;

		/// <summary>
		/// Create a new file based stamp element.
		/// </summary>
		public ImageStampElementBase() { }

		/// <summary>
		/// The path of the file holding the content.
		/// </summary>
		public string Path {
			get { return path; }
			set {
				if (path != value) {
					// OnImageAttributeChange runs before the change event so listeners never see
					// stale cached content or embedded data.
					path = value;
					OnImageAttributeChange();
					FireStampChanged();
				}
			}
		}

		/// <summary>
		/// The page (or frame) of the file to use.
		/// </summary>
		public int PageNumber {
			get { return pageNumber; }
			set {
				if (pageNumber != value) {
					pageNumber = value;
					OnImageAttributeChange();
					FireStampChanged();
				}
			}
		}

		/// <summary>
		/// React to changes to the values which will alter the content.
		/// </summary>
		protected abstract void OnImageAttributeChange();
	}
}
