using System;
using System.Globalization;
using System.Windows.Forms;

namespace GarbeNo.Common.Controls
{
	/// <summary>
	/// A font size: one of the usual sizes or any number typed in.
	/// </summary>
	public class FontSizeSelection : System.Windows.Forms.UserControl
	{
		public event EventHandler ValueChanged;

		private readonly ComboBox cbSize = new ComboBox();

		public FontSizeSelection()
		{
			cbSize.Dock = DockStyle.Fill;
			foreach (int size in new int[] { 6, 8, 9, 10, 11, 12, 14, 16, 18, 20, 24, 28, 32, 36, 48, 72 })
			{
				cbSize.Items.Add(size.ToString(CultureInfo.CurrentCulture));
			}
			cbSize.TextChanged += new EventHandler(this.cbSize_TextChanged);
			this.Controls.Add(cbSize);
		}

		public FlatStyle FlatStyle
		{
			get { return cbSize.FlatStyle; }
			set { cbSize.FlatStyle = value; }
		}

		/// <summary>
		/// Text that is not a number reads as 0.
		/// </summary>
		public float Value
		{
			get
			{
				float value;
				return float.TryParse(cbSize.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) ? value : 0;
			}
			set { cbSize.Text = value.ToString(CultureInfo.CurrentCulture); }
		}

		private void cbSize_TextChanged(object sender, EventArgs e)
		{
			if (ValueChanged != null)
			{
				ValueChanged(this, EventArgs.Empty);
			}
		}
	}
}
