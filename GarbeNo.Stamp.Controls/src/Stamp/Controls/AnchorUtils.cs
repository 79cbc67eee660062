/*
 * Turns an Anchor into a 0 to 2 index for the anchor dialogs' button arrays.
 */
using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls {
	class AnchorUtils {

		internal static int AnchorToIndex(Anchor anchor) {
			switch (anchor) {
				case Anchor.LeftTop: return 0;
				case Anchor.Centered: return 1;
				// Unlisted values also give 2.
				case Anchor.RightBottom:
				default: return 2;
			}
		}
	}
}
