using System.Globalization;
using System.Text;

namespace GarbeNo.Common.Licensing
{
	/// <summary>
	/// Turns the signed licence fields into bytes, the same on every machine and culture.
	/// </summary>
	class Formatter
	{
		internal static byte[] GetSignText(bool trial, int year, int month, int day,
			string serial, string runtimeKey, string productCode)
		{
			string text = string.Format(CultureInfo.InvariantCulture, "{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
				trial, year, month, day, serial, runtimeKey, productCode);
			return Encoding.UTF8.GetBytes(text);
		}
	}
}
