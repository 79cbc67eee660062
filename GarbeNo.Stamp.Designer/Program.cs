using System;
using System.Windows.Forms;
using GarbeNo.Stamp.Controls.Preferences;

namespace GarbeNo.Stamp.Designer
{
	/// <summary>
	/// Starts the stamp designer. It loads no licence, so stamps run in evaluation mode.
	/// </summary>
	public class Program
	{
		[STAThread]
		static void Main()
		{
			UserPreferences.Initialize();
			Application.Run(new MainForm());
		}
	}
}
