/*
 * Defines bit flags for element editing features, and the contract a settings page exposes: its
 * element, its tab caption and its flags.
 */
using System;
using System.Windows.Forms;

namespace GarbeNo.Stamp.Controls.Attributes
{
	#region Flags enum
	[Flags]
	public enum ElementFlags : ushort
	{
		None = 0,
		Position = 1,
		BottomMargin = 2,
		TopMargin = 4,
		Resize = 8,
		Move = 16,
		Rotate = 32,
		SimplePosition = 64,
		Text = 128,
		/// <summary>
		/// 57 is 1+8+16+32, which is Position, Resize, Move and Rotate.
		/// </summary>
		Default = 57
	}
	#endregion

	/// <summary>
	/// Summary description for IStampElementSettings.
	/// </summary>
	public interface IStampElementSettings
	{
		GarbeNo.Stamp.Core.StampElement CurrentElement { get; set; }
		string TabText{get;}
		ElementFlags Flags{get;}
	}
}
