/*
 * Collects the user-facing strings of the stamping wizard: button captions, message and title
 * text, file dialog filters, tab captions, unit suffixes, element type labels and per-step help.
 * As const fields, their values are embedded in referencing assemblies at build time.
 */
namespace GarbeNo.Stamp.Controls
{
	/// <summary>
	/// Summary description for UIConstants.
	/// </summary>
	public class UIConstants
	{
		/// <summary>
		/// On a Windows Forms button the ampersand marks the following letter as the keyboard
		/// mnemonic, so &amp;Back shows as Back with the B underlined.
		/// </summary>
		public const string BACK  ="&Back";
		public const string DONE  ="&Done";
		public const string NEXT = "&Next";
		public const string START = "&Stamp!";

		/// <summary>
		/// These are String.Format templates where {0} takes the file name and {1} a phrase that
		/// ends the sentence. For example, ("a.pdf", "it is locked") gives: The file 'a.pdf' cannot
		/// be saved, because it is locked.
		/// </summary>
		public const string SAVE_FAILED_MSG = "The file '{0}' cannot be saved, because {1}.";
		public const string OPEN_FAILED_MSG = "The file '{0}' cannot be opened, because {1}.";

		public const string SELECT_FILES_TITLE = "Select documents";
		public const string SELECT_STAMP_TITLE = "Select stamp definition";
		public const string EDIT_STAMP_TITLE = "Edit stamp definition";
		public const string EDIT_NONVISUAL_STAMP_TITLE = "Edit settings";
		public const string PROCESS_STAMP_TITLE = "Stamp documents!";

        /// <summary>
        /// Each file dialog filter is a series of description and pattern pairs separated by |, and
        /// the patterns inside one pair are joined by ;. The ALL variant also accepts .vst files,
        /// while the NEW variant lists only .vstamp.
        /// </summary>
        public const string STAMP_FILTER_ALL = "VisualStamp documents|*.vstamp;*.vst|All files|*.*";
		public const string STAMP_FILTER_NEW = "VisualStamp documents|*.vstamp|All files|*.*";
        /// <summary>
        /// Extension without a leading dot.
        /// </summary>
        public const string STAMP_EXT = "vstamp";

		public const string PDF_FILTER = "PDF documents|*.pdf|All files|*.*";		
		public const string IMAGES_FILTER = "Image files|*.bmp;*.jpg;*.png;*.gif;*.tif;*.jpeg|All files|*.*";
		public const string BACKGROUND_FILTER = "Background files|*.pdf;*.bmp;*.jpg;*.png;*.gif;*.tif;*.jpeg|All files|*.*";
		public const string WATERMARK_FILTER = "Watermark files|*.pdf;*.bmp;*.jpg;*.png;*.gif;*.tif;*.jpeg|All files|*.*";

		public const string TEXT_TABTEXT = "Text";
		public const string IMAGE_TABTEXT = "Image";
		public const string PDF_TABTEXT = "PDF";
		public const string HEADER_TABTEXT = "Header";
		public const string FOOTER_TABTEXT = "Footer";

		public const string CM_POSTFIX = "cm";
		/// <summary>
		/// A double quote, the usual inch mark.
		/// </summary>
		public const string INCH_POSTFIX = "\"";
		public const string PERCENTAGE_POSTFIX = "%";

		public const string TEXT_ELEMENT_TYPEINFO = "Text";
		public const string IMAGE_ELEMENT_TYPEINFO = "Image";
		public const string PDF_ELEMENT_TYPEINFO = "PDF";
		/// <summary>
		/// The background and watermark labels are the same for the PDF and image variants, so a
		/// label alone does not tell which source kind it came from.
		/// </summary>
		public const string BACKGROUND_PDF_ELEMENT_TYPEINFO = "Background";
		public const string BACKGROUND_IMAGE_ELEMENT_TYPEINFO = "Background";
		public const string WATERMARK_PDF_ELEMENT_TYPEINFO = "Watermark";
		public const string WATERMARK_IMAGE_ELEMENT_TYPEINFO = "Watermark";
		public const string HEADER_ELEMENT_TYPEINFO = "Header";
		public const string FOOTER_ELEMENT_TYPEINFO = "Footer";

		/// <summary>
		/// {0} is the current step, {1} the step count and {2} the step title. For example, (2, 5,
		/// "Select stamp definition") gives: Step 2 of 5: Select stamp definition.
		/// </summary>
		public const string STEP_XOFY_LABEL = "Step {0} of {1}: {2}";

		public const string SELECT_FILES_NOFILES_HELP = "Add the document(s) that you want to stamp.\nSet the destination of the stamped documents by selecting one of the output destinations below.";
		public const string SELECT_FILES_READY_HELP = "Add additional documents that you want to stamp.\nSet the destination of the stamped documents by selecting one of the output destinations below.\nClick Next to continue.";
		public const string SELECT_STAMPDEF_NOSTAMPDEF_HELP = "Either select a stamp definition from the one of the lists below, load a stamp definition from disk or create a new stamp definition.";
		public const string SELECT_STAMPDEF_STAMPDEF_HELP = "Click Next to edit the selected stamp definition.\nClick Stamp! to stamp the documents right now using the selected stamp definition.";
		public const string EDIT_STAMPDEF_HELP = "Add stamps or edit existing stamps by clicking on them.\nClick Next to edit stamp definition settings.\nClick Stamp! to stamp the documents right now using the current stamp definition.";
		public const string EDIT_NONVISUAL_HELP = "Edit stamp definition settings and click Stamp! to stamp the documents using the current stamp definition.";
		public const string PROCESS_ACTIVE_HELP = "Click Cancel to stop the stamping process.";
		public const string PROCESS_READY_HELP = "Click Done to close this application.\nDouble-click on a document to open it.";
	}
}
