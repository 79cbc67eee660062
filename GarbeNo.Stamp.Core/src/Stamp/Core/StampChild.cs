namespace GarbeNo.Stamp.Core
{
	/// <summary>
	/// All classes that can be shown in a list must extend this class (to support live update of the ToString())
	/// </summary>
	public abstract class StampChild 
	{
		/// <summary>
		/// The owning stamp; it stays null after the parameterless constructor until SetStamp is
		/// called.
		/// </summary>
		private StampDefinition stamp;

		/// <summary>
		/// Parameterless constructor for serialization and deserialization purposes
		/// </summary>
		public StampChild() {}

		/// <summary>
		/// Constructs a new child located in the specified parent stamp
		/// </summary>
		/// <param name="stamp">the parent stamp</param>
		public StampChild(StampDefinition stamp)
		{
			this.stamp = stamp;
		}

		/// <summary>
		/// Gets the stamp defintion
		/// </summary>
		public StampDefinition StampDefinition
		{
			get
			{
				return this.stamp;
			}
		}

		/// <summary>
		/// Sets the stamp definition
		/// </summary>
		/// <param name="stamp"></param>
		internal void SetStamp(StampDefinition stamp)
		{
			this.stamp = stamp;
		}

		/// <summary>
		/// Fires an event indicating that the stamp has changed - signalling out to interested listeners
		/// </summary>
		/// <param name="change">a value indicating how the stamp has changed</param>
		internal void FireStampChanged(StampChange change)
		{
			// Children not yet attached to a stamp raise no change notification.
			if (this.stamp != null)
			{
				stamp.FireStampChanged(change);
			}
		}
		
	}
}
