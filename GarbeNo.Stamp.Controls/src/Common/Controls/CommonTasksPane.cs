/*
 * Shows a list of task rows inside the inner panel that the base box provides, and sends keyboard
 * shortcuts to those tasks. Assigning a different Tasks array calls UpdateInnerPane. That method
 * disposes the old rows, adds an image label and a text label for each visible task, and passes
 * the final y to InnerHeight so the box resizes. With no tasks, a single "None" label is shown
 * instead. ProcessKeyDown must be called from a host's key handler, since it is not wired to any
 * event here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using GarbeNo.Common.Util;

namespace GarbeNo.Common.Controls
{
	public class CommonTasksPane : CommonTasksPaneBox
	{
		private Container components = null;
		private Task[] tasks = new Task[0];

		public CommonTasksPane() {
			InitializeComponent();
		}

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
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
		private void InitializeComponent() {
			this.SuspendLayout();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Sets all four dock paddings of the inner panel, but existing rows keep their positions
		/// until UpdateInnerPane runs again.
		/// </summary>
		public int Padding {
			get {
				return InnerPane.DockPadding.All;
			}
			set {
				InnerPane.DockPadding.All = value;
			}
		}

		public Task[] Tasks {
			get {
				return tasks;
			}
			set {
				// Rows are rebuilt only when ArrayUtil.Equals reports a difference, so assigning
				// an equal array keeps the current labels.
				if(!ArrayUtil.Equals(tasks, value)) {
					tasks = value;
					UpdateInnerPane();
				}
			}
		}

		/// <summary>
		/// Tasks are checked in array order and the first match wins. The Alt branch compares only
		/// the key code, while the second branch compares the full KeyData, modifiers included,
		/// against Shortcut.
		/// </summary>
		public void ProcessKeyDown(KeyEventArgs e) {
			if(!e.Handled) {
				foreach(Task task in tasks) {
					if(task.Enabled) {
						if(e.Alt && e.KeyCode == task.ShortcutKey) {
							task.OnClick(this, new EventArgs());
							e.Handled = true;
							return;
						}
						else if((int)e.KeyData == (int)task.Shortcut) {
							task.OnClick(this, new EventArgs());
							e.Handled = true;
							return;
						}
					}
				}
			}
		}

		internal override void UpdateInnerPane() {
			SuspendLayout();
			// The old rows are disposed, which also takes them out of the pane.
			while(InnerPane.Controls.Count > 0) {
				InnerPane.Controls[0].Dispose();
			}
						
			// Ends as the bottom of the last row and becomes the content height.
			int y;
			if(tasks.Length > 0) {
				y = AddTaskLabels(InnerPane.DockPadding.Top);
			}
			else {
				Label lb = new Label();
				lb.Left = InnerPane.DockPadding.Left;
				lb.Top = InnerPane.DockPadding.Top;
				lb.Width = InnerPane.ClientSize.Width;
				
				InnerPane.Controls.Add(lb);
				lb.Text = "None";
				lb.Height = lb.PreferredHeight;
				// With a top padding of 4, a label height of 13 and a bottom padding of 4, y is
				// 21; the task-row path adds no bottom padding.
				y = lb.Top + lb.Height + InnerPane.DockPadding.Bottom;
			}
			
			InnerHeight = y;
			ResumeLayout();
		}

		/// <summary>
		/// SetPane is called for every task, hidden ones too, but SetLabel only for visible ones.
		/// Each visible row puts a 20-pixel image label at x=0 and a text label from x=20 to the
		/// right edge.
		/// </summary>
		protected int AddTaskLabels(int top) {
			int y = top;

			foreach(Task task in tasks) {
				task.SetPane(this);

				if(task.Visible) {
					Label lbImage = new Label();
					lbImage.Left = 0;
					lbImage.Image = task.Image;
					lbImage.ImageAlign = ContentAlignment.MiddleCenter;
					lbImage.Top = y;
					lbImage.Width = 20;
					
					Label lb;
					// Only tasks with a click handler become LinkLabels wired to OnClick.
					if(task.HasClick()) {
						lb = new LinkLabel();
						lb.Click += new EventHandler(task.OnClick);
						((LinkLabel)lb).UseMnemonic = true;
						((LinkLabel)lb).LinkBehavior = LinkBehavior.HoverUnderline;
					}
					else {
						lb = new Label();
					}

					lb.Text = task.Text;
					toolTip.SetToolTip(lb, task.Tooltip);
									
					lb.Left = 20;
					lb.Width = InnerPane.ClientSize.Width - lb.Left;
					lb.Top = y;
					lb.TextAlign = ContentAlignment.MiddleLeft;

					lb.Tag = task;
					lb.Enabled = task.Enabled;
					
					if(task.Selected) {
						lb.Font = new Font(lb.Font.FontFamily, lb.Font.Size, FontStyle.Bold);
					}
					// Text is measured wrapped to the label width, then 5 pixels are added. For a
					// measured height of 15.3 and an image height of 16, the row is 21 pixels; for
					// 15.3 and 13 it is 20.
					using(Graphics tempGraphics = Graphics.FromHwnd(Handle)) {
						SizeF size = tempGraphics.MeasureString(lb.Text, lb.Font, lb.Width);
						lb.Height = (int)(System.Math.Max(lbImage.PreferredHeight, size.Height)+5);
					}

					lbImage.Height = lb.Height;
						
					InnerPane.Controls.Add(lbImage);					
					InnerPane.Controls.Add(lb);					
										
					y += lb.Height;
					task.SetLabel(lb);
				}	
			}

			return y;
		}


	}
}
