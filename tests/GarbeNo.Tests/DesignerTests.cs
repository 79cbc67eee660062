/*
 * Drives the stamp designer's five-step main form the way a user would, one test per step, by
 * reading the form's private controls and calling its private handlers through reflection. Open
 * shows a form with a.pdf (two pages) and b.pdf (one page) already added. ToStep clicks Next from
 * step 1 up to the requested step and sets a stamp on the way to step 3. Message boxes raised by
 * the form are answered with OK through PanelTests.AnswerMessageBoxes, and the tests search the
 * text it returns for a file name. The last test waits for stamping to finish and then checks the
 * files on disk.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using GarbeNo.Common.Controls;
using GarbeNo.Stamp.Controls;
using GarbeNo.Stamp.Core;
using GarbeNo.Stamp.Designer;
using Xunit;

namespace GarbeNo.Tests
{
    /// <summary>The designer's main form, stepped through as a user does, one test a step.</summary>
    public class DesignerTests
    {
        /// <summary>
        /// Reads a private instance field of the form by name, through EditorTests.Child.
        /// </summary>
        private static T Field<T>(object form, string name)
        {
            return EditorTests.Child<T>(form, name);
        }

        /// <summary>
        /// Finds a private instance method by name only and invokes it, passing args as that
        /// method's parameter list.
        /// </summary>
        private static object Call(object form, string method, params object[] args)
        {
            return form.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
        }

        private static string StepText(MainForm form)
        {
            return Field<Label>(form, "lbStep").Text;
        }

        /// <summary>A shown main form with two documents added; the folder holds a.pdf and b.pdf.</summary>
        private static MainForm Open(out string dir)
        {
            dir = Helpers.TempDir();
            MainForm form = new MainForm();
            form.Show();
            // The path array is cast to object so that it reaches AddDocuments as one argument.
            // Without the cast, the params array would hand its strings over as separate
            // arguments.
            Call(form, "AddDocuments", (object)new[] { Helpers.MakePdf(Path.Combine(dir, "a.pdf"), 2), Helpers.MakePdf(Path.Combine(dir, "b.pdf"), 1) });
            return form;
        }

        /// <summary>
        /// Steps add up. Step 1 clicks Next once to reach stamp selection; step 2 also sets the
        /// stamp and clicks Next into editing; step 3 clicks Next once more into settings. When no
        /// stamp is given, the text stamp "DESIGNED $[PageNo]" is used, which StampDocumentsStep
        /// later finds as "DESIGNED 2" on page 2 of a.pdf.
        /// </summary>
        private static void ToStep(MainForm form, int step, StampDefinition stamp = null)
        {
            if (step >= 1) Field<Button>(form, "cmdNext").PerformClick();
            if (step >= 2)
            {
                Call(form, "SetStamp", stamp ?? Helpers.TextStamp("DESIGNED $[PageNo]"));
                Field<Button>(form, "cmdNext").PerformClick();
            }
            if (step >= 3) Field<Button>(form, "cmdNext").PerformClick();
        }

        [Fact]
        public void SelectDocumentsStep()
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                Assert.Equal("Step 1 of 5: Select documents", StepText(form));
                // With no documents added, clicking Next leaves the form on step 1.
                Field<Button>(form, "cmdNext").PerformClick();
                Assert.Equal("Step 1 of 5: Select documents", StepText(form));

                string dir = Helpers.TempDir();
                Call(form, "AddDocuments", (object)new[] { Helpers.MakePdf(Path.Combine(dir, "a.pdf"), 1), Helpers.MakePdf(Path.Combine(dir, "b.pdf"), 1) });
                Assert.Equal(2, Field<ListBox>(form, "lbDocuments").Items.Count);
                // The documents pane text shows the document count, here 2.
                Assert.Contains("2", Field<DocumentsCommonTaskPane>(form, "documentsPane").InnerText);

                Field<ListBox>(form, "lbDocuments").SelectedIndex = 0;
                Call(form, "RemoveDocument");
                Assert.Equal(1, Field<ListBox>(form, "lbDocuments").Items.Count);
            }
        }

        [Fact]
        public void SelectStampStep()
        {
            string dir;
            using (MainForm form = Open(out dir))
            {
                ToStep(form, 1);
                Assert.Equal("Step 2 of 5: Select stamp definition", StepText(form));
                // Next stays disabled until a stamp is chosen. The list starts with two built-in
                // stamps, and one of them is picked below by its resource path.
                Assert.False(Field<Button>(form, "cmdNext").Enabled);
                StampDefinitionListView list = Field<StampDefinitionListView>(form, "stampList");
                Assert.Equal(2, list.Count);
                list.SelectedDefinitionPath = "GarbeNo.Stamp.Stamps.en.PageNumbers.vstamp";
                Call(form, "SelectListedStamp");
                Assert.Contains("Page number", Field<StampCommonTaskPane>(form, "stampPane").InnerText);

                string file = Path.Combine(dir, "mine.vstamp");
                StampDefinition mine = Helpers.TextStamp("mine");
                mine.StampInformation.Description = "My own stamp";
                mine.SaveAs(file);
                // Opening a stamp file adds it to the list, making three entries, selects it and
                // enables Next.
                Call(form, "OpenStamp", file);
                Assert.Equal(3, list.Count);
                Assert.Contains("My own stamp", Field<StampCommonTaskPane>(form, "stampPane").InnerText);
                Assert.True(Field<Button>(form, "cmdNext").Enabled);

                Field<Button>(form, "cmdBack").PerformClick();
                Assert.Equal("Step 1 of 5: Select documents", StepText(form));
            }
        }

        [Fact]
        public void UnreadableStampOrFirstDocumentIsShownAndStepTwoStays()
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                string dir = Helpers.TempDir();
                File.WriteAllText(Path.Combine(dir, "bad.pdf"), "not a pdf");
                Call(form, "AddDocuments", (object)new[] { Path.Combine(dir, "bad.pdf"), Helpers.MakePdf(Path.Combine(dir, "b.pdf"), 1) });
                ToStep(form, 1);
                string file = Path.Combine(dir, "cut.vstamp");
                File.WriteAllText(file, "<?xml version=\"1.0\"?><StampDefinition><Elements>");
                // The cut-off stamp file raises a message naming the file, and Next stays disabled
                // because no stamp was set.
                Assert.Contains("cut.vstamp", PanelTests.AnswerMessageBoxes(() => Call(form, "OpenStamp", file), DialogResult.OK));
                Assert.False(Field<Button>(form, "cmdNext").Enabled);

                // With a valid stamp set, Next fails on bad.pdf, the first document, so the form
                // shows the error and stays on step 2.
                Call(form, "SetStamp", Helpers.TextStamp("x"));
                Assert.Contains("bad.pdf", PanelTests.AnswerMessageBoxes(() => Field<Button>(form, "cmdNext").PerformClick(), DialogResult.OK));
                Assert.Equal("Step 2 of 5: Select stamp definition", StepText(form));
            }
        }

        [Fact]
        public void EditStampStep()
        {
            string dir;
            using (MainForm form = Open(out dir))
            {
                ToStep(form, 2);
                Assert.Equal("Step 3 of 5: Edit stamp definition", StepText(form));
                PreviewPageControl preview = Field<PreviewPageControl>(form, "preview");
                // The preview shows the first document that was added.
                Assert.Equal(Path.Combine(dir, "a.pdf"), preview.DocumentInfo.Path);
                StampDefinition stamp = preview.StampDefinition;

                Task[] tasks = Field<CommonTasksPane>(form, "elementTasks").Tasks;
                // The third element task adds a footer after the stamp's one text element and
                // makes it the element being edited. Its panel then shows a vertical margin
                // editor.
                EditorTests.Invoke(tasks[2], "OnClick");
                Assert.IsType<FooterStampElement>(stamp.Elements[1]);
                ElementPanel panel = Field<ElementPanel>(form, "elementPanel");
                Assert.Same(stamp.Elements[1], panel.CurrentElement);
                Assert.Contains(typeof(ElementVerticalMarginControl), Array.ConvertAll(ControlsOf(panel), c => c.GetType()));

                // Given a .png path plus a PDF watermark and an image watermark as candidates, the
                // image watermark is the one added. Its panel gets the image file and alignment
                // editors, and the simple size editor in place of the full size editor.
                Call(form, "AddFileElementFromPath", Helpers.SolidPng(Path.Combine(dir, "w.png"), System.Drawing.Color.Blue, 8, 8),
                    new WatermarkPDFStampElement(), new WatermarkImageStampElement());
                Assert.IsType<WatermarkImageStampElement>(stamp.Elements[2]);
                Type[] editors = Array.ConvertAll(ControlsOf(panel), c => c.GetType());
                Assert.Contains(typeof(ElementImageFileControl), editors);
                Assert.Contains(typeof(ElementAlignmentControl), editors);
                Assert.DoesNotContain(typeof(ElementSizeControl), editors);
                EditorTests.Child<RadioButton>(Array.Find(ControlsOf(panel), c => c is ElementSimpleSizeControl), "rbFitToWidth").Checked = true;
                Assert.Equal(GarbeNo.Stamp.Core.SizeType.FitToWidth, stamp.Elements[2].SizeType);

                // The eighth task removes one of the three elements and leaves the preview with no
                // current element.
                EditorTests.Invoke(tasks[7], "OnClick");
                Assert.Equal(2, stamp.Elements.Count);
                Assert.Null(preview.CurrentElement);
            }
        }

        /// <summary>
        /// Copies a control's children into an array so that Array.ConvertAll and Array.Find can be
        /// used on them.
        /// </summary>
        private static Control[] ControlsOf(Control parent)
        {
            Control[] children = new Control[parent.Controls.Count];
            parent.Controls.CopyTo(children, 0);
            return children;
        }

        [Fact]
        public void EditSettingsStep()
        {
            string dir;
            using (MainForm form = Open(out dir))
            {
                StampDefinition stamp = Helpers.TextStamp("secured");
                stamp.SecuritySettings = new SecuritySettings();
                stamp.SecuritySettings.UserPassword = "u";
                stamp.SecuritySettings.OwnerPassword = "o";
                stamp.SecuritySettings.Print = false;
                // Before the form takes the stamp to step 4, the stamp carries a user password and
                // an owner password and forbids printing.
                ToStep(form, 3, stamp);
                Assert.Equal("Step 4 of 5: Edit settings", StepText(form));
                Assert.Same(stamp, Field<StampMetaInformationControl>(form, "metaControl").StampDefinition);
                // On step 4 Next is disabled, and the Stamp button is the way forward.
                Assert.False(Field<Button>(form, "cmdNext").Enabled);

                // The stamp keeps its own security settings, and the fields show them.
                SecuritySettingsControl settings = EditorTests.Child<SecuritySettingsControl>(Field<SecurityOptionsControl>(form, "securityControl"), "settings");
                Assert.Equal("o", stamp.SecuritySettings.OwnerPassword);
                Assert.False(stamp.SecuritySettings.Print);
                Assert.Equal("u", EditorTests.Child<TextBox>(settings, "tbUserPassword").Text);

                // With the owner password cleared, clicking Stamp raises a message box and the
                // form stays on step 4.
                EditorTests.Child<TextBox>(settings, "tbOwnerPassword").Text = "";
                PanelTests.AnswerMessageBoxes(() => Field<Button>(form, "cmdStamp").PerformClick(), DialogResult.OK);
                Assert.Equal("Step 4 of 5: Edit settings", StepText(form));
            }
        }

        [Fact]
        public void StampDocumentsStep()
        {
            string dir;
            using (MainForm form = Open(out dir))
            {
                ToStep(form, 2);
                // Stamp is clicked from step 3, so the form goes straight to step 5 and stamps
                // both documents.
                Field<Button>(form, "cmdStamp").PerformClick();
                Assert.Equal("Step 5 of 5: Stamp documents!", StepText(form));
                // Stamping finishes while the test waits, so the test pumps the form's messages
                // with Application.DoEvents until the Stamp button reads DONE. The 30-second
                // deadline ends the wait, so a stuck run fails at the assert below instead of
                // hanging.
                DateTime end = DateTime.Now.AddSeconds(30);
                while (Field<Button>(form, "cmdStamp").Text != UIConstants.DONE && DateTime.Now < end)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                Assert.Equal(UIConstants.DONE, Field<Button>(form, "cmdStamp").Text);
                ListView results = EditorTests.Child<ListView>(Field<LogFilesTab>(form, "logFilesTab"), "lvResults");
                // Each document gets a result row whose second column reads "Stamped!".
                Assert.Equal("Stamped!", results.Items[0].SubItems[1].Text);
                Assert.Equal("Stamped!", results.Items[1].SubItems[1].Text);
                Assert.Contains("evaluation version", EditorTests.Child<TextBox>(Field<LogFilesTab>(form, "logFilesTab"), "tbLog").Text);
                Assert.True(File.Exists(Path.Combine(dir, "a.bak.pdf")));
                Assert.Contains("DESIGNED 2", Helpers.PageTexts(Path.Combine(dir, "a.pdf"))[1]);
                // Once stamping is done, clicking the button again closes the form.
                Field<Button>(form, "cmdStamp").PerformClick();
                Assert.True(form.IsDisposed || !form.Visible);
            }
        }
    }
}
