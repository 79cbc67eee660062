using System.ComponentModel;
using System.Windows.Forms;
using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls
{
	/// <summary>
	/// Summary description for ElementPanel.
	/// </summary>
	public class ElementPanel : System.Windows.Forms.Panel, IElementControl
	{
		private System.ComponentModel.Container components = null;
		private StampElement element = null;
			
		public ElementPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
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
			this.components = new System.ComponentModel.Container();
		}
		#endregion


		public StampElement CurrentElement
		{
			get
			{
				return element;
			}
			set
			{
				// Null is passed on to the children as well.
				element = value;
				// Only direct children are visited. An editor nested inside a container that is
				// not an IElementControl is never given the element. A child ElementPanel passes
				// it further down.
				foreach (Control child in this.Controls)
				{
					if (child is IElementControl)
					{
						((IElementControl)child).CurrentElement = value;
					}
				}
			}
		}
	}
}
