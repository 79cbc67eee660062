/*
 * Edits the rotation of a single stamp element through a user control. A track bar ranging from
 * -360 to 360 writes its value to the element's Rotation, and two buttons set it to 0 or 90.
 * Assigning CurrentElement loads the rotation into the track bar and label, then subscribes to the
 * stamp definition's StampChanged event so later changes reload the display. Reassigning or
 * disposing the control unsubscribes from the previous definition.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GarbeNo.Stamp.Controls
{
	/// <summary>
	/// Summary description for ElementRotationControl.
	/// </summary>
	public class ElementRotationControl : System.Windows.Forms.UserControl, IElementControl
	{
		/// <summary>
		/// The element being edited; while it is null, the track bar and buttons change nothing.
		/// </summary>
		Core.StampElement current;

		private System.Windows.Forms.GroupBox gbRotation;
		private System.Windows.Forms.TrackBar tbRotation;
		private System.Windows.Forms.Label lbDegrees;
		private System.Windows.Forms.Button cmdHorizontal;
		private System.Windows.Forms.Button cmdVertical;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.ComponentModel.IContainer components;

		public ElementRotationControl()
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

		#region Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElementRotationControl));
			this.gbRotation = new System.Windows.Forms.GroupBox();
			this.cmdVertical = new System.Windows.Forms.Button();
			this.cmdHorizontal = new System.Windows.Forms.Button();
			this.lbDegrees = new System.Windows.Forms.Label();
			this.tbRotation = new System.Windows.Forms.TrackBar();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.gbRotation.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbRotation)).BeginInit();
			this.SuspendLayout();
			// 
			// gbRotation
			// 
			this.gbRotation.Controls.Add(this.cmdVertical);
			this.gbRotation.Controls.Add(this.cmdHorizontal);
			this.gbRotation.Controls.Add(this.lbDegrees);
			this.gbRotation.Controls.Add(this.tbRotation);
			this.gbRotation.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbRotation.Location = new System.Drawing.Point(0, 0);
			this.gbRotation.Name = "gbRotation";
			this.gbRotation.Size = new System.Drawing.Size(320, 72);
			this.gbRotation.TabIndex = 17;
			this.gbRotation.TabStop = false;
			this.gbRotation.Text = "Rotation";
			// 
			// cmdVertical
			// 
			this.cmdVertical.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.cmdVertical.Image = ((System.Drawing.Image)(resources.GetObject("cmdVertical.Image")));
			this.cmdVertical.Location = new System.Drawing.Point(280, 40);
			this.cmdVertical.Name = "cmdVertical";
			this.cmdVertical.Size = new System.Drawing.Size(24, 24);
			this.cmdVertical.TabIndex = 3;
			this.toolTip1.SetToolTip(this.cmdVertical, "Vertical");
			this.cmdVertical.Click += new System.EventHandler(this.cmdVertical_Click);
			// 
			// cmdHorizontal
			// 
			this.cmdHorizontal.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.cmdHorizontal.Image = ((System.Drawing.Image)(resources.GetObject("cmdHorizontal.Image")));
			this.cmdHorizontal.Location = new System.Drawing.Point(280, 16);
			this.cmdHorizontal.Name = "cmdHorizontal";
			this.cmdHorizontal.Size = new System.Drawing.Size(24, 24);
			this.cmdHorizontal.TabIndex = 2;
			this.toolTip1.SetToolTip(this.cmdHorizontal, "Horizontal");
			this.cmdHorizontal.Click += new System.EventHandler(this.cmdHorizontal_Click);
			// 
			// lbDegrees
			// 
			this.lbDegrees.Location = new System.Drawing.Point(104, 16);
			this.lbDegrees.Name = "lbDegrees";
			this.lbDegrees.Size = new System.Drawing.Size(80, 48);
			this.lbDegrees.TabIndex = 1;
			this.lbDegrees.Text = "? degrees";
			this.lbDegrees.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tbRotation
			// 
			this.tbRotation.LargeChange = 45;
			this.tbRotation.Location = new System.Drawing.Point(16, 24);
			this.tbRotation.Maximum = 360;
			this.tbRotation.Minimum = -360;
			this.tbRotation.Name = "tbRotation";
			this.tbRotation.Size = new System.Drawing.Size(88, 45);
			this.tbRotation.SmallChange = 5;
			this.tbRotation.TabIndex = 0;
			this.tbRotation.TickFrequency = 90;
			this.tbRotation.ValueChanged += new System.EventHandler(this.tbRotation_ValueChanged);
			// 
			// ElementRotationControl
			// 
			this.Controls.Add(this.gbRotation);
			this.Name = "ElementRotationControl";
			this.Size = new System.Drawing.Size(320, 72);
			this.gbRotation.ResumeLayout(false);
			this.gbRotation.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbRotation)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void UpdateEnabledStatus()
		{
		}

		private void tbRotation_ValueChanged(object sender, System.EventArgs e)
		{
			if (this.current != null)
			{
				this.current.Rotation = this.tbRotation.Value;
			}
		}


		#region IElementControl Members

		public Core.StampElement CurrentElement
		{
			get 
			{ 
				return this.current;
			}
			set 
			{
				if (this.current != null)
				{
					// The previous definition is detached before switching, so its changes stop
					// reloading this control.
					this.current.StampDefinition.StampChanged -= new GarbeNo.Stamp.Core.StampChangedDelegate(StampDefinition_StampChanged);
				}
				this.current = value;
				if (value != null)
				{
					this.LoadValue();

					//connect to events
					value.StampDefinition.StampChanged += new GarbeNo.Stamp.Core.StampChangedDelegate(StampDefinition_StampChanged);
					UpdateEnabledStatus();
				}
			}
		}

		private void LoadValue()
		{
			if (this.current != null)
			{
				int value = this.current.Rotation;
				// TrackBar.Value throws ArgumentOutOfRangeException outside -360..360; a changed
				// value also raises ValueChanged, writing the same rotation back to current.
				this.tbRotation.Value =  value;
				// The label is updated only here, never in tbRotation_ValueChanged.
				lbDegrees.Text = string.Format("{0} degrees", value);
			}
		}

		private void StampDefinition_StampChanged(object sender, Core.StampChange change)
		{
			this.LoadValue();
		}

		#endregion

		/// <summary>
		/// Snaps rotation to 0; cmdVertical_Click does the same with 90.
		/// </summary>
		private void cmdHorizontal_Click(object sender, System.EventArgs e)
		{
			if (this.current != null)
			{
				this.current.Rotation = 0;
			}
		}

		private void cmdVertical_Click(object sender, System.EventArgs e)
		{
			if (this.current != null)
			{
				this.current.Rotation = 90;
			}		
		}
	}
}
