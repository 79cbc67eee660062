using System;

namespace GarbeNo.Stamp.Core
{
	/// <summary>
	/// Names the text that describes an enum value: its key in the named resources.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class ResourceDescriptionAttribute : Attribute
	{
		private readonly string key;
		private readonly string resourceBaseName;

		public ResourceDescriptionAttribute(string key, string resourceBaseName)
		{
			this.key = key;
			this.resourceBaseName = resourceBaseName;
		}
	}
}
