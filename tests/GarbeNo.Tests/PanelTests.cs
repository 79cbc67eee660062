/*
 * Drives the Windows Forms settings controls, lists and task panes without showing a window. It
 * sets child controls by field name through Child and checks that the edited objects change with
 * them. Validation can show modal message boxes, so those calls run inside AnswerMessageBoxes. Its
 * timer closes each box with a chosen answer and collects the texts, and an empty result means no
 * box appeared.
 */
using System;
using System.IO;
using System.Windows.Forms;
using GarbeNo.Common.Controls;
using GarbeNo.Stamp.Controls;
using GarbeNo.Stamp.Core;
using Xunit;

namespace GarbeNo.Tests
{
    /// <summary>The settings controls, the result list, the stamp list and the task panes.</summary>
    public class PanelTests
    {
        /// <summary>Runs action, answering each message box it shows with answer; gives the boxes' texts (Mono's message box form).</summary>
        internal static string AnswerMessageBoxes(System.Action action, DialogResult answer)
        {
            string texts = "";
            // A Windows Forms timer ticks on the UI thread's message loop. The modal message box
            // keeps that loop running, so the handler can reach the box while action is blocked in
            // it.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    // Only one box is answered per 100 ms tick. Its text is read from a private
                    // field by reflection, and a "|" follows each text.
                    if (form.GetType().Name.Contains("MessageBox"))
                    {
                        texts += form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form) + "|";
                        form.DialogResult = answer;
                        form.Close();
                        break;
                    }
                }
            };
            timer.Start();
            // The timer stops even if action throws, so it cannot answer boxes shown by later
            // code.
            try { action(); } finally { timer.Stop(); }
            return texts;
        }

        [Fact]
        public void SettingsControlsEditTheirObjectsAndValidate()
        {
            StampDefinition stamp = new StampDefinition();
            SecurityOptionsControl security = new SecurityOptionsControl();
            security.StampDefinition = stamp;
            // Checking cbSecurity is expected to create stamp.SecuritySettings, which the text box
            // and check box then write through to.
            Child<CheckBox>(security, "cbSecurity").Checked = true;
            SecuritySettingsControl settings = Child<SecuritySettingsControl>(security, "settings");
            Child<TextBox>(settings, "tbUserPassword").Text = "u";
            Child<CheckBox>(settings, "cbPrinting").Checked = false;
            Assert.NotNull(stamp.SecuritySettings);
            Assert.Equal("u", stamp.SecuritySettings.UserPassword);
            Assert.False(stamp.SecuritySettings.Print);
            bool valid = true;
            // With only a user password, validation shows at least one message and fails; adding
            // an owner password makes it pass.
            Assert.NotEqual("", AnswerMessageBoxes(() => valid = security.ValidateControl(), DialogResult.OK));
            Assert.False(valid);
            Child<TextBox>(settings, "tbOwnerPassword").Text = "o";
            Assert.True(security.ValidateControl());
            Assert.Equal("o", stamp.SecuritySettings.OwnerPassword);

            DocumentInformationControl information = new DocumentInformationControl();
            information.DocumentInformation = stamp.DocumentInformation;
            DocumentInformationField title = Child<DocumentInformationField>(information, "fldTitle");
            title.Checked = true;
            title.Value = "A title";
            Assert.Equal("A title", stamp.DocumentInformation.Title);

            StampMetaInformationControl meta = new StampMetaInformationControl();
            meta.StampDefinition = stamp;
            Child<TextBox>(meta, "tbDescription").Text = "My stamp";
            Assert.Equal("My stamp", stamp.StampInformation.Description);

            OutputSettings output = new OutputSettings();
            OutputSettingsControl outputControl = new OutputSettingsControl();
            outputControl.OutputSettings = output;
            Child<RadioButton>(outputControl, "rbOverwrite").Checked = true;
            Assert.Equal(FileRenamePolicy.Overwrite, output.RenamePolicy);
            Child<RadioButton>(outputControl, "rbCopyToDir").Checked = true;
            FolderSelection folder = Child<FolderSelection>(outputControl, "targetDir");
            // Copy-to-folder with an empty path fails validation. With a folder that does not
            // exist yet, answering Yes to the box makes the control create it.
            folder.SelectedPath = "";
            Assert.Equal(FileRenamePolicy.CopyToFolder, output.RenamePolicy);
            AnswerMessageBoxes(() => valid = outputControl.ValidateControl(), DialogResult.OK);
            Assert.False(valid);
            string missing = Path.Combine(Helpers.TempDir(), "new");
            folder.SelectedPath = missing;
            Assert.Equal(missing, output.DestinationFolder);
            AnswerMessageBoxes(() => valid = outputControl.ValidateControl(), DialogResult.Yes);
            Assert.True(valid);
            Assert.True(Directory.Exists(missing));
        }

        [Fact]
        public void ListsAndTaskPanesShowTheirContent()
        {
            LogFilesTab log = new LogFilesTab();
            log.AddDocument(new DocumentInfo("/tmp/a.pdf", null));
            log.AddDocument(new DocumentInfo("/tmp/b.pdf", null));
            // Marking b.pdf as an error updates its existing row, the second, to "Error" with
            // image 2 rather than adding a row.
            log.SetResultStatus("/tmp/b.pdf", "/tmp/out/b.pdf", DocumentState.Error);
            log.AddLogLine(LogLevel.Error, "b failed");
            ListView results = Child<ListView>(log, "lvResults");
            Assert.Equal(2, results.Items.Count);
            Assert.Equal("Error", results.Items[1].SubItems[1].Text);
            Assert.Equal(2, results.Items[1].ImageIndex);
            Assert.Contains("b failed", Child<TextBox>(log, "tbLog").Text);

            StampDefinitionListView stamps = new StampDefinitionListView();
            StampDefinition stamp = new StampDefinition();
            stamp.StampInformation.Description = "Listed stamp";
            stamps.Add(stamp, "/tmp/s.vstamp", true);
            Assert.Equal(1, stamps.Count);

            DocumentsCommonTaskPane documents = new DocumentsCommonTaskPane();
            // The pane has text even with nothing set; setting output settings and two documents
            // must change it.
            Assert.NotEqual("", documents.InnerText);
            string empty = documents.InnerText;
            documents.OutputSettings = new OutputSettings();
            documents.Documents = new[] { new DocumentInfo("/tmp/a.pdf", null), new DocumentInfo("/tmp/b.pdf", null) };
            Assert.NotEqual(empty, documents.InnerText);

            // A pane with no room paints nothing, and does not fail.
            StepsPane steps = new StepsPane();
            // OnPaint is protected, so it is called by reflection with an empty size and clip; the
            // test passes if no exception escapes.
            steps.Size = System.Drawing.Size.Empty;
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(1, 1))
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
                typeof(StepsPane).GetMethod("OnPaint", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(steps, new object[] { new PaintEventArgs(g, System.Drawing.Rectangle.Empty) });

            StampCommonTaskPane stampPane = new StampCommonTaskPane();
            stampPane.StampDefinition = stamp;
            Assert.Contains("Listed stamp", stampPane.InnerText);
            // InnerText follows a description change made after the stamp was assigned.
            stamp.StampInformation.Description = "Changed";
            Assert.Contains("Changed", stampPane.InnerText);
        }

        private static T Child<T>(object control, string field)
        {
            // Shares the field lookup with EditorTests.
            return EditorTests.Child<T>(control, field);
        }
    }
}
