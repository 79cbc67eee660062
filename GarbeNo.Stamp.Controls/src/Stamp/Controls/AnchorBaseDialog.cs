using System;
using System.Windows.Forms;

namespace GarbeNo.Stamp.Controls
{
	/// <summary>
	/// Base of the anchor dialogs: each button picks a horizontal and a vertical anchor, raises
	/// AnchorClick and closes the dialog. The subclasses show the buttons that fit them.
	/// </summary>
	public class AnchorBaseDialog : Form
	{
		private Core.Anchor horizontal;
		private Core.Anchor vertical;

		public event AnchorClick AnchorClick;

		public Core.Anchor Horizontal
		{
			get { return horizontal; }
			set { horizontal = value; }
		}

		public Core.Anchor Vertical
		{
			get { return vertical; }
			set { vertical = value; }
		}

		/// <summary>
		/// Marks the button of the current anchors; called when the dialog is shown.
		/// </summary>
		protected virtual void UpdateButtons()
		{
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			UpdateButtons();
		}

		private void Pick(Core.Anchor horizontal, Core.Anchor vertical)
		{
			this.horizontal = horizontal;
			this.vertical = vertical;
			if (AnchorClick != null)
			{
				AnchorClick(this, horizontal, vertical);
			}
			Close();
		}

		protected void cmdTopLeft_Click(object sender, EventArgs e) { Pick(Core.Anchor.LeftTop, Core.Anchor.LeftTop); }
		protected void cmdTopCenter_Click(object sender, EventArgs e) { Pick(Core.Anchor.Centered, Core.Anchor.LeftTop); }
		protected void cmdTopRight_Click(object sender, EventArgs e) { Pick(Core.Anchor.RightBottom, Core.Anchor.LeftTop); }
		protected void cmdMiddleLeft_Click(object sender, EventArgs e) { Pick(Core.Anchor.LeftTop, Core.Anchor.Centered); }
		protected void cmdMiddleCenter_Click(object sender, EventArgs e) { Pick(Core.Anchor.Centered, Core.Anchor.Centered); }
		protected void cmdMiddleRight_Click(object sender, EventArgs e) { Pick(Core.Anchor.RightBottom, Core.Anchor.Centered); }
		protected void cmdBottomLeft_Click(object sender, EventArgs e) { Pick(Core.Anchor.LeftTop, Core.Anchor.RightBottom); }
		protected void cmdBottomCenter_Click(object sender, EventArgs e) { Pick(Core.Anchor.Centered, Core.Anchor.RightBottom); }
		protected void cmdBottomRight_Click(object sender, EventArgs e) { Pick(Core.Anchor.RightBottom, Core.Anchor.RightBottom); }
	}
}
