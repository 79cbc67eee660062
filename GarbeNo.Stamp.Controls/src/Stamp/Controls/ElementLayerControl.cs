using System;

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls
{
	/// <summary>
	/// Summary description for ElementLayerControl.
	/// </summary>
	public class ElementLayerControl : System.Windows.Forms.UserControl, IElementControl
	{
		private StampElement current;
		private System.Windows.Forms.GroupBox gbLayer;
		private LayerCombo layerCombo;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ElementLayerControl()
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
			this.gbLayer = new System.Windows.Forms.GroupBox();
			this.layerCombo = new GarbeNo.Stamp.Controls.LayerCombo();
			this.gbLayer.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbLayer
			// 
			this.gbLayer.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.layerCombo});
			this.gbLayer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbLayer.Location = new System.Drawing.Point(0, 0);
			this.gbLayer.Name = "gbLayer";
			this.gbLayer.Size = new System.Drawing.Size(224, 80);
			this.gbLayer.TabIndex = 0;
			this.gbLayer.TabStop = false;
			this.gbLayer.Text = "Layer";
			// 
			// layerCombo
			// 
			this.layerCombo.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			this.layerCombo.Location = new System.Drawing.Point(16, 24);
			this.layerCombo.Name = "layerCombo";
			this.layerCombo.Size = new System.Drawing.Size(192, 48);
			this.layerCombo.TabIndex = 0;
			this.layerCombo.Value = GarbeNo.Stamp.Core.Layer.Overlay;
			this.layerCombo.ValueChanged += new System.EventHandler(this.layerCombo_ValueChanged);
			// 
			// ElementLayerControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.gbLayer});
			this.Name = "ElementLayerControl";
			this.Size = new System.Drawing.Size(224, 80);
			this.gbLayer.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		public StampElement CurrentElement
		{
			get
			{
				return current;
			}
			set
			{
				if (current != null)
				{
					current.StampDefinition.StampChanged -=
						new StampChangedDelegate(StampDefinition_StampChanged);
				}
				current = value;
				if (value != null)
				{
					LoadValue();
					// The handler of the previous element's definition was removed above, so
					// only the current element's definition reloads this control.
					value.StampDefinition.StampChanged +=
						new StampChangedDelegate(StampDefinition_StampChanged);
				}
			}
		}

		/// <summary>
		/// Every kind of stamp change reloads the layer, so edits made elsewhere show up here.
		/// </summary>
		private void StampDefinition_StampChanged(object sender, StampChange change)
		{
			LoadValue();
		}

		/// <summary>
		/// With no element, the combo keeps whatever value it last showed.
		/// </summary>
		private void LoadValue()
		{
			if (current != null)
			{
				layerCombo.Value = current.Layer;
			}
		}

		private void layerCombo_ValueChanged(object sender, System.EventArgs e)
		{
			if (current != null)
			{
				current.Layer = layerCombo.Value;
			}
		}
	}
}
