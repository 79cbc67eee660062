namespace GarbeNo.Stamp.Core {
	/// <summary>
	/// A PDF stamp element that extends for the entire size of the page, stamped on the underlay.
	/// </summary>
	public class BackgroundPDFStampElement : PDFStampElement {
		/// <summary>
		/// Create a background PDF stamp.
		/// </summary>
		public BackgroundPDFStampElement() {
			// Defaults place the source page at its natural size, centred, beneath the existing
			// content.
			SizeType = SizeType.ContentRelative;
			HorizontalPosition.Anchor = Anchor.Centered;
			VerticalPosition.Anchor = Anchor.Centered;
			Layer = Layer.Underlay;
		}
	}
}
