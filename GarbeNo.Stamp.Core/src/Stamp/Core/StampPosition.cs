/*
 * One coordinate of an element's placement: an anchor and a value read as points or as a
 * percentage, which Calculate turns into a position within the available space.
 */
using System.Xml.Serialization;

namespace GarbeNo.Stamp.Core
{
	public class StampPosition : StampElementChild
	{
		private Anchor anchor;
		private double value;

		private PositionType positionType = PositionType.Percentage;

		public StampPosition() : base(null)
		{
		}

		public StampPosition(StampElement element) : base(element)
		{
		}

		public PositionType PositionType
		{
			get
			{
				return this.positionType;
			}
			set
			{
				if (positionType != value)
				{
					this.positionType = value;
					this.FireStampChanged();
				}
			}
		}

		public Anchor Anchor
		{
			get
			{
				return this.anchor;
			}
			set
			{
				if (this.anchor != value)
				{
					this.anchor = value;
					this.FireStampChanged();
				}
			}
		}

		public double Value
		{
			get
			{
				return this.value;
			}
			set
			{
				if (this.value != value)
				{
					this.value = value;
					this.FireStampChanged();
				}
			}
		}

		public bool Absolute
		{
			get
			{
				return this.positionType == PositionType.Absolute;
			}
		}

		public bool Relative
		{
			get
			{
				return this.positionType == PositionType.Percentage;
			}
		}

		/// <summary>
		/// With max 600, size 100 and a percentage Value of 10, the offset is 60: LeftTop gives 60,
		/// Centered gives 250 + 30 = 280, and any other anchor gives 600 - 100 - 60 = 440.
		/// </summary>
		public float Calculate(float max, float size) {
			float offset;
			if (Absolute) {
				// offset is already calculated in points
				offset = (float) this.Value;
			}
			else {
				// given percentage (0-100) calculate offset in points
				offset = (float) (max * (this.Value / 100.0D));
			}

			switch(anchor)  
			{
				case Anchor.LeftTop:
					return offset;
				case Anchor.Centered:
					return ((max - size) / 2.0F) + (offset / 2.0F);
				default:
					return max - size - offset;
			}
		}
	}
}
