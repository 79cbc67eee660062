/*
 * Hosts two radio buttons that together pick a stamp layer, Overlay or Underlay, and exposes the
 * choice as the Value property. The buttons hold the state, so Value reads and writes their
 * Checked flags. ValueChanged is raised both from the Value setter and from each button's
 * CheckedChanged handler, so a single assignment can produce several notifications.
 */
using System;
using GarbeNo.Stamp.Core;

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace GarbeNo.Stamp.Controls
{
	public class LayerCombo : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.RadioButton rbOverlay;
        private System.Windows.Forms.RadioButton rbUnderlay;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        #region ValueChanged event
		public event EventHandler ValueChanged;
		/// <summary>
		/// The null test skips raising when nobody has subscribed, since the event field is null
		/// then.
		/// </summary>
		private void FireValueChanged()
		{
			if (ValueChanged != null)
				ValueChanged(this, new EventArgs());
		}
        #endregion

		public LayerCombo()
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
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayerCombo));
			this.rbOverlay = new System.Windows.Forms.RadioButton();
			this.rbUnderlay = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// rbOverlay
			// 
			this.rbOverlay.Image = ((System.Drawing.Image)(resources.GetObject("rbOverlay.Image")));
			this.rbOverlay.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.rbOverlay.Location = new System.Drawing.Point(0, 0);
			this.rbOverlay.Name = "rbOverlay";
			this.rbOverlay.Size = new System.Drawing.Size(160, 24);
			this.rbOverlay.TabIndex = 0;
			this.rbOverlay.Text = "Overlay (on top of page)";
			this.rbOverlay.CheckedChanged += new System.EventHandler(this.rbLayer_CheckedChanged);
			// 
			// rbUnderlay
			// 
			this.rbUnderlay.Image = ((System.Drawing.Image)(resources.GetObject("rbUnderlay.Image")));
			this.rbUnderlay.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.rbUnderlay.Location = new System.Drawing.Point(0, 24);
			this.rbUnderlay.Name = "rbUnderlay";
			this.rbUnderlay.Size = new System.Drawing.Size(160, 24);
			this.rbUnderlay.TabIndex = 1;
			this.rbUnderlay.Text = "Underlay (below page)";
			this.rbUnderlay.CheckedChanged += new System.EventHandler(this.rbLayer_CheckedChanged);
			// 
			// LayerCombo
			// 
			this.Controls.Add(this.rbUnderlay);
			this.Controls.Add(this.rbOverlay);
			this.Name = "LayerCombo";
			this.Size = new System.Drawing.Size(288, 112);
			this.ResumeLayout(false);
		}
		#endregion

		public Layer Value
		{
			// If neither button is checked, this falls through to Overlay, so Overlay is also the
			// default.
			get
			{
                if (rbUnderlay.Checked)
                    return Layer.Underlay;
                else return Layer.Overlay;
			}
			set
			{
                // Any value other than Overlay selects Underlay.
                if (value == Layer.Overlay)
                {
                    this.rbOverlay.Checked = true;
                    this.rbUnderlay.Checked = false;
                }
                else
                {
                    this.rbOverlay.Checked = false;
                    this.rbUnderlay.Checked = true;
                }

				// Raised even if the layer did not change, so there is always at least one
				// notification per assignment.
				FireValueChanged();
			}
		}

		/// <summary>
		/// Shared by both buttons, so one click can raise ValueChanged twice: once for the button
		/// that unchecks and once for the one that checks.
		/// </summary>
		private void rbLayer_CheckedChanged(object sender, System.EventArgs e)
		{
			FireValueChanged();
		}
	}
}
