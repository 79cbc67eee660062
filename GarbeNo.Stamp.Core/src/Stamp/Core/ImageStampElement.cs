using System;
using System.Drawing;
using GarbeNo.Common.PdfKit;
using TallComponents.PDF.Shapes;

namespace GarbeNo.Stamp.Core {
	/// <summary>
	/// Stamp element that prints an image from a file.
	/// </summary>
	public class ImageStampElement : ImageStampElementBase {
		private const string IMAGE_NOT_FOUND = "The file '{0}' does not exist.";
		private const string IMAGE_LOAD_ERROR = "The image '{0}' cannot be loaded, because {1}.";
		/// <summary>
		/// Set as a side effect of LoadBitmap; GetContentSize loads the bitmap first so the cache
		/// matches the current source.
		/// </summary>
		private SizeF sizeCache = new SizeF();
		private EmbeddedData embeddedImage;

		/// <summary>
		/// Stamp element that prints an image from a file.
		/// </summary>
		public ImageStampElement() { }

		/// <summary>
		/// The image data if embedded.
		/// </summary>
		public EmbeddedData EmbeddedImage {
			get { return embeddedImage; }
			set { embeddedImage = value; }
		}

		internal override void EmbedData() {
			// Existing embedded data is kept; a missing file leaves the element unembedded without
			// logging.
			if (embeddedImage == null) {
				string image = StampDefinition.ExpandPath(Path);
				if (System.IO.File.Exists(image)) {
					embeddedImage = new EmbeddedData(image);
				}
			}
		}

		/// <summary>
		/// Add an image to the box.
		/// </summary>
		/// <param name="box">The box to contain the image.</param>
		/// <param name="vars">The variables to use in content.</param>
		/// <returns>The size used by the image.</returns>
		protected override SizeF AddElementToShapes(ShapeCollection box, ProcessVariables vars) {
			Bitmap bitmap = LoadBitmap();
			if (bitmap != null) {
				// The image is stretched to fill the box, so its aspect ratio is only kept when
				// the box size was derived from it.
				ImageShape image = new ImageShape(bitmap, PageNumber);
				image.Width = box.Width;
				image.Height = box.Height;
				box.Add(image);
				return new SizeF((float)image.Width, (float)image.Height);
			} else {
				return new SizeF();
			}
		}

		/// <summary>
		/// Determine the size in points of this image on this page, using the image 
		/// resolution to calculate a size regardless of page size.
		/// </summary>
		/// <param name="pageSize">The size of the page this will be stamped on - the destination size.</param>
		/// <param name="page">The destination page - the page to be stamped.</param>
		/// <param name="vars">State variables to apply in content expansion</param>
		/// <returns>The size of the image in points.</returns>
		protected override SizeF GetContentSize(SizeF pageSize, VisualPage page, ProcessVariables vars) {
			// Each size query decodes the bitmap again just to refresh sizeCache, and frees it.
			Bitmap bitmap = LoadBitmap();
			if (bitmap != null) {
				bitmap.Dispose();
				return sizeCache;
			} else {
				return new SizeF();
			}
		}

		/// <summary>
		/// React to changes to the values which will alter the image.
		/// </summary>
		protected override void OnImageAttributeChange() {
			// Clearing the embedded copy makes the next load read the new Path from disk instead
			// of stale embedded bytes.
			sizeCache = new SizeF();
			embeddedImage = null;
		}

		/// <summary>
		/// Load the declared image, and cache its size.
		/// </summary>
		/// <returns>The loaded image.</returns>
		private Bitmap LoadBitmap() {
			Bitmap bitmap = null;
			// Embedded data takes priority over Path, and a failure decoding it is not caught
			// here.
			if (embeddedImage != null) {
				bitmap = new Bitmap(embeddedImage.DataStream);
			} else {
				String image = StampDefinition.ExpandPath(Path);
				if (System.IO.File.Exists(image)) {
					try {
						bitmap = new Bitmap(image);
					} catch (Exception e) {
						string message = String.Format(IMAGE_LOAD_ERROR, image, e.Message);
						StampDefinition.FireStampLog(LogLevel.Error, message);
					}
				} else {
					string message = String.Format(IMAGE_NOT_FOUND, image);
					StampDefinition.FireStampLog(LogLevel.Error, message);
				}
			}
			if (bitmap != null) {
				// Pixels are converted to points at 72 per inch, e.g. 300 pixels at 150 dpi gives
				// 144 points.
				float width = (float)(bitmap.Width * 72.0 / bitmap.HorizontalResolution);
				float height = (float)(bitmap.Height * 72.0 / bitmap.VerticalResolution);
				sizeCache = new SizeF(width, height);
			}
			return bitmap;
		}
	}
}
