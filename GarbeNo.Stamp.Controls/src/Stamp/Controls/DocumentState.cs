namespace GarbeNo.Stamp.Controls
{
	/// <summary>
	/// Summary description for DocumentState.
	/// </summary>
	public enum DocumentState
	{
		/// <summary>
		/// None is the zero value, so an unset state reads as None.
		/// </summary>
		None,
		Loading,
		Stamping,
		Stamped,
		Error
	}
}
