using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GarbeNo.Stamp.Controls
{
	/// <summary>
	/// User control for specifying a document information field.
	/// </summary>
	public class DocumentInformationField : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Raised when either the checked status or the value has changed.
		/// </summary>
		public event ValueChangedDelegate ValueChanged; 	

		private System.Windows.Forms.CheckBox cbField;
		private System.Windows.Forms.TextBox tbValue;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Constructs a new DocumentInformationField.
		/// </summary>
		public DocumentInformationField()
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
				if(components != null)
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
			this.cbField = new System.Windows.Forms.CheckBox();
			this.tbValue = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// cbField
			// 
			this.cbField.Checked = true;
			this.cbField.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbField.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbField.Location = new System.Drawing.Point(8, 8);
			this.cbField.Name = "cbField";
			this.cbField.Size = new System.Drawing.Size(88, 16);
			this.cbField.TabIndex = 0;
			this.cbField.Text = "Field";
			this.cbField.CheckedChanged += new System.EventHandler(this.cbField_CheckedChanged);
			// 
			// tbValue
			// 
			this.tbValue.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.tbValue.Location = new System.Drawing.Point(96, 8);
			this.tbValue.Name = "tbValue";
			this.tbValue.Size = new System.Drawing.Size(416, 20);
			this.tbValue.TabIndex = 1;
			this.tbValue.TextChanged += new System.EventHandler(this.tbValue_TextChanged);
			// 
			// DocumentInformationField
			// 
			this.Controls.Add(this.tbValue);
			this.Controls.Add(this.cbField);
			this.Name = "DocumentInformationField";
			this.Size = new System.Drawing.Size(520, 32);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void cbField_CheckedChanged(object sender, System.EventArgs e)
		{
			// The text box is editable only while the field is checked.
			tbValue.Enabled = Checked;
			if (Checked)
			{
				// This also runs when Checked or Value is set from code, so the text box can take
				// focus then.
				tbValue.Focus();
			}
			FireValueChanged();
		}

		private void tbValue_TextChanged(object sender, System.EventArgs e)
		{
			FireValueChanged();
		}

		private void FireValueChanged()
		{
			if (ValueChanged != null)
			{
				ValueChanged(this);
			}
		}

		/// <summary>
		/// Gets or sets the description (caption) of the field.
		/// </summary>
		public string Caption
		{
			get { return cbField.Text; }
			set { cbField.Text = value; }
		}

		/// <summary>
		/// Gets or sets the checked state of the field.
		/// </summary>
		public bool Checked
		{
			get { return cbField.Checked; }
			set { cbField.Checked = value; }
		}

		/// <summary>
		/// Gets or sets the value of the field.
		/// </summary>
		public string Value
		{
			get	{ return Checked ? tbValue.Text : null; }
			set	
			{
				if (value == null)
				{
					// Setting Checked and then Text can raise ValueChanged twice in one Value
					// assignment, once for each property that actually changes.
					Checked = false;
					tbValue.Text = "";
				}
				else
				{
					Checked = true;
					tbValue.Text = value;
				}
			}
		}
	}
}
