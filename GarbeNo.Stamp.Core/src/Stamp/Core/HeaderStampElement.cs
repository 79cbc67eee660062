/*
 * Text stamp element whose vertical anchor defaults to the top left.
 */
namespace GarbeNo.Stamp.Core
{
	public class HeaderStampElement : TextStampElement
	{
		public HeaderStampElement()
		{
			VerticalPosition.Anchor = Anchor.LeftTop;
		}
	}
}
