using System.Windows.Forms;

namespace GarbeNo.Common.Controls
{
	/// <summary>
	/// One step of a StepsPane, which hands each step the pane it is drawn on.
	/// </summary>
	public class Step
	{
		private Control control;

		public void SetControl(Control control)
		{
			this.control = control;
		}
	}
}
