/*
 * Watermark variants of the image and PDF stamp elements that only preset defaults: size relative
 * to the content, centred on both axes, drawn on the overlay layer.
 */
namespace GarbeNo.Stamp.Core {
    public class WatermarkImageStampElement : ImageStampElement {
        public WatermarkImageStampElement() {
            SizeType = SizeType.ContentRelative;
            HorizontalPosition.Anchor = Anchor.Centered;
            VerticalPosition.Anchor = Anchor.Centered;
            Layer = Layer.Overlay;
        }
    }

    public class WatermarkPDFStampElement : PDFStampElement {
        public WatermarkPDFStampElement() {
            SizeType = SizeType.ContentRelative;
            HorizontalPosition.Anchor = Anchor.Centered;
            VerticalPosition.Anchor = Anchor.Centered;
            Layer = Layer.Overlay;
        }
    }
}
