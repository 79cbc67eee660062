/*
 * Pairs a document's path, fixed at construction, with its password; the Password setter turns
 * null into an empty string, so reads never return null.
 */
namespace GarbeNo.Stamp.Core
{
	public class DocumentInfo
	{
		private readonly string path;
		private string password;

		public DocumentInfo(string path, string password)
		{
			this.path = path;
			this.Password = password;
		}

		public string Path
		{
			get
			{
				return this.path;
			}
		}
		public string Password
		{
			get
			{
				return this.password;
			}
			set
			{
				this.password = (value == null) ? string.Empty : value;
			}
		}
	}
}
