/*
 * Edits a TextStampElement's text and multiline flag, and inserts text variables into the text.
 * The constructor fills a drop-down list with TextVariables.Variables. Each entry is wrapped in a
 * VariableItem, which shows its description and inserts "$[Name]". Text edits and the Multiline
 * checkbox write straight to the stored element. UpdateEnabledStatus then resizes the text box and
 * the control to match the multiline state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GarbeNo.Stamp.Core;

namespace GarbeNo.Stamp.Controls
{
	public class ElementTextControl : System.Windows.Forms.UserControl, IElementControl
	{
		#region Instance Variables
		private GarbeNo.Stamp.Core.TextStampElement element;
		private System.Windows.Forms.GroupBox gbText;
    private CheckBox cbMultiline;
    private TextBox tbText;
    private ComboBox cbVariables;
    private Button cmdInsert;
    private Label label1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructor
		public ElementTextControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

      // Fill the combobox.
      foreach (Variable var in TextVariables.Variables)
      {
        // The combo box shows VariableItem.ToString, which is the variable's description.
        cbVariables.Items.Add(new VariableItem(var));
      }
      // Index 0 exists only if TextVariables.Variables held at least one entry.
      cbVariables.SelectedIndex = 0;

		}
		#endregion

		#region Methods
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
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      this.gbText = new System.Windows.Forms.GroupBox();
      this.label1 = new System.Windows.Forms.Label();
      this.cmdInsert = new System.Windows.Forms.Button();
      this.cbVariables = new System.Windows.Forms.ComboBox();
      this.cbMultiline = new System.Windows.Forms.CheckBox();
      this.tbText = new System.Windows.Forms.TextBox();
      this.gbText.SuspendLayout();
      this.SuspendLayout();
      // 
      // gbText
      // 
      this.gbText.Controls.Add(this.label1);
      this.gbText.Controls.Add(this.cmdInsert);
      this.gbText.Controls.Add(this.cbVariables);
      this.gbText.Controls.Add(this.cbMultiline);
      this.gbText.Controls.Add(this.tbText);
      this.gbText.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gbText.Location = new System.Drawing.Point(0, 0);
      this.gbText.Name = "gbText";
      this.gbText.Size = new System.Drawing.Size(360, 160);
      this.gbText.TabIndex = 12;
      this.gbText.TabStop = false;
      this.gbText.Text = "Text";
      // 
      // label1
      // 
      this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.label1.Location = new System.Drawing.Point(16, 80);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(88, 16);
      this.label1.TabIndex = 4;
      this.label1.Text = "Text variables";
      // 
      // cmdInsert
      // 
      this.cmdInsert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.cmdInsert.Location = new System.Drawing.Point(16, 128);
      this.cmdInsert.Name = "cmdInsert";
      this.cmdInsert.Size = new System.Drawing.Size(72, 24);
      this.cmdInsert.TabIndex = 3;
      this.cmdInsert.Text = "Insert";
      this.cmdInsert.Click += new System.EventHandler(this.cmdInsert_Click);
      // 
      // cbVariables
      // 
      this.cbVariables.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.cbVariables.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbVariables.Location = new System.Drawing.Point(16, 96);
      this.cbVariables.Name = "cbVariables";
      this.cbVariables.Size = new System.Drawing.Size(328, 21);
      this.cbVariables.TabIndex = 2;
      // 
      // cbMultiline
      // 
      this.cbMultiline.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.cbMultiline.Location = new System.Drawing.Point(16, 56);
      this.cbMultiline.Name = "cbMultiline";
      this.cbMultiline.Size = new System.Drawing.Size(88, 16);
      this.cbMultiline.TabIndex = 1;
      this.cbMultiline.Text = "Multiline";
      this.cbMultiline.CheckedChanged += new System.EventHandler(this.cbMultiline_CheckedChanged);
      this.cbMultiline.TextChanged += new System.EventHandler(this.cbMultiline_CheckedChanged);
      // 
      // tbText
      // 
      this.tbText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.tbText.Location = new System.Drawing.Point(16, 24);
      this.tbText.Name = "tbText";
      this.tbText.Size = new System.Drawing.Size(328, 20);
      this.tbText.TabIndex = 0;
      this.tbText.TextChanged += new System.EventHandler(this.tbText_TextChanged);
      // 
      // ElementTextControl
      // 
      this.Controls.Add(this.gbText);
      this.Name = "ElementTextControl";
      this.Size = new System.Drawing.Size(360, 160);
      this.gbText.ResumeLayout(false);
      this.gbText.PerformLayout();
      this.ResumeLayout(false);
    }
		#endregion

    #region Event handling
    private void tbText_TextChanged(object sender, EventArgs e)
    {
      if (element != null)
      {
        element.Text = tbText.Text;
      }
    }

    /// <summary>
    /// Also wired to the checkbox's TextChanged event. With no element set, the layout is not
    /// updated either.
    /// </summary>
    private void cbMultiline_CheckedChanged(object sender, EventArgs e)
    {
      if (element != null)
      {
        element.MultiLine = cbMultiline.Checked;
        UpdateEnabledStatus();
      }
    }
    #endregion

		#region Properties
		public StampElement CurrentElement
		{
			get
			{
				return element;
			}
			set
			{
				// Throws InvalidCastException for an element that is not a TextStampElement. Null
				// is allowed.
				this.element = (TextStampElement) value;
				if (element != null)
				{
					// The element is already stored, so the TextChanged raised here writes the
					// same text back to it.
					tbText.Text = element.Text;
					cbMultiline.Checked = element.MultiLine;
				}
				// Called here as well because Checked raises no event when its value does not
				// change, and because the element may be null.
				UpdateEnabledStatus();
			}
		}
		#endregion

    #region Helper methods
    /// <summary>
    /// Sizes the box and the control from the checkbox state. With a PreferredHeight of 20, the
    /// multiline box becomes 100 high and the control 160 + 80 = 240. Unchecked, they go back to 20
    /// and 160.
    /// </summary>
    private void UpdateEnabledStatus()
    {
			tbText.Multiline = cbMultiline.Checked;
      int top = 160;
			if (cbMultiline.Checked)
			{
				tbText.Height = tbText.PreferredHeight * 5;
				this.Height = top + tbText.PreferredHeight * 4;
			}
			else
			{
				tbText.Height = tbText.PreferredHeight;
        this.Height = top;
      }
    }
    #endregion

    /// <summary>
    /// Inserts at the start of the selection without removing the selected text. For "ab" with the
    /// caret at 1, "$[X]" gives "a$[X]b" with the caret at 5. The TextChanged event then copies the
    /// result to the element.
    /// </summary>
    private void cmdInsert_Click(object sender, EventArgs e)
    {
      VariableItem v = cbVariables.SelectedItem as VariableItem;
      int pos = tbText.SelectionStart;
      tbText.Text = tbText.Text.Insert(pos, v.Variable);
      tbText.SelectionStart = pos + v.Variable.Length;
    }

    #region Nested classes
    class VariableItem
    {
      private readonly Variable var;

      public VariableItem(Variable var)
      {
        this.var = var;  
      }

      public string Variable
      {
        // The inserted token is the variable name wrapped in "$[" and "]".
        get { return string.Format("$[{0}]", var.Name); }
      }

      public override string ToString()
      {
        return var.Description;
      }
    }
    #endregion
  }
}
