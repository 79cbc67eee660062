using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using GarbeNo.Common.Controls;
using GarbeNo.Stamp.Controls;
using GarbeNo.Stamp.Controls.Preferences;
using GarbeNo.Stamp.Core;
using GarbeNo.Stamp.Stamps;
using Document = TallComponents.PDF.ReaderControls.Document;

namespace GarbeNo.Stamp.Designer
{
	/// <summary>
	/// The designer's window: a wizard through the five steps of UIConstants, each a panel of the
	/// existing controls, with Back, Next and Stamp! below.
	/// </summary>
	public class MainForm : Form
	{
		private const int SELECT_FILES = 0, SELECT_STAMP = 1, EDIT_STAMP = 2, EDIT_SETTINGS = 3, PROCESS = 4;
		private const string CANCEL = "Cancel";

		private static readonly string[] TITLES = {
			UIConstants.SELECT_FILES_TITLE, UIConstants.SELECT_STAMP_TITLE, UIConstants.EDIT_STAMP_TITLE,
			UIConstants.EDIT_NONVISUAL_STAMP_TITLE, UIConstants.PROCESS_STAMP_TITLE };

		private readonly Label lbStep = new Label();
		private readonly Label lbHelp = new Label();
		private readonly StepsPane stepsPane = new StepsPane();
		private readonly Panel[] pages = new Panel[5];
		private readonly Button cmdBack = new Button();
		private readonly Button cmdNext = new Button();
		private readonly Button cmdStamp = new Button();

		private readonly ListBox lbDocuments = new ListBox();
		private readonly OutputSettingsControl outputSettingsControl = new OutputSettingsControl();
		private readonly DocumentsCommonTaskPane documentsPane = new DocumentsCommonTaskPane();
		private readonly StampDefinitionListView stampList = new StampDefinitionListView();
		private readonly StampCommonTaskPane stampPane = new StampCommonTaskPane();
		private readonly PreviewPageControl preview = new PreviewPageControl();
		private readonly CommonTasksPane elementTasks = new CommonTasksPane();
		private readonly ElementPanel elementPanel = new ElementPanel();
		private readonly StampMetaInformationControl metaControl = new StampMetaInformationControl();
		private readonly DocumentInformationControl documentInformationControl = new DocumentInformationControl();
		private readonly SecurityOptionsControl securityControl = new SecurityOptionsControl();
		private readonly LogFilesTab logFilesTab = new LogFilesTab();

		private readonly List<DocumentInfo> documents = new List<DocumentInfo>();
		private readonly OutputSettings outputSettings = new OutputSettings();
		private StampDefinition stamp;
		private int step;
		private bool stamping;
		private bool stamped;

		public MainForm()
		{
			Text = "Stamp designer";
			Size = UserPreferences.Preferences.ApplicationWindowSize;
			Steps();
			SelectDocumentsPage();
			SelectStampPage();
			EditStampPage();
			EditSettingsPage();
			ProcessPage();
			ShowStep(SELECT_FILES);
		}

		#region Layout

		private void Steps()
		{
			Panel buttons = new Panel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 40;
			Button[] all = { cmdBack, cmdNext, cmdStamp };
			string[] texts = { UIConstants.BACK, UIConstants.NEXT, UIConstants.START };
			for (int i = 0; i < all.Length; i++)
			{
				all[i].Text = texts[i];
				all[i].Size = new Size(90, 26);
				all[i].Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
				all[i].Location = new Point(buttons.Width - (3 - i) * 100, 7);
				buttons.Controls.Add(all[i]);
			}
			cmdBack.Click += delegate { ShowStep(step - 1); };
			cmdNext.Click += delegate { Next(); };
			cmdStamp.Click += delegate { StampOrFinish(); };

			Panel header = new Panel();
			header.Dock = DockStyle.Top;
			header.Height = 100;
			lbStep.Font = new Font(Font, FontStyle.Bold);
			lbStep.SetBounds(8, 4, 600, 20);
			lbHelp.SetBounds(8, 26, 660, 44);
			stepsPane.SetBounds(8, 72, 660, 24);
			Step[] steps = new Step[TITLES.Length];
			for (int i = 0; i < steps.Length; i++)
			{
				steps[i] = new Step();
			}
			stepsPane.Steps = steps;
			header.Controls.AddRange(new Control[] { lbStep, lbHelp, stepsPane });

			for (int i = 0; i < pages.Length; i++)
			{
				pages[i] = new Panel();
				pages[i].Dock = DockStyle.Fill;
				Controls.Add(pages[i]);
			}
			Controls.Add(header);
			Controls.Add(buttons);
		}

		private void SelectDocumentsPage()
		{
			Button cmdAdd = new Button();
			cmdAdd.Text = "&Add...";
			cmdAdd.Click += delegate
			{
				using (OpenFileDialog dialog = new OpenFileDialog())
				{
					dialog.Filter = UIConstants.PDF_FILTER;
					dialog.Multiselect = true;
					if (dialog.ShowDialog(this) == DialogResult.OK)
					{
						AddDocuments(dialog.FileNames);
					}
				}
			};
			Button cmdRemove = new Button();
			cmdRemove.Text = "&Remove";
			cmdRemove.Click += delegate { RemoveDocument(); };
			FlowLayoutPanel tools = new FlowLayoutPanel();
			tools.Dock = DockStyle.Top;
			tools.Height = 32;
			tools.Controls.AddRange(new Control[] { cmdAdd, cmdRemove });

			lbDocuments.Dock = DockStyle.Fill;
			outputSettingsControl.Dock = DockStyle.Bottom;
			outputSettingsControl.OutputSettings = outputSettings;
			outputSettingsControl.SettingsChanged += delegate { UpdateDocuments(); };
			documentsPane.Dock = DockStyle.Right;
			documentsPane.Width = 220;
			documentsPane.Title = UIConstants.SELECT_FILES_TITLE;
			documentsPane.OutputSettings = outputSettings;
			pages[SELECT_FILES].Controls.AddRange(new Control[] { lbDocuments, tools, outputSettingsControl, documentsPane });
		}

		private void SelectStampPage()
		{
			foreach (string name in PredefinedStamps.StampNames)
			{
				using (Stream stream = PredefinedStamps.GetStamp(name))
				{
					stampList.Add(StampDefinition.Load(stream), name, true);
				}
			}
			stampList.Dock = DockStyle.Fill;
			stampList.Click += delegate { SelectListedStamp(); };
			Button cmdOpen = new Button();
			cmdOpen.Text = "&Open...";
			cmdOpen.Click += delegate
			{
				using (OpenFileDialog dialog = new OpenFileDialog())
				{
					dialog.Filter = UIConstants.STAMP_FILTER_ALL;
					if (dialog.ShowDialog(this) == DialogResult.OK)
					{
						OpenStamp(dialog.FileName);
					}
				}
			};
			Button cmdNew = new Button();
			cmdNew.Text = "Ne&w";
			cmdNew.Click += delegate { SetStamp(new StampDefinition()); };
			FlowLayoutPanel tools = new FlowLayoutPanel();
			tools.Dock = DockStyle.Top;
			tools.Height = 32;
			tools.Controls.AddRange(new Control[] { cmdOpen, cmdNew });
			stampPane.Dock = DockStyle.Right;
			stampPane.Width = 220;
			stampPane.Title = UIConstants.SELECT_STAMP_TITLE;
			pages[SELECT_STAMP].Controls.AddRange(new Control[] { stampList, tools, stampPane });
		}

		private void EditStampPage()
		{
			pages[EDIT_STAMP].Controls.AddRange(new Control[] { preview, elementTasks, elementPanel });
			elementTasks.Title = "Stamp elements";
			elementTasks.Dock = DockStyle.Left;
			elementTasks.Width = 170;
			elementTasks.Tasks = new Task[] {
				NewTask("Add " + UIConstants.TEXT_ELEMENT_TYPEINFO, delegate { AddElement(new TextStampElement()); }),
				NewTask("Add " + UIConstants.HEADER_ELEMENT_TYPEINFO, delegate { AddElement(new HeaderStampElement()); }),
				NewTask("Add " + UIConstants.FOOTER_ELEMENT_TYPEINFO, delegate { AddElement(new FooterStampElement()); }),
				NewTask("Add " + UIConstants.IMAGE_ELEMENT_TYPEINFO, delegate { AddFileElement(UIConstants.IMAGES_FILTER, new ImageStampElement(), null); }),
				NewTask("Add " + UIConstants.PDF_ELEMENT_TYPEINFO, delegate { AddFileElement(UIConstants.PDF_FILTER, new PDFStampElement(), null); }),
				NewTask("Add " + UIConstants.BACKGROUND_PDF_ELEMENT_TYPEINFO, delegate { AddFileElement(UIConstants.BACKGROUND_FILTER, new BackgroundPDFStampElement(), new BackgroundImageStampElement()); }),
				NewTask("Add " + UIConstants.WATERMARK_PDF_ELEMENT_TYPEINFO, delegate { AddFileElement(UIConstants.WATERMARK_FILTER, new WatermarkPDFStampElement(), new WatermarkImageStampElement()); }),
				NewTask("Remove element", delegate { RemoveElement(); }),
				NewTask("Save stamp...", delegate { SaveStamp(); }) };
			elementPanel.Dock = DockStyle.Right;
			elementPanel.Width = 270;
			elementPanel.AutoScroll = true;
			preview.Dock = DockStyle.Fill;
			preview.CurrentElementChanged += delegate { ShowEditors(); };
		}

		private void EditSettingsPage()
		{
			FlowLayoutPanel settings = new FlowLayoutPanel();
			settings.Dock = DockStyle.Fill;
			settings.AutoScroll = true;
			settings.FlowDirection = FlowDirection.TopDown;
			settings.WrapContents = false;
			settings.Controls.AddRange(new Control[] { metaControl, documentInformationControl, securityControl });
			pages[EDIT_SETTINGS].Controls.Add(settings);
		}

		private void ProcessPage()
		{
			logFilesTab.Dock = DockStyle.Fill;
			logFilesTab.DocumentDoubleClick += delegate(object sender, DocumentInfo document)
			{
				try
				{
					System.Diagnostics.Process.Start(document.Path);
				}
				catch (Exception ex)
				{
					ShowOpenFailed(document.Path, ex);
				}
			};
			pages[PROCESS].Controls.Add(logFilesTab);
		}

		private static Task NewTask(string text, EventHandler click)
		{
			Task task = new Task(text);
			task.Click += click;
			return task;
		}

		#endregion

		#region Steps

		private void ShowStep(int newStep)
		{
			step = newStep;
			for (int i = 0; i < pages.Length; i++)
			{
				pages[i].Visible = i == step;
			}
			stepsPane.SelectedStep = step;
			lbStep.Text = string.Format(UIConstants.STEP_XOFY_LABEL, step + 1, TITLES.Length, TITLES[step]);
			if (step == EDIT_STAMP)
			{
				ShowPreview();
			}
			else if (step == EDIT_SETTINGS)
			{
				metaControl.StampDefinition = stamp;
				documentInformationControl.DocumentInformation = stamp.DocumentInformation;
				securityControl.StampDefinition = stamp;
			}
			UpdateButtons();
		}

		private void UpdateButtons()
		{
			cmdBack.Enabled = step > SELECT_FILES && step < PROCESS;
			cmdNext.Enabled = step < EDIT_SETTINGS && (step != SELECT_FILES || documents.Count > 0) && (step != SELECT_STAMP || stamp != null);
			cmdStamp.Text = stamping ? CANCEL : stamped ? UIConstants.DONE : UIConstants.START;
			cmdStamp.Enabled = stamping || stamped || (step > SELECT_FILES && documents.Count > 0 && stamp != null);
			documentsPane.Ready = stamped;
			stampPane.Ready = stamped;
			string[] help = {
				documents.Count > 0 ? UIConstants.SELECT_FILES_READY_HELP : UIConstants.SELECT_FILES_NOFILES_HELP,
				stamp != null ? UIConstants.SELECT_STAMPDEF_STAMPDEF_HELP : UIConstants.SELECT_STAMPDEF_NOSTAMPDEF_HELP,
				UIConstants.EDIT_STAMPDEF_HELP, UIConstants.EDIT_NONVISUAL_HELP,
				stamping ? UIConstants.PROCESS_ACTIVE_HELP : UIConstants.PROCESS_READY_HELP };
			lbHelp.Text = help[step];
		}

		/// <summary>
		/// Leaving a step checks its input: the output folder in the first, the passwords in the
		/// settings.
		/// </summary>
		private bool ValidateStep()
		{
			if (step == SELECT_FILES)
			{
				return outputSettingsControl.ValidateControl();
			}
			if (step == EDIT_SETTINGS)
			{
				return securityControl.ValidateControl();
			}
			return true;
		}

		private void Next()
		{
			if (cmdNext.Enabled && ValidateStep())
			{
				ShowStep(step + 1);
			}
		}

		private void StampOrFinish()
		{
			if (stamping)
			{
				stamp.Cancel();
			}
			else if (stamped)
			{
				Close();
			}
			else if (ValidateStep() && (step == SELECT_FILES || outputSettingsControl.ValidateControl()))
			{
				StartStamping();
			}
		}

		#endregion

		#region Documents and stamps

		private void AddDocuments(string[] paths)
		{
			foreach (string path in paths)
			{
				documents.Add(new DocumentInfo(path, null));
				lbDocuments.Items.Add(path);
			}
			UpdateDocuments();
		}

		private void RemoveDocument()
		{
			int index = lbDocuments.SelectedIndex;
			if (index >= 0)
			{
				documents.RemoveAt(index);
				lbDocuments.Items.RemoveAt(index);
				UpdateDocuments();
			}
		}

		private void UpdateDocuments()
		{
			documentsPane.Documents = documents.ToArray();
			stampPane.Documents = documents.ToArray();
			UpdateButtons();
		}

		private void SelectListedStamp()
		{
			string path = stampList.SelectedDefinitionPath;
			if (path != null && stampList.SelectedDefinitionIsSystem)
			{
				using (Stream stream = PredefinedStamps.GetStamp(path))
				{
					SetStamp(StampDefinition.Load(stream));
				}
			}
			else if (path != null)
			{
				StampDefinition listed = LoadStamp(path);
				if (listed != null)
				{
					SetStamp(listed);
				}
			}
		}

		private void OpenStamp(string path)
		{
			StampDefinition opened = LoadStamp(path);
			if (opened != null)
			{
				stampList.Add(opened, opened.Path, false);
				SetStamp(opened);
				stampList.SelectedDefinitionPath = opened.Path;
			}
		}

		/// <summary>
		/// The stamp in the file, or null once the user is told why it can't be read.
		/// </summary>
		private StampDefinition LoadStamp(string path)
		{
			try
			{
				return StampDefinition.Load(path);
			}
			catch (Exception ex)
			{
				ShowOpenFailed(path, ex);
				return null;
			}
		}

		private void ShowOpenFailed(string path, Exception ex)
		{
			MessageBox.Show(this, string.Format(UIConstants.OPEN_FAILED_MSG, path, ex.Message));
		}

		private void SetStamp(StampDefinition value)
		{
			stamp = value;
			stampPane.StampDefinition = value;
			UpdateButtons();
		}

		private void SaveStamp()
		{
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Filter = UIConstants.STAMP_FILTER_NEW;
				dialog.DefaultExt = UIConstants.STAMP_EXT;
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					try
					{
						stamp.SaveAs(dialog.FileName);
					}
					catch (Exception ex)
					{
						MessageBox.Show(this, string.Format(UIConstants.SAVE_FAILED_MSG, dialog.FileName, ex.Message));
					}
				}
			}
		}

		#endregion

		#region Editing the stamp

		/// <summary>
		/// The first document, with the stamp over it, shown in the preview.
		/// </summary>
		private void ShowPreview()
		{
			DocumentInfo first = documents[0];
			if (!ReferenceEquals(preview.DocumentInfo, first))
			{
				Document document = new Document();
				try
				{
					using (Stream stream = File.OpenRead(first.Path))
					{
						document.Open(stream, first.Password);
					}
				}
				catch (Exception ex)
				{
					// Stamping from the step before still logs this document and stamps the others.
					ShowStep(SELECT_STAMP);
					ShowOpenFailed(first.Path, ex);
					return;
				}
				preview.Document = document;
				preview.DocumentInfo = first;
			}
			preview.StampDefinition = stamp;
			ShowEditors();
		}

		private void AddElement(StampElement element)
		{
			stamp.Elements.Add(element);
			preview.CurrentElement = element;
		}

		/// <summary>
		/// Asks for the element's file; with a second element, a file that is not a PDF goes to
		/// that (image) element instead.
		/// </summary>
		private void AddFileElement(string filter, ImageStampElementBase element, ImageStampElementBase imageElement)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = filter;
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					AddFileElementFromPath(dialog.FileName, element, imageElement);
				}
			}
		}

		private void AddFileElementFromPath(string path, ImageStampElementBase element, ImageStampElementBase imageElement)
		{
			if (imageElement != null && !path.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
			{
				element = imageElement;
			}
			element.Path = path;
			AddElement(element);
		}

		private void RemoveElement()
		{
			if (preview.CurrentElement != null)
			{
				stamp.Elements.Remove(preview.CurrentElement);
				preview.CurrentElement = null;
			}
		}

		/// <summary>
		/// The editors that fit the current element, stacked in the element panel.
		/// </summary>
		private void ShowEditors()
		{
			StampElement element = preview.CurrentElement;
			// Disposed, the editors stop listening to the stamp and free their windows.
			while (elementPanel.Controls.Count > 0)
			{
				elementPanel.Controls[0].Dispose();
			}
			if (element == null)
			{
				return;
			}
			List<Control> editors = new List<Control>();
			if (element is TextStampElement)
			{
				editors.AddRange(new Control[] { new ElementTextControl(), new ElementFontControl(), new ElementTextColorControl() });
			}
			if (element is ImageStampElement)
			{
				editors.Add(new ElementImageFileControl());
			}
			if (element is PDFStampElement)
			{
				editors.Add(new ElementPDFDocumentControl());
			}
			if (element is HeaderStampElement || element is FooterStampElement)
			{
				editors.AddRange(new Control[] { new ElementHorizontalPositionControl(), new ElementVerticalMarginControl() });
			}
			else if (element is BackgroundImageStampElement || element is BackgroundPDFStampElement
				|| element is WatermarkImageStampElement || element is WatermarkPDFStampElement)
			{
				editors.AddRange(new Control[] { new ElementAlignmentControl(), new ElementSimpleSizeControl() });
			}
			else
			{
				editors.AddRange(new Control[] { new ElementPositionControl(), new ElementSizeControl() });
			}
			editors.AddRange(new Control[] { new ElementContentAlignmentControl(), new ElementRotationControl(),
				new ElementOpacityControl(), new ElementBorderControl(), new ElementBackgroundControl(),
				new ElementLayerControl(), new ElementPagesControl() });
			editors.Reverse();
			foreach (Control editor in editors)
			{
				editor.Dock = DockStyle.Top;
				elementPanel.Controls.Add(editor);
			}
			elementPanel.CurrentElement = element;
		}

		#endregion

		#region Stamping

		/// <summary>
		/// Stamps on a worker thread; the stamp's events are shown in the LogFilesTab on this
		/// thread.
		/// </summary>
		private void StartStamping()
		{
			ShowStep(PROCESS);
			stamping = true;
			logFilesTab.Clear();
			foreach (DocumentInfo document in documents)
			{
				logFilesTab.AddDocument(document);
			}
			string current = null;
			stamp.StampLoadDocument += delegate(object sender, int index, string path)
			{
				current = path;
				OnUi(delegate { logFilesTab.SetResultStatus(path, null, DocumentState.Loading); });
			};
			stamp.StampStartDocument += delegate(object sender, int index, string path, int pageCount)
			{
				current = path;
				OnUi(delegate { logFilesTab.SetResultStatus(path, null, DocumentState.Stamping); });
			};
			stamp.StampFinishedDocument += delegate(object sender, string path, string outputPath)
			{
				OnUi(delegate { logFilesTab.SetResultStatus(path, outputPath, DocumentState.Stamped); });
			};
			stamp.StampLog += delegate(object sender, LogLevel level, string message)
			{
				string path = current;
				OnUi(delegate
				{
					logFilesTab.AddLogLine(level, string.Format("{0} {1}", level, message));
					if (level == LogLevel.Error && path != null)
					{
						logFilesTab.SetResultStatus(path, null, DocumentState.Error);
					}
				});
			};
			stamp.StampFinished += delegate
			{
				OnUi(delegate { stamping = false; stamped = true; UpdateButtons(); });
			};
			DocumentInfo[] batch = documents.ToArray();
			Thread worker = new Thread(delegate() { stamp.ApplyStamp(batch, outputSettings); });
			worker.IsBackground = true;
			worker.Start();
			UpdateButtons();
		}

		private void OnUi(MethodInvoker action)
		{
			BeginInvoke(action);
		}

		#endregion

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			UserPreferences.Preferences.ApplicationWindowSize = Size;
			base.OnFormClosing(e);
		}
	}
}
