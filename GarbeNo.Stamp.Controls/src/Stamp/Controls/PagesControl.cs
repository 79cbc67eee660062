/*
 * Edits the page selection of one PageDestination: which pages a stamp goes on (all, even, odd,
 * first, last or a custom range) and the custom range text. Assigning Value binds the object,
 * copies its Destination and Range into the radio buttons and text box, and subscribes to its
 * stamp definition's StampChanged. After binding, button handlers write Destination back and the
 * text box writes Range back. StampChanged copies Range into the text box. Dispose clears Value so
 * the subscription is removed.
 */
using System;
using GarbeNo.Stamp.Core;

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GarbeNo.Stamp.Controls
{
    public class PagesControl : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.RadioButton rbAll;
        private System.Windows.Forms.RadioButton rbEven;
        private System.Windows.Forms.RadioButton rbOdd;
        private System.Windows.Forms.RadioButton rbFirst;
        private System.Windows.Forms.RadioButton rbLast;
        private System.Windows.Forms.RadioButton rbCustom;
        private System.Windows.Forms.TextBox tbRange;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Stays null until Value is assigned. Every handler checks it, so UI events raised before
        /// binding change nothing.
        /// </summary>
        private PageDestination destination = null;

        public PagesControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // Stops listening to the stamp definition.
                Value = null;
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
            this.rbAll = new System.Windows.Forms.RadioButton();
            this.rbEven = new System.Windows.Forms.RadioButton();
            this.rbOdd = new System.Windows.Forms.RadioButton();
            this.rbFirst = new System.Windows.Forms.RadioButton();
            this.rbLast = new System.Windows.Forms.RadioButton();
            this.rbCustom = new System.Windows.Forms.RadioButton();
            this.tbRange = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // rbAll
            // 
            this.rbAll.Location = new System.Drawing.Point(0, 0);
            this.rbAll.Name = "rbAll";
            this.rbAll.Size = new System.Drawing.Size(144, 16);
            this.rbAll.TabIndex = 0;
            this.rbAll.Text = "All pages";
            this.rbAll.CheckedChanged += new System.EventHandler(this.rbAll_CheckedChanged);
            // 
            // rbEven
            // 
            this.rbEven.Location = new System.Drawing.Point(0, 24);
            this.rbEven.Name = "rbEven";
            this.rbEven.Size = new System.Drawing.Size(144, 16);
            this.rbEven.TabIndex = 1;
            this.rbEven.Text = "Even pages";
            this.rbEven.CheckedChanged += new System.EventHandler(this.rbEven_CheckedChanged);
            // 
            // rbOdd
            // 
            this.rbOdd.Location = new System.Drawing.Point(0, 40);
            this.rbOdd.Name = "rbOdd";
            this.rbOdd.Size = new System.Drawing.Size(96, 16);
            this.rbOdd.TabIndex = 2;
            this.rbOdd.Text = "Odd pages";
            this.rbOdd.CheckedChanged += new System.EventHandler(this.rbOdd_CheckedChanged);
            // 
            // rbFirst
            // 
            this.rbFirst.Location = new System.Drawing.Point(0, 64);
            this.rbFirst.Name = "rbFirst";
            this.rbFirst.Size = new System.Drawing.Size(112, 16);
            this.rbFirst.TabIndex = 3;
            this.rbFirst.Text = "First page";
            this.rbFirst.CheckedChanged += new System.EventHandler(this.rbFirst_CheckedChanged);
            // 
            // rbLast
            // 
            this.rbLast.Location = new System.Drawing.Point(0, 80);
            this.rbLast.Name = "rbLast";
            this.rbLast.Size = new System.Drawing.Size(136, 16);
            this.rbLast.TabIndex = 4;
            this.rbLast.Text = "Last page";
            this.rbLast.CheckedChanged += new System.EventHandler(this.rbLast_CheckedChanged);
            // 
            // rbCustom
            // 
            this.rbCustom.Location = new System.Drawing.Point(0, 104);
            this.rbCustom.Name = "rbCustom";
            this.rbCustom.Size = new System.Drawing.Size(104, 16);
            this.rbCustom.TabIndex = 5;
            this.rbCustom.Text = "Custom range";
            this.rbCustom.CheckedChanged += new System.EventHandler(this.rbCustom_CheckedChanged);
            // 
            // tbRange
            // 
            this.tbRange.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.tbRange.Location = new System.Drawing.Point(16, 120);
            this.tbRange.Name = "tbRange";
            this.tbRange.Size = new System.Drawing.Size(320, 20);
            this.tbRange.TabIndex = 6;
            this.tbRange.TextChanged += new System.EventHandler(this.tbRange_TextChanged);
            // 
            // PagesControl
            // 
            this.Controls.Add(this.tbRange);
            this.Controls.Add(this.rbCustom);
            this.Controls.Add(this.rbLast);
            this.Controls.Add(this.rbFirst);
            this.Controls.Add(this.rbOdd);
            this.Controls.Add(this.rbEven);
            this.Controls.Add(this.rbAll);
            this.Name = "PagesControl";
            this.Size = new System.Drawing.Size(344, 144);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        public PageDestination Value
        {
            get
            {
                return destination;
            }
            set
            {
                // Assigning the same object again is ignored, so the handler is not subscribed
                // twice and the UI is not reloaded.
                if (destination != value)
                {
                    if (destination != null)
                    {
                        // Removing with a newly built delegate works because delegates compare
                        // equal when they have the same target and method.
                        destination.Element.StampDefinition.StampChanged -= new StampChangedDelegate(StampDefinition_StampChanged);
                    }
                    // The field is set before the buttons and text box are updated. Their change
                    // handlers therefore already write to the new destination.
                    destination = value;

                    if (value != null)
                    {
                        // The previous destination's handler was removed above, so one handler
                        // listens to this stamp definition's StampChanged.
                        value.Element.StampDefinition.StampChanged += new StampChangedDelegate(StampDefinition_StampChanged);

                        // Exactly one of these comparisons is true for a value that matches one of
                        // the six Destination members. Setting the buttons may fire their
                        // CheckedChanged handlers.
                        Destination selected = value.Destination;
                        rbAll.Checked = selected == Destination.All;
                        rbEven.Checked = selected == Destination.Even;
                        rbOdd.Checked = selected == Destination.Odd;
                        rbFirst.Checked = selected == Destination.First;
                        rbLast.Checked = selected == Destination.Last;
                        rbCustom.Checked = selected == Destination.Custom;

                        // Setting the text fires tbRange_TextChanged, which writes the same text
                        // back to Range.
                        tbRange.Text = value.Range;
                    }
                }
            }
        }

        /// <summary>
        /// The range box is both enabled and visible only while Custom range is selected. It runs
        /// only from the button handlers, so it has no effect until a destination is bound.
        /// </summary>
        private void UpdateEnabledStatus()
        {
            this.tbRange.Enabled =
                this.tbRange.Visible = rbCustom.Checked;
        }

        /// <summary>
        /// This handler and the five below each store their own Destination member on the bound
        /// object and refresh the range box.
        /// </summary>
        private void rbAll_CheckedChanged(object sender, System.EventArgs e)
        {
            if (destination != null)
            {
                destination.Destination = Destination.All;
                UpdateEnabledStatus();
            }
        }

        private void rbEven_CheckedChanged(object sender, System.EventArgs e)
        {
            if (destination != null)
            {
                destination.Destination = Destination.Even;
                UpdateEnabledStatus();
            }
        }

        private void rbOdd_CheckedChanged(object sender, System.EventArgs e)
        {
            if (destination != null)
            {
                destination.Destination = Destination.Odd;
                UpdateEnabledStatus();
            }
        }

        private void rbFirst_CheckedChanged(object sender, System.EventArgs e)
        {
            if (destination != null)
            {
                destination.Destination = Destination.First;
                UpdateEnabledStatus();
            }
        }

        private void rbLast_CheckedChanged(object sender, System.EventArgs e)
        {
            if (destination != null)
            {
                destination.Destination = Destination.Last;
                UpdateEnabledStatus();
            }
        }

        private void rbCustom_CheckedChanged(object sender, System.EventArgs e)
        {
            if (destination != null)
            {
                destination.Destination = Destination.Custom;
                UpdateEnabledStatus();
            }
        }

        /// <summary>
        /// Reloads only the range text, not the radio buttons, when the stamp definition reports a
        /// change.
        /// </summary>
        private void StampDefinition_StampChanged(object sender, StampChange change)
        {
            if (destination != null)
            {
                tbRange.Text = destination.Range;
            }
        }

        /// <summary>
        /// Every keystroke is stored in Range immediately, whichever radio button is selected.
        /// </summary>
        private void tbRange_TextChanged(object sender, System.EventArgs e)
        {
            if (destination != null)
            {
                destination.Range = this.tbRange.Text;
            }
        }
    }
}
