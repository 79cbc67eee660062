/*
 * Shared delimiters: a two-character opener, a closing character and a separator.
 */
namespace GarbeNo.Stamp.Core
{
	class Constants
	{
		public const string VAR_START = "$[";
		public const char VAR_END = ']';
		public const char SEPARATOR = ':';
	}
}
