using System;
using System.Drawing;
using System.Windows.Forms;

namespace GarbeNo.Common.Controls
{
	/// <summary>
	/// A task that can appear in the tasks pane.
	/// </summary>
	public class Task
	{
		private Image image;
		private bool selected;
		private CommonTasksPane pane;
		private Label label;

		public event EventHandler Click;

		private string text = string.Empty;
		/// <summary>
		/// Gets or sets the label of the task.
		/// </summary>
		public string Text
		{
			get { return text; }
			set
			{
				// Text, Tooltip, Image and Visible changes rebuild the whole owning pane; Selected
				// only restyles this task's label.
				if (text != value)
				{
					text = value;
					UpdatePane();
				}
			}
		}

		private string tooltip = string.Empty;
		/// <summary>
		/// Gets or sets the tool tip.
		/// </summary>
		public string Tooltip
		{
			get { return tooltip; }
			set
			{
				if (tooltip != value)
				{
					tooltip = value;
					UpdatePane();
				}
			}
		}

		/// <summary>
		/// Gets or sets image.
		/// </summary>
		public Image Image
		{
			get { return image; }
			set
			{
				if (image != value)
				{
					image = value;
					UpdatePane();
				}
			}
		}

		/// <summary>
		/// Gets or sets wheter or not the task is selected.
		/// </summary>
		public bool Selected
		{
			get { return selected; }
			set
			{
				if (selected != value)
				{
					selected = value;
					UpdateLabel();
				}
			}
		}

		/// <summary>
		/// Gets or sets wheter or not the task is visible.
		/// </summary>
		public bool Visible
		{
			get { return visible; }
			set
			{
				if (visible != value)
				{
					visible = value;
					UpdatePane();
				}
			}
		}

		private bool visible = true;
		/// <summary>
		/// Gets or sets wheter or not the task is enabled.
		/// </summary>
		public bool Enabled
		{
			get { return enabled; }
			set
			{
				if (enabled != value)
				{
					enabled = value;
				}
				// Runs even when the value is unchanged, so the label's Enabled state is
				// re-applied each time.
				UpdateEnabled();
			}
		}

		private bool enabled = true;

		/// <summary>
		/// Gets the shortcut key for the task.
		/// </summary>
		public Keys ShortcutKey
		{
			get
			{
				// Letter after the first '&', upper-cased; Keys letter values equal uppercase
				// character codes, so "&Print" gives 'P' (80), Keys.P. The '&' must not be the
				// last character.
				int i = Text.IndexOf('&');
				if (i >= 0)
				{
					char c = Text.ToUpper()[i + 1];
					return (Keys) c;
				}
				else
				{
					return Keys.None;
				}
			}
		}

		private Shortcut shortcut;
		public Shortcut Shortcut
		{
			get { return shortcut; }
			set { shortcut = value; }
		}

		internal void SetPane(CommonTasksPane pane)
		{
			// The old label belonged to the previous pane; the new pane supplies one through
			// SetLabel.
			this.pane = pane;
			this.label = null;
		}

		internal bool HasClick()
		{
			return Click != null;
		}

		internal void SetLabel(Label label)
		{
			this.label = label;
		}

		private void UpdatePane()
		{
			if (pane != null)
			{
				pane.UpdateInnerPane();
			}
		}

		private void UpdateLabel()
		{
			if (label != null)
			{
				FontStyle fontStyle = Selected ? FontStyle.Bold : FontStyle.Regular;
				// Keeps the label's family and size, changing only bold versus regular.
				label.Font = new Font(label.Font.FontFamily, label.Font.Size, fontStyle);
				UpdateEnabled();
			}
		}

		private void UpdateEnabled()
		{
			if (label != null)
			{
				label.Enabled = Enabled;
			}
		}

		internal void OnClick(object sender, EventArgs e)
		{
			if (label != null)
			{
				// The label takes focus before Click handlers run.
				label.Focus();
			}
			if (Click != null)
			{
				Click(sender, e);
			}
		}

		public Task()
		{
		}

		public Task(string text)
		{
			// Sets the field directly; with no pane yet there is nothing to rebuild.
			this.text = text;
		}
	}
}
