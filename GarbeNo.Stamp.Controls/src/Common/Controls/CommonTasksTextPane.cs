using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GarbeNo.Common.Controls
{
	/// <summary>
	/// Summary description for CommonTasksTextPane.
	/// </summary>
	public class CommonTasksTextPane : CommonTasksPane
	{
		private System.ComponentModel.Container components = null;
		private Label label;

		public CommonTasksTextPane()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Created once and kept; every rebuild re-adds this same label first.
			label = new Label();
			InnerPane.Controls.Add(label);
			UpdateLabelBounds();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// CommonTasksTextPane
			// 
			this.Name = "CommonTasksTextPane";
		}
		#endregion

		public string InnerText
		{
			get { return label.Text; }
			set
			{
				if (label.Text != value)
				{
					label.Text = value;
					UpdateInnerPane();
				}
			}
		}

		public Point TextScreenLocation()
		{
			return label.PointToScreen(new Point(0, 0)) ;
		}

		/// <summary>
		/// Updates the inner pane.
		/// </summary>
		internal override void UpdateInnerPane()
		{
			SuspendLayout();

			// Clearing removes the old task labels; the text label goes back first so tasks are
			// laid out below it.
			InnerPane.Controls.Clear();
			InnerPane.Controls.Add(label);
			UpdateLabelBounds();

			// Tasks start below the text plus the bottom padding.
			int y = AddTaskLabels(label.Bottom + InnerPane.DockPadding.Bottom);

			// Height is the y AddTaskLabels returns plus top padding.
			InnerHeight = y + InnerPane.DockPadding.Top;

			ResumeLayout();
		}

		private void UpdateLabelBounds()
		{
			label.Left = InnerPane.DockPadding.Left;
			label.Top = InnerPane.DockPadding.Top;
			label.Width = InnerPane.Width - (InnerPane.DockPadding.Left + InnerPane.DockPadding.Right);

			// Width is fixed so the text wraps; 5000 only bounds the measured height.
			SizeF maxSize = new SizeF(label.Width, 5000);
			SizeF size;
			using (Graphics g = Graphics.FromHwnd(label.Handle))
			{
				size = g.MeasureString(label.Text, label.Font, maxSize);
			}
			// Fractional measured height is truncated.
			label.Height = (int) size.Height;
		}
	}
}
