/*
 * Declares the callback signatures and small enums shared by the stamp controls. They cover anchor
 * clicks, document, selection and value notifications, cursor actions, and the corners, sides and
 * axes used when placing elements.
 */
using System;
using System.Drawing.Drawing2D;

namespace GarbeNo.Stamp.Controls
{
	#region Event Delegate
	/// <summary>
	/// Receives both anchors of one click, the horizontal one first and then the vertical one.
	/// </summary>
	public delegate void AnchorClick(object sender, GarbeNo.Stamp.Core.Anchor horizontal, GarbeNo.Stamp.Core.Anchor vertical);
	public delegate void DocumentClicked(object sender, GarbeNo.Stamp.Core.DocumentInfo document);
	public delegate void DocumentDoubleClicked(object sender, GarbeNo.Stamp.Core.DocumentInfo document);
	public delegate void DocumentsListChanged(object sender);
	public delegate void SelectionChanged(object sender);
	public delegate void ValueChangedDelegate(object sender);
	#endregion

	#region Helpers
	public enum CursorAction
	{
		None,
		Select,
		Resize,
		Rotate,
		Move
	}

	public enum Edge
	{
		TopLeft,
		BottomLeft,
		BottomRight,
		TopRight
	}

	public enum Side
	{
		Left,
		Top,
		Right,
		Bottom
	}

	public enum AnchorDirection
	{
		Horizontal,
		Vertical
	}
	#endregion
}
