/*
 * Shows a single sentence describing what the selected stamp definition does, or will do, to the
 * selected documents. Changing Documents, Ready or StampDefinition, or a StampChanged event from
 * the current definition, rebuilds the text through UpdateText. The sentence comes from four
 * templates, chosen by whether stamping is done and whether exactly one document is selected, with
 * the stamp's description filled in. When no stamp is set, a fixed message is shown instead.
 */
namespace GarbeNo.Stamp.Controls
{
	using System.ComponentModel;
	using System.Windows.Forms;
    using GarbeNo.Common.Controls;
    using GarbeNo.Stamp.Core;

	/// <summary>
	/// Summary description for StampCommonTaskPane.
	/// </summary>
	public class StampCommonTaskPane : CommonTasksTextPane
	{
        #region Constants

        private const string READY_1_STAMP_MSG =
            @"Stamp definition '{0}' has been stamped on the selected document.";
        private const string READY_N_STAMP_MSG =
            @"Stamp definition '{0}' has been stamped on the selected documents.";
        private const string NOTREADY_1_STAMP_MSG =
            @"Stamp definition '{0}' will be stamped on the selected document.";
        private const string NOTREADY_N_STAMP_MSG =
            @"Stamp definition '{0}' will be stamped on the selected documents.";

        private const string NO_STAMP_MSG =
            @"No stamp definition has been selected.";

        /// <summary>
        /// Order matters: UpdateText indexes this as (ready ? 0 : 2) + (one document ? 0 : 1), so
        /// entries must run ready-single, ready-many, pending-single, pending-many.
        /// </summary>
        private static readonly string[] STAMP_MSGS =
            {
                READY_1_STAMP_MSG,
                READY_N_STAMP_MSG,
                NOTREADY_1_STAMP_MSG,
                NOTREADY_N_STAMP_MSG
            }
            ;

        /// <summary>
        /// Used in place of a null or empty description.
        /// </summary>
        private const string NEW_STAMP_MSG =
            @"<New>";

        #endregion

		private System.ComponentModel.Container components = null;
        private StampDefinition stamp;
        private bool ready;
        private DocumentInfo[] documents;

		public StampCommonTaskPane()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // Fills the pane at once; with no stamp yet it shows the no-selection message.
            UpdateText();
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
            this.Name = "StampCommonTaskPane";
		}
		#endregion

        #region Properties

        public DocumentInfo[] Documents
        {
            get
            {
                return documents;
            }
            set
            {
                // Unlike the other setters there is no equality check here, so assigning always
                // rebuilds the text.
                this.documents = value;
                UpdateText();
            }
        }

        public bool Ready
        {
            get
            {
                return ready;
            }
            set
            {
                if(ready != value)
                {
                    this.ready = value;
                    UpdateText();
                }
            }
        }

        public StampDefinition StampDefinition
        {
            get
            {
                return stamp;
            }
            set
            {
                // Reassigning the same definition is a no-op and does not rebuild the text.
                if(stamp != value)
                {
                    if(stamp != null)
                    {
                        stamp.StampChanged -= new StampChangedDelegate(stamp_StampChanged);
                    }
                    this.stamp = value;
                    if(value != null)
                    {
                        // Subscribing means edits that raise StampChanged update the text without
                        // a setter call.
                        value.StampChanged += new StampChangedDelegate(stamp_StampChanged);
                    }
                    UpdateText();
                }
            }
        }
        #endregion

        private void UpdateText()
        {
            if(stamp != null)
            {
                string stampDesc = stamp.StampInformation.Description;
                if(string.IsNullOrEmpty(stampDesc))
                {
                    stampDesc = NEW_STAMP_MSG;
                }
				// Example: not ready with three documents gives 2 + 1 = 3, the pending-many
				// template; ready with one gives 0. A null or empty array counts as many.
				int key = (ready ? 0 : 2) +
					( documents != null && documents.Length == 1 ? 0 : 1);
				
				InnerText = string.Format(STAMP_MSGS[key], stampDesc);
			}
			else
            {
                InnerText = NO_STAMP_MSG;
            }
        }

        #region StampDefinition Events
        private void stamp_StampChanged(object sender, StampChange change)
        {
            UpdateText();
        }
        #endregion
	}
}
