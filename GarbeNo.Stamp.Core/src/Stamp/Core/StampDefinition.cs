/*
 * Holds a stamp: an ordered list of stamp elements plus document metadata, stamp metadata,
 * optional security settings and a unit, serialized to and from XML with every listed element
 * subtype allowed. ApplyStamp(documents, settings) drives a batch: it obtains each PDF through a
 * DocumentSet given this instance as its loader, runs every page through the overlay elements and
 * then the underlay elements, applies metadata and security, saves through the output settings and
 * reports progress through the events. Child objects report edits back through FireStampChanged,
 * which marks the stamp dirty; Load and SaveAs clear that mark.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Security.Permissions;

using TallComponents.PDF;
using TallComponents.PDF.Fonts;
using TallComponents.PDF.Colors;
using TallComponents.PDF.Shapes;
using TallComponents.PDF.ReaderControls;
using GarbeNo.Common.PdfKit;

using Document = TallComponents.PDF.ReaderControls.Document;

namespace GarbeNo.Stamp.Core
{
    [XmlInclude(typeof(TextStampElement))]
	[XmlInclude(typeof(HeaderStampElement))]
	[XmlInclude(typeof(FooterStampElement))]
	[XmlInclude(typeof(WatermarkPDFStampElement))]
	[XmlInclude(typeof(WatermarkImageStampElement))]
	[XmlInclude(typeof(PDFStampElement))]
	[XmlInclude(typeof(ImageStampElement))]
	[XmlInclude(typeof(BackgroundPDFStampElement))]
	[XmlInclude(typeof(BackgroundImageStampElement))]
	public class StampDefinition : IDocumentLoader
	{
		private const string StrongNamePublicKey = "0024000004800000940000000602000000240000525341310004000001000100219A2A3BDEB87A61BBCF11F1BD6677788BEA119DBC888A00FA3EE0222F49588D17E70D3EF21BBBDF7FED581DFB76FE75A3E57E83B07FD3CECAA53F0DB222B00A1A26B99782E6035304BA89F8EC3FFD50BFA854776DB2615A11BA19AC2AF6188F89EFB5EA6DEECD7036B884919BFA83FDDE5C4CF6A60A1EAE6CA23891FF4310B5";

		private StampChangedDelegate stampChanged;
		private StampStartDelegate stampStart;
		private StampLoadDocumentDelegate stampLoadDocument;
		private StampStartDocumentDelegate stampStartDocument;
		private StampStartPageDelegate stampStartPage;
		private StampFinishedDelegate stampFinished;
		private StampFinishedDocumentDelegate stampFinishedDocument;
		private StampLogDelegate stampLog;
  
		private readonly StampElements elements;
		private DocumentInformation documentInformation;
		private StampInformation stampInformation;
		private SecuritySettings securitySettings;
		private Unit unit = Unit.Cm;

		private string path;
		/// <summary>
		/// Set by Cancel and polled between elements, pages and documents; ApplyStamp clears it
		/// when a run starts.
		/// </summary>
		private bool cancel;
		private bool active;
		/// <summary>
		/// True until the stamp is loaded or saved; every change reported through the one-argument
		/// FireStampChanged sets it again.
		/// </summary>
		private bool dirty = true;
		/// <summary>
		/// Static, so Idle's warm-up runs once per application domain rather than once per stamp.
		/// </summary>
		private static bool initialized;

		/// <summary>
		/// Counts Error-level log entries during a run, not failed documents, so one document can
		/// add more than one; StampFinished reports it.
		/// </summary>
		private int errorCount;
		private bool evaluation = true;

		public event StampChangedDelegate StampChanged
		{
			// Synchronized locks on this instance, so concurrent subscribers cannot lose each
			// other's Combine or Remove; every event below uses the same pattern.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.stampChanged = (StampChangedDelegate)Delegate.Combine(this.stampChanged, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.stampChanged = (StampChangedDelegate)Delegate.Remove(this.stampChanged, value);
			}
		}

		public event StampStartDelegate StampStart
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.stampStart = (StampStartDelegate)Delegate.Combine(this.stampStart, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.stampStart = (StampStartDelegate)Delegate.Remove(this.stampStart, value);
			}
		}

		public event StampLoadDocumentDelegate StampLoadDocument
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.stampLoadDocument = (StampLoadDocumentDelegate)Delegate.Combine(this.stampLoadDocument, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.stampLoadDocument = (StampLoadDocumentDelegate)Delegate.Remove(this.stampLoadDocument, value);
			}
		}

		public event StampStartDocumentDelegate StampStartDocument
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.stampStartDocument = (StampStartDocumentDelegate)Delegate.Combine(this.stampStartDocument, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.stampStartDocument = (StampStartDocumentDelegate)Delegate.Remove(this.stampStartDocument, value);
			}
		}

		public event StampStartPageDelegate StampStartPage
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.stampStartPage = (StampStartPageDelegate)Delegate.Combine(this.stampStartPage, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.stampStartPage = (StampStartPageDelegate)Delegate.Remove(this.stampStartPage, value);
			}
		}
 
		public event StampFinishedDelegate StampFinished
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.stampFinished = (StampFinishedDelegate)Delegate.Combine(this.stampFinished, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.stampFinished = (StampFinishedDelegate)Delegate.Remove(this.stampFinished, value);
			}
		}

		public event StampFinishedDocumentDelegate StampFinishedDocument
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.stampFinishedDocument = (StampFinishedDocumentDelegate)Delegate.Combine(this.stampFinishedDocument, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.stampFinishedDocument = (StampFinishedDocumentDelegate)Delegate.Remove(this.stampFinishedDocument, value);
			}
		}

		public event StampLogDelegate StampLog
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.stampLog = (StampLogDelegate)Delegate.Combine(this.stampLog, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.stampLog = (StampLogDelegate)Delegate.Remove(this.stampLog, value);
			}
		}

		/// <summary>
		/// Children get this instance as owner at once, and dirty starts true so a new stamp counts
		/// as unsaved; SecuritySettings starts null.
		/// </summary>
		public StampDefinition()
		{
			this.elements = new StampElements(this);
			this.documentInformation = new DocumentInformation(this);
			this.stampInformation = new StampInformation(this);
			this.dirty = true;
		}

		public StampElements Elements
		{
			get
			{
				return this.elements;
			}
		}
		public DocumentInformation DocumentInformation
		{
			get
			{
				return this.documentInformation;
			}
			set
			{
				// Reference comparison: reassigning the same instance raises nothing, while a
				// distinct object, even an equal one, is attached through SetStamp and raises
				// MetaInfo.
				if (!object.ReferenceEquals(this.documentInformation, value))
				{
					this.documentInformation = value;
					value.SetStamp(this);
					this.FireStampChanged(StampChange.MetaInfo);
				}
			}
		}

		public StampInformation StampInformation
		{
			get
			{
				return this.stampInformation;
			}
			set
			{
				if (!object.ReferenceEquals(this.stampInformation, value))
				{
					this.stampInformation = value;
					value.SetStamp(this);
					this.FireStampChanged(StampChange.MetaInfo);
				}
			}
		}
		public SecuritySettings SecuritySettings
		{
			get
			{
				return this.securitySettings;
			}
			set
			{
				if (!object.ReferenceEquals(this.securitySettings, value))
				{
					this.securitySettings = value;
					// Null is allowed here and makes ApplyStamp skip security; only a non-null
					// value is attached to this stamp.
					if (value != null)
					{
						value.SetStamp(this);
					}
					this.FireStampChanged(StampChange.MetaInfo);
				}
			}
		}
		public Unit Unit
		{
			get
			{
				return this.unit;
			}
			set
			{
				if (this.unit != value)
				{
					this.unit = value;
					this.FireStampChanged(StampChange.Content);
				}
			}
		}
		public string Path
		{
			get
			{
				return this.path;
			}
		}

		public int StampVersion
		{
			get
			{
				return 1;
			}
			set
			{
			}
		}
		/// <summary>
		/// Only sets the flag; the running ApplyStamp notices it at its next check, and a document
		/// not yet saved then stays unsaved because saving is skipped once the flag is set.
		/// </summary>
		public void Cancel()
		{
			this.cancel = true;
		}
		[XmlIgnore()]
		public bool Active
		{
			get
			{
				return this.active;
			}
		}

		[XmlIgnore()]
		public bool Dirty
		{
			get
			{
				return this.dirty;
			}
		}
		[StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey=StrongNamePublicKey)]
		public void SetEvaluation(bool evaluation)
		{
			this.evaluation = evaluation;
		}

		/// <summary>
		/// StampStart comes first and StampFinished last, the latter from a finally block so it
		/// also fires when an exception escapes; in between, each loaded document raises
		/// StampStartDocument, one StampStartPage per page and, once saved, StampFinishedDocument.
		/// </summary>
		[StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey=StrongNamePublicKey)]
		public void ApplyStamp(DocumentInfo[] documents, OutputSettings outputSettings)
		{
			// reset number of errors thrown
			this.errorCount = 0;

			// total number of documents processed
			int processedDocumentCount = 0;
 
			// attempt to apply stamp
			try
			{
				// the stamp is now active
				this.active = true;
				// Because cancel is cleared here, a Cancel call made before the run starts has no
				// effect.
				this.cancel = false;
 
				// fire event
				FireStampStart(documents.Length);

				// prepare variables
				ProcessVariables variables = new ProcessVariables();
				
				// put a notice if we're using the evaluation version
				if (evaluation)
				{
					FireStampLog(LogLevel.Warning, "You're using an evaluation version. A notice will be placed across the generated documents. This notice will disappear when you activate the product.");
				}

				// attempt to apply stamp
				try
				{
					// pre-load all documents if all documents are required
					DocumentSet set = new DocumentSet(this);
					// Documents are loaded up front, and their page counts summed, only when some
					// element needs all of them; otherwise TotalPageCount stays 0. A null document
					// adds nothing.
					if (this.RequiresAllDocumentsLoaded())
					{
						foreach (DocumentInfo info in documents)
						{
							Document document = set[info];
							if (document != null)
							{
								variables.TotalPageCount += document.Pages.Count;
							}
						}
					} 
					
					// initialize stamp document index
					int documentIndex = 0;
					// Each document has its own try block, so a failure is logged as an error and
					// the batch continues with the next one; documentIndex still advances.
					foreach (DocumentInfo info in documents)
					{
						Document srcDocument = null;
						try
						{
							// load and remove the document from set
							srcDocument = set[info];
							set.Remove(info);

							// continue if the document was loaded
							if (srcDocument != null)
							{
								// get page count
								int pageCount = srcDocument.Pages.Count;

								// remove old owner password from security settings
								srcDocument.Security = null;
 
								// initialize process variables
								variables.Document = info;
								// Initialize resets PageCount and the metadata fields for each
								// document, while TotalPageIndex keeps counting across documents.
								variables.Initialize(srcDocument);
 
								// signal start of document
								this.FireStampStartDocument(documentIndex, info.Path, pageCount);

								// stamp each page
								for (int pageIndex = 0; pageIndex < pageCount; pageIndex++)
								{
									// update variables
									variables.PageIndex = pageIndex;
									Page page = srcDocument.Pages[pageIndex];
									FireStampStartPage(pageIndex);
									// On each page, overlay elements are applied before underlay
									// elements, and each group runs in list order.
									this.ApplyStamp(page, variables, Layer.Overlay);
									this.ApplyStamp(page, variables, Layer.Underlay);

									// put evaluation note if we're using the evaluation version
									if (evaluation)
									{
										PrintEvaluationNotice(page);
									}

									if (this.cancel)
									{
										break;
									}

									// Not reached for the page on which cancel was seen, because
									// the break comes first.
									variables.TotalPageIndex++;
								}

								// continue if stamp has not been canceled
								if (!this.cancel)
								{
									// apply document information
									this.DocumentInformation.Apply(srcDocument);
								}

								// continue if stamp has not been canceled
								if (!this.cancel && this.SecuritySettings != null)
								{
									this.SecuritySettings.Apply(srcDocument);
								}
								
								// continue if stamp has not been canceled
								if (!this.cancel)
								{     
									// save document
									string outputPath = outputSettings.SaveDocument(srcDocument, null,  info.Path);
									processedDocumentCount++;
 
									// fire stamp finished document
									FireStampFinishedDocument(info.Path, outputPath);
								}
							}
						}
						catch (Exception ex)
						{
							// Any exception from loading, stamping or saving lands here;
							// FireStampLog adds it to errorCount, and the document is neither
							// counted as processed nor reported as finished.
							FireStampLog(LogLevel.Error, ex.Message);
						}
 
						// go to next document
						documentIndex++;

						// break loop if stamp has been canceled
						if (this.cancel)
						{
							break;
						}
					}
				}
				finally
				{
					// Runs even when an exception escapes the document loop; canceled reflects the
					// flag at that moment.
					FireStampFinished(this.cancel, processedDocumentCount, this.errorCount);
				}
			}
			finally
			{
				// the stamp is no longer active
				this.active = false;
			}
		}

		[StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey=StrongNamePublicKey)]
		public void ApplyStamp(Page destination, ProcessVariables vars, Layer layer)
		{
			// Filters elements by layer and by their page destination, using the per-document
			// PageIndex and PageCount from vars; cancel is checked after each element, so it stops
			// the rest of the list.
			foreach (StampElement element in this.Elements)
			{
				if (element.Layer == layer && element.Pages.Matches(vars.PageIndex, vars.PageCount))
				{
					element.ApplyStamp(destination, vars);
				}
				if (this.cancel)
				{
					break;
				}
			}
		}

		/// <summary>
		/// The first call creates one serializer for StampDefinition and discards it; later calls
		/// do nothing. Building an XmlSerializer for a type the first time generates its
		/// serialization code, and later constructions for the same type reuse that code, so this
		/// pays the cost early.
		/// </summary>
		public static void Idle()
		{
			if (!StampDefinition.initialized)
			{
				StampDefinition.initialized = true;

				StampDefinition.Serializer.ToString();
			}
		}

		[StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey=StrongNamePublicKey)]
		public static StampDefinition Load(string path)
		{  
			// Made absolute against the current directory so the stored path is rooted, which
			// ExpandPath relies on when it resolves element paths next to the stamp file.
			if (!System.IO.Path.IsPathRooted(path))
			{
				path = System.IO.Path.GetFullPath(path);
			}
			try
			{
				using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
				{
					StampDefinition stamp = StampDefinition.Load(stream);
					stamp.path = path;
					stamp.dirty = false;
					return stamp;
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		[StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey=StrongNamePublicKey)]
		public static StampDefinition Load(Stream stream)
		{
			XmlSerializer serializer = StampDefinition.Serializer;
			StampDefinition stamp = serializer.Deserialize(stream) as StampDefinition;
			// Deserialization calls the property setters, and each of them marks the stamp
			// changed, so dirty is cleared only afterward.
			stamp.dirty = false;
			
			return stamp;
		}

		[StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey=StrongNamePublicKey)]
		public void SaveAs(string path)
		{
			// be sure to embed all data
			this.elements.EmbedData();

			// FileMode.Create truncates an existing file; path and dirty are updated only after
			// Serialize returns, so a failed write leaves them as they were.
			using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
			{
				XmlSerializer serializer = StampDefinition.Serializer;
				serializer.Serialize(stream, this);
				this.path = path;
				this.dirty = false;
			}
 
			// Tells listeners about the new path without setting dirty again.
			FireStampChanged(StampChange.MetaInfo, false);
		}

		/// <summary>
		/// True as soon as any element asks for it; an empty element list gives false.
		/// </summary>
		private bool RequiresAllDocumentsLoaded()
		{
			foreach (StampElement element in this.Elements)
			{
				if (element.RequiresAllDocumentsLoaded())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Creates a new serializer on every access, so Load, SaveAs and Idle each get their own.
		/// </summary>
		private static XmlSerializer Serializer
		{
			get
			{
				return new XmlSerializer(typeof (StampDefinition));
			}
		}

		/// <summary>
		/// There are 72 points per inch, and a centimetre is 72 / 2.54, about 28.35 points, so 2.54
		/// cm gives 72. Any other Unit value throws ArgumentException.
		/// </summary>
		public static double ValueToPoints(Unit unit, double value)
		{
			switch (unit)
			{
				case Unit.Inch:
					return value * 72;

				case Unit.Cm:
					return value * (72 / 2.54);

				default:
					throw new ArgumentException("Unknown unit " + unit);
			}
		}

		/// <summary>
		/// Inverse of ValueToPoints: 72 points gives 1 inch or 2.54 cm.
		/// </summary>
		public static double PointsToValue(Unit unit, double points)
		{
			switch (unit)
			{
				case Unit.Inch:
					return points / 72;

				case Unit.Cm:
					return points / (72 / 2.54);

				default:
					throw new ArgumentException("Unknown unit " + unit);
			}
		}

		private void PrintEvaluationNotice(TallComponents.PDF.Page page)  
		{
			VisualPage visualPage = new VisualPage(page);

			TextShape text = new TextShape();
			text.Text = "www.pdfstamper.example";
			text.Font = Font.CourierBold;
			text.FontSize = 50;
			text.TextColor = (Color) System.Drawing.Color.Salmon;
			// With an overlay 600 wide and 800 high and a text width of 400, X is (600 - 280) / 2
			// = 160 and Y is 400 + 140 = 540, before the 45-degree rotation.
			text.X = (visualPage.VisualOverlay.Width - (text.Width * .7)) / 2;
			text.Y = (visualPage.VisualOverlay.Height) / 2 + (text.Width * .35);
			text.Rotation = 45;
			visualPage.VisualOverlay.Add(text);
		}

		
		/// <summary>
		/// Entry point for child objects: marks the stamp dirty, then raises StampChanged with the
		/// kind of change.
		/// </summary>
		internal void FireStampChanged(StampChange change)
		{
			this.FireStampChanged(change, true);
		}

		/// <summary>
		/// Only SaveAs passes false.
		/// </summary>
		private void FireStampChanged(StampChange change, bool setDirty)
		{
			if (setDirty)
			{
				this.dirty = true;
			}
			if (this.stampChanged != null)
			{
				this.stampChanged(this, change);
			}
		}

		/// <summary>
		/// Rooted paths pass through unchanged. A relative path is joined to the folder of the
		/// stamp file when the stamp has a path from Load or SaveAs, and to the current directory
		/// otherwise; for a stamp at stamps/a.xml, logo.png becomes stamps/logo.png.
		/// </summary>
		internal string ExpandPath(string path)
		{
			if (!System.IO.Path.IsPathRooted(path))
			{
				string current = this.Path;
				string basePath;
 
				if (current != null)
				{
					basePath = System.IO.Path.GetDirectoryName(current);
				}
				else
				{
					basePath = System.IO.Directory.GetCurrentDirectory();
				}
				return System.IO.Path.Combine(basePath, path);
			}
			return path;
		}

		private void FireStampStart(int documentCount)
		{
			if (this.stampStart != null)
			{
				this.stampStart(this, documentCount);
			}
		}

		private void FireStampLoadDocument(int documentIndex, string path)
		{
			if (this.stampLoadDocument != null)
			{
				this.stampLoadDocument(this, documentIndex, path);
			}
		}

		private void FireStampStartDocument(int documentIndex, string path, int pageCount)
		{
			if (this.stampStartDocument != null)
			{
				this.stampStartDocument(this, documentIndex, path, pageCount);
			}
		}

		private void FireStampStartPage(int pageIndex)
		{
			if (this.stampStartPage != null)
			{
				this.stampStartPage(this, pageIndex);
			}
		}

		private void FireStampFinished(bool canceled, int successDocCount, int errorDocCount)
		{
			if (this.stampFinished != null)
			{
				this.stampFinished(this, canceled, successDocCount, errorDocCount);
			}
		}

		private void FireStampFinishedDocument(string path, string outputPath)
		{
			if (this.stampFinishedDocument != null)
			{
				this.stampFinishedDocument(this, path, outputPath);
			}
		}

		/// <summary>
		/// Error entries are counted even when nobody listens to StampLog, so the count passed to
		/// StampFinished still includes them.
		/// </summary>
		internal void FireStampLog(LogLevel level, string message)
		{
			if (level == LogLevel.Error)
			{
				this.errorCount++;
			}
			if (this.stampLog != null)
			{
				this.stampLog(this, level, message);
			}
		}

		private static int GetPageCount(DocumentInfo docInfo)
		{
			using(FileStream inputStream = new FileStream(docInfo.Path, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				// open tall document
				Document document = new Document();
				document.Open(inputStream, docInfo.Password);

				// return page count
				return document.Pages.Count;
			}
		}

		/// <summary>
		/// Raises StampLoadDocument with the given number, reads the whole file into a byte array,
		/// and opens the PDF from a read-only memory stream with the stored password.
		/// </summary>
		Document IDocumentLoader.Load(DocumentInfo docInfo, int documentNumber)
		{
			this.FireStampLoadDocument(documentNumber, docInfo.Path);

			try
			{
				byte[] buf = PdfUtils.ReadDocument(docInfo.Path);
				MemoryStream inputStream = new MemoryStream(buf, false);
				
				// open tall document
				Document document = new Document();
				document.Open(inputStream, docInfo.Password);

				return document;
			}
			catch (WrongPasswordException)
			{
				// A wrong password is logged with only the file name, not the full path.
				this.FireStampLog(LogLevel.Error, String.Format("Invalid password for {0}", System.IO.Path.GetFileName(docInfo.Path)));
			}
			catch (Exception ex)
			{
				this.FireStampLog(LogLevel.Error, ex.Message);
			}
			// Every failure ends here and returns null instead of throwing, which leaves the
			// caller to skip the document.
			return null;
		}
    }
}
