/*
 * Base for objects owned by a stamp element; it forwards change notices to that element and drops
 * them while no element is attached.
 */
namespace GarbeNo.Stamp.Core
{
	public abstract class StampElementChild
	{
		private StampElement element;

		public StampElementChild(StampElement element)  
		{
			this.element = element;
		}

		public StampElement Element
		{
			get
			{
				return this.element;
			}
		}

		internal void SetStampElement(StampElement element)
		{
			this.element = element;
		}

		internal void FireStampChanged()
		{
			if (this.element != null)
			{
				this.element.FireStampChanged();
			}
		}
	}
}
