using System.ComponentModel;
using System.Windows.Forms;
using GarbeNo.Stamp.Core;
using GarbeNo.Common.Controls;

namespace GarbeNo.Stamp.Controls
{
	/// <summary>
	/// Common task pane that displays a number of selected documents.
	/// </summary>
	public class DocumentsCommonTaskPane : CommonTasksTextPane
	{
		private const string READY_ONE_DOC_MSG      = "1 document has been stamped.";
		private const string READY_N_DOCS_MSG       = "{0} documents have been stamped."; 
		private const string NOTREADY_ONE_DOC_MSG   = "1 document will be stamped.";
		private const string NOTREADY_N_DOCS_MSG    = "{0} documents will be stamped."; 
		private const string NO_DOCS_MSG            = "No document has been selected."; 

		/// <summary>
		/// The message arrays are indexed by the format value worked out in UpdateText: 0
		/// stamped/one, 1 stamped/many, 2 pending/one, 3 pending/many. The entry order must match.
		/// </summary>
		private static readonly string[] OUTPUT_RENAME_MSGS = new string[] {"The original document has been saved to *.bak before being overwritten.", "The original documents have been saved to *.bak before being overwritten.",
			"The original document will be saved to *.bak before being overwritten.", "The original documents will be saved to *.bak before being overwritten."};
		private static readonly string[] OUTPUT_COPY_MSGS = new string[] {"The stamped document has been copied to '{0}'.",  "The stamped documents have been copied to '{0}'.",
			"The stamped document will be copied to '{0}'.", "The stamped documents will be copied to '{0}'."}; 
		private static readonly string[] OUTPUT_OVERWRITE_MSGS = new string[] {"The original document has been overwritten.", "The original documents have been overwritten.",
			"The original document will be overwritten.", "The original documents will be overwritten."};

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private DocumentInfo[] documents;
		private OutputSettings outputSettings;
		private bool ready;

		/// <summary>
		/// Constructs a new DocumentsCommonTaskPane.
		/// </summary>
		public DocumentsCommonTaskPane()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Fields start null, so a new pane shows the no-document message.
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
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// Gets or sets the array of document selected.
		/// </summary>
		public DocumentInfo[] Documents
		{
			get { return documents; }
			// Only the array reference is kept. Later edits to its contents show up only when a
			// setter runs again.
			set { documents = value; UpdateText(); }
		}

		/// <summary>
		/// Gets or sets the output settings.
		/// </summary>
		public OutputSettings OutputSettings
		{
			get { return outputSettings; }
			set { outputSettings = value; UpdateText(); }
		}

		/// <summary>
		/// Sets whether the documents are ready for stamping or not.
		/// </summary>
		public bool Ready
		{
			get { return ready; } 
			// Redraws only on an actual change. The Documents and OutputSettings setters always
			// redraw.
			set { if (ready != value) { ready = value; UpdateText(); } }
		}

		private void UpdateText()
		{
			// A null or empty array shows only the no-document message. Output settings are then
			// ignored.
			if (documents != null && documents.Length > 0)
			{
				string msg;
				if (documents.Length == 1)
				{
					msg = ready ? READY_ONE_DOC_MSG : NOTREADY_ONE_DOC_MSG;
				}
				else
				{
					msg = string.Format(ready ? READY_N_DOCS_MSG : NOTREADY_N_DOCS_MSG, documents.Length);
				}

				if (outputSettings != null)
				{
					string rename;
					// For example, not ready with 3 documents gives 2 + 1 = 3, the "documents will
					// be" text. Ready with 1 document gives 0 + 0 = 0.
					int format = (ready ? 0 : 2) + (documents.Length == 1 ? 0 : 1);
					switch (outputSettings.RenamePolicy)
					{
						case FileRenamePolicy.RenameToBak:
							rename = OUTPUT_RENAME_MSGS[format];
							break;
						case FileRenamePolicy.CopyToFolder:
							// The folder is inserted as given, and a null folder gives empty
							// quotes.
							rename = string.Format(OUTPUT_COPY_MSGS[format], outputSettings.DestinationFolder);
							break;
						case FileRenamePolicy.Overwrite:
							rename = OUTPUT_OVERWRITE_MSGS[format];
							break;
						default:
							// An unrecognised policy still appends the newline, which leaves an
							// empty second line.
							rename = string.Empty;
							break;

					}
					msg += "\n" + rename;
				}
				
				
				InnerText = msg;
			}
			else
			{
				InnerText = NO_DOCS_MSG;
			}
		}
	}
}
