namespace GarbeNo.Stamp.Core {
	/// <summary>
	/// An image stamp element that extends for the entire size of the page, stamped on the underlay.
	/// </summary>
	public class BackgroundImageStampElement : ImageStampElement {
		/// <summary>
		/// Create a new background image stamp.
		/// </summary>
		public BackgroundImageStampElement() {
			// Defaults put the image at its natural size, centred on the page and beneath the
			// existing content.
			SizeType = SizeType.ContentRelative;
			HorizontalPosition.Anchor = Anchor.Centered;
			VerticalPosition.Anchor = Anchor.Centered;
			Layer = Layer.Underlay;
		}
	}
}
