namespace GarbeNo.Stamp.Controls
{
	/// <summary>
	/// Summary description for IElementControl.
	/// </summary>
	public interface IElementControl
	{
		/// <summary>
		/// The stamp element the control currently shows and edits.
		/// </summary>
		GarbeNo.Stamp.Core.StampElement CurrentElement{get;set;}
	}
}
