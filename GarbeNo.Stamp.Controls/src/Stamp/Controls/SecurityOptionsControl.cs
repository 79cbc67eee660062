/*
 * Lets the user switch security on or off for a stamp definition and edit it through an embedded
 * SecuritySettingsControl. Assigning StampDefinition loads the stamp's settings into the inner
 * control and sets the checkbox from whether they exist. The checkbox handler then either attaches
 * the inner control's settings object to the stamp, creating one if needed, or clears the stamp's
 * settings. UpdateEnabledStatus shows or hides the inner control and sets this control's height to
 * fit.
 */
namespace GarbeNo.Stamp.Controls
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
    using GarbeNo.Stamp.Core;

	/// <summary>
	/// Summary description for SecurityOptionsControl.
	/// </summary>
	public class SecurityOptionsControl : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.CheckBox cbSecurity;
        private GarbeNo.Stamp.Controls.SecuritySettingsControl settings;
        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.Panel cbSecurityPane;
        /// <summary>
        /// The definition being edited; while it is null, toggling the checkbox changes only the
        /// inner control.
        /// </summary>
        private GarbeNo.Stamp.Core.StampDefinition stamp = null;
		private System.ComponentModel.Container components = null;

		public SecurityOptionsControl()
		{
			InitializeComponent();
            // Runs before any stamp is assigned: the checkbox starts unchecked, so the inner
            // control starts hidden and the height covers only the checkbox pane.
            UpdateEnabledStatus();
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
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.settings = new GarbeNo.Stamp.Controls.SecuritySettingsControl();
            this.cbSecurityPane = new System.Windows.Forms.Panel();
            this.cbSecurity = new System.Windows.Forms.CheckBox();
            this.groupBox.SuspendLayout();
            this.cbSecurityPane.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.settings);
            this.groupBox.Controls.Add(this.cbSecurityPane);
            this.groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox.Location = new System.Drawing.Point(0, 0);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new System.Drawing.Size(624, 376);
            this.groupBox.TabIndex = 0;
            this.groupBox.TabStop = false;
            this.groupBox.Text = "Security options";
            // 
            // settings
            // 
            this.settings.Dock = System.Windows.Forms.DockStyle.Top;
            this.settings.Location = new System.Drawing.Point(3, 48);
            this.settings.Name = "settings";
            this.settings.SecuritySettings = null;
            this.settings.Size = new System.Drawing.Size(618, 320);
            this.settings.TabIndex = 1;
            // 
            // cbSecurityPane
            // 
            this.cbSecurityPane.Controls.Add(this.cbSecurity);
            this.cbSecurityPane.Dock = System.Windows.Forms.DockStyle.Top;
            this.cbSecurityPane.Location = new System.Drawing.Point(3, 16);
            this.cbSecurityPane.Name = "cbSecurityPane";
            this.cbSecurityPane.Size = new System.Drawing.Size(618, 32);
            this.cbSecurityPane.TabIndex = 0;
            // 
            // cbSecurity
            // 
            this.cbSecurity.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbSecurity.Location = new System.Drawing.Point(16, 8);
            this.cbSecurity.Name = "cbSecurity";
            this.cbSecurity.Size = new System.Drawing.Size(440, 16);
            this.cbSecurity.TabIndex = 0;
            this.cbSecurity.Text = "S&et security on output files";
            this.cbSecurity.CheckedChanged += new System.EventHandler(this.cbSecurity_CheckedChanged);
            // 
            // SecurityOptionsControl
            // 
            this.Controls.Add(this.groupBox);
            this.Name = "SecurityOptionsControl";
            this.Size = new System.Drawing.Size(624, 376);
            this.groupBox.ResumeLayout(false);
            this.cbSecurityPane.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        public GarbeNo.Stamp.Core.StampDefinition StampDefinition
        {
            get
            {
                return stamp;
            }
            set
            {
                this.stamp = value;
                if(value != null)
                {
                    // Set before Checked, whose handler then hands the stamp its own settings
                    // object back rather than the inner control's previous one.
                    this.settings.SecuritySettings = value.SecuritySettings;
                    this.cbSecurity.Checked = value.SecuritySettings != null;
                }
                else
                {
                    // With no stamp, any handler this raises attaches nothing. The inner control
                    // is then cleared, so edits made in it are stored nowhere.
                    this.cbSecurity.Checked = true;
                    this.settings.SecuritySettings = null;
                }
                // Needed because CheckedChanged fires only when Checked actually changes, so the
                // handler may not have run.
                UpdateEnabledStatus();
            }
        }

        public bool ValidateControl()
        {
            // With security off any state is valid; otherwise the inner control checks for an
            // owner password and may show a message.
            return 
                ! cbSecurity.Checked ||
                settings.ValidateControl();
        }

        private void UpdateEnabledStatus()
        {
            bool enabled = cbSecurity.Checked;
            settings.Visible = enabled;

            // With the designer's sizes (pane top 16, pane height 32, settings 320, group box top
            // 0) this gives 53 when off and 373 when on.
            int requiredHeight =
                cbSecurityPane.Top +
                cbSecurityPane.Height +
                5;              // a little extra space to make it nicer.

            if (enabled)
            {
                requiredHeight += settings.Height;
            }

            int height =
                groupBox.Top * 2 +
                requiredHeight;

            if (this.Height != height)
            {
                this.Height = height;
                if (this.ParentForm != null)
                {
                    this.ParentForm.Invalidate(true);
                }
            }
        }

        #region Event handlers

        private void cbSecurity_CheckedChanged(object sender, System.EventArgs e)
        {
            if(cbSecurity.Checked)
            {
                // Unchecking leaves the inner control's object in place, so rechecking reattaches
                // it with the values entered before.
                if(settings.SecuritySettings == null)
                {
                    settings.SecuritySettings = new SecuritySettings();
                }
                if(stamp != null)
                {
                    stamp.SecuritySettings = settings.SecuritySettings;
                }
                UpdateEnabledStatus();
                settings.Focus();
            }
            else
            {
                if(stamp != null)
                {
                    stamp.SecuritySettings = null;
                }
                UpdateEnabledStatus();
            }
        }
        
        #endregion
    }
}
