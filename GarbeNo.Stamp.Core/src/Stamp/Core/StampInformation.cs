/*
 * Description and author text for the stamp itself, both empty by default; each setter raises a
 * MetaInfo change only when the value differs. The parameterless constructor takes no stamp, and
 * the StampDefinition setter attaches one through SetStamp.
 */
using System;
using System.Xml.Serialization;

namespace GarbeNo.Stamp.Core
{
	[Serializable]
	public class StampInformation : StampChild
	{
		// metadata
		private string description = string.Empty;
		private string author = string.Empty;

		public StampInformation()
		{
		}

		public StampInformation(StampDefinition stamp) : base(stamp)
		{
		}

		public string Description
		{
			get
			{
				return this.description;
			}
			set
			{
				if (this.description != value)
				{
					this.description = value;
					this.FireStampChanged(StampChange.MetaInfo);
				}
			}
		}

		public string Author
		{
			get
			{
				return this.author;
			}
			set
			{
				if (this.author != value)
				{
					this.author = value;
					this.FireStampChanged(StampChange.MetaInfo);
				}
			}
		}
	}
}
