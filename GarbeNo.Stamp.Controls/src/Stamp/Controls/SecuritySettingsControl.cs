/*
 * Edits one SecuritySettings object in place through two masked password boxes, a
 * strong-encryption checkbox and seven permission checkboxes. Assigning SecuritySettings copies
 * each value into its control. After that, every TextChanged or CheckedChanged handler writes its
 * control's current value straight into the same object, so whoever holds that object sees each
 * edit at once with no save step. While no object is assigned the handlers store nothing, and
 * ValidateControl is left to the caller to run.
 */
namespace GarbeNo.Stamp.Controls
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
    using GarbeNo.Stamp.Core;

	/// <summary>
	/// Summary description for SecuritySettingsControl.
	/// </summary>
	public class SecuritySettingsControl : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.GroupBox gbRestrictions;
        private System.Windows.Forms.TextBox tbOwnerPassword;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lbPassword;
        private System.Windows.Forms.TextBox tbUserPassword;
        private System.Windows.Forms.GroupBox gbSecurity;
        private System.Windows.Forms.CheckBox cbPrinting;
        private System.Windows.Forms.CheckBox cbChange;
        private System.Windows.Forms.CheckBox cbAssembly;
        private System.Windows.Forms.CheckBox cbCopyExtract;
        private System.Windows.Forms.CheckBox cbExtractAccessibility;
        private System.Windows.Forms.CheckBox cbComments;
        private System.Windows.Forms.CheckBox cbFormFill;
        private System.Windows.Forms.CheckBox cbStrong;
        /// <summary>
        /// Shared by reference with whoever assigned it, such as a stamp definition's settings;
        /// null leaves the controls detached.
        /// </summary>
        private GarbeNo.Stamp.Core.SecuritySettings security = null;
        private System.ComponentModel.Container components = null;

		public SecuritySettingsControl()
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
            this.gbRestrictions = new System.Windows.Forms.GroupBox();
            this.cbFormFill = new System.Windows.Forms.CheckBox();
            this.cbComments = new System.Windows.Forms.CheckBox();
            this.cbExtractAccessibility = new System.Windows.Forms.CheckBox();
            this.cbCopyExtract = new System.Windows.Forms.CheckBox();
            this.cbAssembly = new System.Windows.Forms.CheckBox();
            this.cbChange = new System.Windows.Forms.CheckBox();
            this.cbPrinting = new System.Windows.Forms.CheckBox();
            this.gbSecurity = new System.Windows.Forms.GroupBox();
            this.cbStrong = new System.Windows.Forms.CheckBox();
            this.tbOwnerPassword = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lbPassword = new System.Windows.Forms.Label();
            this.tbUserPassword = new System.Windows.Forms.TextBox();
            this.gbRestrictions.SuspendLayout();
            this.gbSecurity.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbRestrictions
            // 
            this.gbRestrictions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.gbRestrictions.Controls.Add(this.cbFormFill);
            this.gbRestrictions.Controls.Add(this.cbComments);
            this.gbRestrictions.Controls.Add(this.cbExtractAccessibility);
            this.gbRestrictions.Controls.Add(this.cbCopyExtract);
            this.gbRestrictions.Controls.Add(this.cbAssembly);
            this.gbRestrictions.Controls.Add(this.cbChange);
            this.gbRestrictions.Controls.Add(this.cbPrinting);
            this.gbRestrictions.Location = new System.Drawing.Point(8, 120);
            this.gbRestrictions.Name = "gbRestrictions";
            this.gbRestrictions.Size = new System.Drawing.Size(544, 192);
            this.gbRestrictions.TabIndex = 1;
            this.gbRestrictions.TabStop = false;
            this.gbRestrictions.Text = "Document restrictions";
            // 
            // cbFormFill
            // 
            this.cbFormFill.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbFormFill.Location = new System.Drawing.Point(16, 168);
            this.cbFormFill.Name = "cbFormFill";
            this.cbFormFill.Size = new System.Drawing.Size(248, 16);
            this.cbFormFill.TabIndex = 5;
            this.cbFormFill.Text = "Allow filling of form fields";
            this.cbFormFill.CheckedChanged += new System.EventHandler(this.cbFormFill_CheckedChanged);
            // 
            // cbComments
            // 
            this.cbComments.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbComments.Location = new System.Drawing.Point(16, 144);
            this.cbComments.Name = "cbComments";
            this.cbComments.Size = new System.Drawing.Size(248, 16);
            this.cbComments.TabIndex = 4;
            this.cbComments.Text = "Allow commenting";
            this.cbComments.CheckedChanged += new System.EventHandler(this.cbComments_CheckedChanged);
            // 
            // cbExtractAccessibility
            // 
            this.cbExtractAccessibility.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbExtractAccessibility.Location = new System.Drawing.Point(16, 120);
            this.cbExtractAccessibility.Name = "cbExtractAccessibility";
            this.cbExtractAccessibility.Size = new System.Drawing.Size(248, 16);
            this.cbExtractAccessibility.TabIndex = 3;
            this.cbExtractAccessibility.Text = "Allow content extraction for Accessibility";
            this.cbExtractAccessibility.CheckedChanged += new System.EventHandler(this.cbExtractAccessibility_CheckedChanged);
            // 
            // cbCopyExtract
            // 
            this.cbCopyExtract.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbCopyExtract.Location = new System.Drawing.Point(16, 96);
            this.cbCopyExtract.Name = "cbCopyExtract";
            this.cbCopyExtract.Size = new System.Drawing.Size(216, 16);
            this.cbCopyExtract.TabIndex = 3;
            this.cbCopyExtract.Text = "Allow content copying or extraction";
            this.cbCopyExtract.CheckedChanged += new System.EventHandler(this.cbCopyExtract_CheckedChanged);
            // 
            // cbAssembly
            // 
            this.cbAssembly.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbAssembly.Location = new System.Drawing.Point(16, 72);
            this.cbAssembly.Name = "cbAssembly";
            this.cbAssembly.Size = new System.Drawing.Size(216, 16);
            this.cbAssembly.TabIndex = 2;
            this.cbAssembly.Text = "Allow document assembly";
            this.cbAssembly.CheckedChanged += new System.EventHandler(this.cbAssembly_CheckedChanged);
            // 
            // cbChange
            // 
            this.cbChange.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbChange.Location = new System.Drawing.Point(16, 48);
            this.cbChange.Name = "cbChange";
            this.cbChange.Size = new System.Drawing.Size(216, 16);
            this.cbChange.TabIndex = 1;
            this.cbChange.Text = "Allow changing the document ";
            this.cbChange.CheckedChanged += new System.EventHandler(this.cbChange_CheckedChanged);
            // 
            // cbPrinting
            // 
            this.cbPrinting.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbPrinting.Location = new System.Drawing.Point(16, 24);
            this.cbPrinting.Name = "cbPrinting";
            this.cbPrinting.Size = new System.Drawing.Size(216, 16);
            this.cbPrinting.TabIndex = 0;
            this.cbPrinting.Text = "Allow printing";
            this.cbPrinting.CheckedChanged += new System.EventHandler(this.cbPrinting_CheckedChanged);
            // 
            // gbSecurity
            // 
            this.gbSecurity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.gbSecurity.Controls.Add(this.cbStrong);
            this.gbSecurity.Controls.Add(this.tbOwnerPassword);
            this.gbSecurity.Controls.Add(this.label1);
            this.gbSecurity.Controls.Add(this.lbPassword);
            this.gbSecurity.Controls.Add(this.tbUserPassword);
            this.gbSecurity.Location = new System.Drawing.Point(8, 8);
            this.gbSecurity.Name = "gbSecurity";
            this.gbSecurity.Size = new System.Drawing.Size(544, 104);
            this.gbSecurity.TabIndex = 0;
            this.gbSecurity.TabStop = false;
            this.gbSecurity.Text = "Document security";
            // 
            // cbStrong
            // 
            this.cbStrong.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbStrong.Location = new System.Drawing.Point(16, 80);
            this.cbStrong.Name = "cbStrong";
            this.cbStrong.Size = new System.Drawing.Size(200, 16);
            this.cbStrong.TabIndex = 2;
            this.cbStrong.Text = "Use strong encryption";
            this.cbStrong.CheckedChanged += new System.EventHandler(this.cbStrong_CheckedChanged);
            // 
            // tbOwnerPassword
            // 
            this.tbOwnerPassword.Location = new System.Drawing.Point(128, 48);
            this.tbOwnerPassword.Name = "tbOwnerPassword";
            this.tbOwnerPassword.PasswordChar = '*';
            this.tbOwnerPassword.Size = new System.Drawing.Size(160, 20);
            this.tbOwnerPassword.TabIndex = 1;
            this.tbOwnerPassword.TextChanged += new System.EventHandler(this.tbOwnerPassword_TextChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 16);
            this.label1.TabIndex = 18;
            this.label1.Text = "Owner password";
            // 
            // lbPassword
            // 
            this.lbPassword.Location = new System.Drawing.Point(16, 24);
            this.lbPassword.Name = "lbPassword";
            this.lbPassword.Size = new System.Drawing.Size(80, 16);
            this.lbPassword.TabIndex = 17;
            this.lbPassword.Text = "User password";
            // 
            // tbUserPassword
            // 
            this.tbUserPassword.Location = new System.Drawing.Point(128, 24);
            this.tbUserPassword.Name = "tbUserPassword";
            this.tbUserPassword.PasswordChar = '*';
            this.tbUserPassword.Size = new System.Drawing.Size(160, 20);
            this.tbUserPassword.TabIndex = 0;
            this.tbUserPassword.TextChanged += new System.EventHandler(this.tbUserPassword_TextChanged);
            // 
            // SecuritySettingsControl
            // 
            this.Controls.Add(this.gbSecurity);
            this.Controls.Add(this.gbRestrictions);
            this.Name = "SecuritySettingsControl";
            this.Size = new System.Drawing.Size(560, 320);
            this.gbRestrictions.ResumeLayout(false);
            this.gbSecurity.ResumeLayout(false);
            this.gbSecurity.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion

        public GarbeNo.Stamp.Core.SecuritySettings SecuritySettings
        {
            get
            {
                return security;
            }
            set
            {
                // Stored before the controls are filled, so the change events those assignments
                // raise write into the object being loaded. With the old reference still held,
                // they would copy the new values into the previous object.
                this.security = value;
                // On null the controls keep showing the previous values, but the handlers' null
                // checks mean later edits are not stored.
                if(value != null)
                {
                    tbUserPassword.Text = value.UserPassword;
                    tbOwnerPassword.Text = value.OwnerPassword;
                    cbStrong.Checked = value.Strong;

                    // The seven permission flags load in the same order as their checkboxes
                    // appear, top to bottom.
                    cbPrinting.Checked = value.Print;
                    cbChange.Checked = value.Change;
                    cbAssembly.Checked = value.Assembly;
                    cbCopyExtract.Checked = value.CopyExtract;
                    cbExtractAccessibility.Checked = value.ExtractAccessibility;
                    cbComments.Checked = value.Comments;
                    cbFormFill.Checked = value.FormFill;
                }
            }
        }

        /// <summary>
        /// Only the owner password must be non-empty; an empty user password passes. On failure the
        /// box is focused before the modal message appears, and false tells the caller to stop.
        /// </summary>
        public bool ValidateControl()
        {
            if (tbOwnerPassword.Text.Length == 0)
            {
                tbOwnerPassword.Focus();

                MessageBox.Show("Enter an owner password");

                return false;
            }
            else
            {
                return true;
            }
        }

        #region Event handlers
        /// <summary>
        /// Runs on every keystroke, so the object holds each partial password as it is typed.
        /// </summary>
        private void tbUserPassword_TextChanged(object sender, System.EventArgs e)
        {
            if(security != null)
            {
                security.UserPassword = tbUserPassword.Text;
            }
        }

        private void tbOwnerPassword_TextChanged(object sender, System.EventArgs e)
        {
            if(security != null)
            {
                security.OwnerPassword = tbOwnerPassword.Text;
            }
        }

        /// <summary>
        /// Like the permission handlers below, this maps one checkbox to one Boolean property:
        /// checked stores true, unchecked stores false.
        /// </summary>
        private void cbStrong_CheckedChanged(object sender, System.EventArgs e)
        {
            if(security != null)
            {
                security.Strong = cbStrong.Checked;
            }
        }

        private void cbPrinting_CheckedChanged(object sender, System.EventArgs e)
        {
            if(security != null)
            {
                security.Print = cbPrinting.Checked;
            }
        }

        private void cbChange_CheckedChanged(object sender, System.EventArgs e)
        {
            if(security != null)
            {
                security.Change = cbChange.Checked;
            }
        }

        private void cbAssembly_CheckedChanged(object sender, System.EventArgs e)
        {
            if(security != null)
            {
                security.Assembly = cbAssembly.Checked;
            }
        }

        private void cbCopyExtract_CheckedChanged(object sender, System.EventArgs e)
        {
            if(security != null)
            {
                security.CopyExtract = cbCopyExtract.Checked;
            }
        }

        private void cbExtractAccessibility_CheckedChanged(object sender, System.EventArgs e)
        {
            if(security != null)
            {
                security.ExtractAccessibility = cbExtractAccessibility.Checked;
            }
        }

        private void cbComments_CheckedChanged(object sender, System.EventArgs e)
        {
            if(security != null)
            {
                security.Comments = cbComments.Checked;
            }
        }

        private void cbFormFill_CheckedChanged(object sender, System.EventArgs e)
        {
            if(security != null)
            {
                security.FormFill = cbFormFill.Checked;
            }
        }
        #endregion
	}
}
