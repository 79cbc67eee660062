/*
 * Shows and edits a stamp element's opacity on a 0 to 100 track bar. Assigning CurrentElement
 * unhooks the previous element's StampDefinition.StampChanged handler, loads the new element's
 * Opacity and hooks the new definition, so any later stamp change reloads the bar. Moving the bar
 * writes Opacity back. Dispose sets CurrentElement to null to drop the subscription.
 */
using System;

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls
{
	/// <summary>
	/// Summary description for ElementOpacityControl.
	/// </summary>
	public class ElementOpacityControl : System.Windows.Forms.UserControl, IElementControl
	{
		/// <summary>
		/// Null while no element is shown; otherwise its definition holds this control's
		/// StampChanged handler.
		/// </summary>
		private StampElement current;
		private System.Windows.Forms.GroupBox gbOpacity;
		private System.Windows.Forms.TrackBar tbOpacity;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ElementOpacityControl()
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
				// Stops listening to the stamp definition.
				CurrentElement = null;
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
			this.gbOpacity = new System.Windows.Forms.GroupBox();
			this.tbOpacity = new System.Windows.Forms.TrackBar();
			this.gbOpacity.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbOpacity)).BeginInit();
			this.SuspendLayout();
			// 
			// gbOpacity
			// 
			this.gbOpacity.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.tbOpacity});
			this.gbOpacity.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbOpacity.Location = new System.Drawing.Point(0, 0);
			this.gbOpacity.Name = "gbOpacity";
			this.gbOpacity.Size = new System.Drawing.Size(320, 72);
			this.gbOpacity.TabIndex = 17;
			this.gbOpacity.TabStop = false;
			this.gbOpacity.Text = "Opacity";
			// 
			// tbOpacity
			// 
			this.tbOpacity.Location = new System.Drawing.Point(16, 24);
			this.tbOpacity.Maximum = 100;
			this.tbOpacity.Name = "tbOpacity";
			this.tbOpacity.Size = new System.Drawing.Size(104, 45);
			this.tbOpacity.TabIndex = 17;
			this.tbOpacity.TickFrequency = 20;
			this.tbOpacity.ValueChanged += new System.EventHandler(this.tbOpacity_ValueChanged);
			// 
			// ElementOpacityControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.gbOpacity});
			this.Name = "ElementOpacityControl";
			this.Size = new System.Drawing.Size(320, 72);
			this.gbOpacity.ResumeLayout(false);
			this.gbOpacity.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbOpacity)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private void UpdateEnabledStatus()
		{
		}

		private void tbOpacity_ValueChanged(object sender, System.EventArgs e)
		{
			if (current != null)
			{
				current.Opacity = tbOpacity.Value;
			}
		}

		public StampElement CurrentElement
		{
			get
			{
				return current;
			}
			set
			{
				// This must run before current is replaced, because the handler is removed from
				// the old element's definition. Skipping it would leave that definition still
				// reloading this control.
				if (current != null)
				{
					current.StampDefinition.StampChanged -=
						new StampChangedDelegate(StampDefinition_StampChanged);
				}
				current = value;
				if (value != null)
				{
					LoadValue();
					// Only the current element's definition reloads this control.
					value.StampDefinition.StampChanged +=
						new StampChangedDelegate(StampDefinition_StampChanged);
					UpdateEnabledStatus();
				}
			}
		}

		private void StampDefinition_StampChanged(object sender, StampChange change)
		{
			LoadValue();
		}

		private void LoadValue()
		{
			if (current != null)
			{
				// TrackBar.Value throws ArgumentOutOfRangeException for an Opacity outside 0 to
				// 100.
				tbOpacity.Value = current.Opacity;
			}
		}
	}
}
