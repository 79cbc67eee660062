/*
 * Tests each element editor control on its own. An editor is created and bound to an element that
 * belongs to a stamp, and its private child controls are set through reflection the way a user
 * would set them. Each assert then reads the element back, so the tests check that an editor
 * writes changes straight into the element it shows. Child and Invoke are also used by
 * DesignerTests to reach private fields and event handlers. Some steps rebind an editor to another
 * element and check that showing it leaves that element's values as they were.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using GarbeNo.Common.Controls;
using GarbeNo.Stamp.Controls;
using GarbeNo.Stamp.Core;
using TallComponents.PDF;
using Xunit;
using SizeType = GarbeNo.Stamp.Core.SizeType;

namespace GarbeNo.Tests
{
    /// <summary>The element editors, bound to elements of a real stamp, edited through their own child controls.</summary>
    public class EditorTests
    {
        /// <summary>
        /// Reads a private instance field by name and casts it to T. A name with no such field
        /// makes GetField return null, and the call then throws.
        /// </summary>
        internal static T Child<T>(object control, string field)
        {
            return (T)control.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
        }

        /// <summary>
        /// Calls a handler with the event signature (sender, e), passing the control itself as
        /// sender and EventArgs.Empty when no e is given. Both public and private instance methods
        /// are found.
        /// </summary>
        internal static void Invoke(object control, string method, EventArgs e = null)
        {
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)
                .Invoke(control, new object[] { control, e ?? EventArgs.Empty });
        }

        /// <summary>
        /// The editor is not placed on any form; setting CurrentElement alone binds it.
        /// </summary>
        private static T Edit<T>(StampElement element) where T : Control, IElementControl, new()
        {
            T editor = new T();
            editor.CurrentElement = element;
            return editor;
        }

        /// <summary>
        /// Each call makes a fresh stamp, so two elements from NewText never share a stamp
        /// definition.
        /// </summary>
        private static TextStampElement NewText()
        {
            StampDefinition stamp = new StampDefinition();
            TextStampElement element = new TextStampElement();
            stamp.Elements.Add(element);
            return element;
        }

        [Fact]
        public void TextFontAndColourEditors()
        {
            TextStampElement element = NewText();
            ElementTextControl text = Edit<ElementTextControl>(element);
            Child<TextBox>(text, "tbText").Text = "Hello $[PageNo]";
            Child<CheckBox>(text, "cbMultiline").Checked = true;
            Assert.Equal("Hello $[PageNo]", element.Text);
            Assert.True(element.MultiLine);

            ElementFontControl font = Edit<ElementFontControl>(element);
            Child<FontNameSelection>(font, "fontNameSelection").Value = "TimesRoman Bold";
            Child<FontSizeSelection>(font, "fontSizeSelection").Value = 18;
            Child<CheckBox>(font, "cbBold").Checked = true;
            Child<CheckBox>(font, "cbItalic").Checked = true;
            Assert.Equal("TimesRoman Bold", element.FontName);
            Assert.Equal(18, element.FontSize);
            Assert.True(element.Bold && element.Italic);

            ElementTextColorControl colour = Edit<ElementTextColorControl>(element);
            Child<ColorPicker>(colour, "fontColorPicker").Color = Color.Red;
            Assert.Equal(Color.Red.ToArgb(), element.TextColor.ToArgb());
        }

        [Fact]
        public void ImageAndPdfEditors()
        {
            StampDefinition stamp = new StampDefinition();
            ImageStampElement image = new ImageStampElement();
            PDFStampElement pdf = new PDFStampElement();
            stamp.Elements.Add(image);
            stamp.Elements.Add(pdf);
            string dir = Helpers.TempDir();
            string png = Helpers.SolidPng(Path.Combine(dir, "a.png"), Color.Red, 4, 4);
            string source = Helpers.MakePdf(Path.Combine(dir, "s.pdf"), 3);

            ElementImageFileControl imageEditor = Edit<ElementImageFileControl>(image);
            Child<FileSelection>(imageEditor, "fsImagePath").FileName = png;
            // The page box counts from 1, while the element stores the page one lower: 2 in the
            // box gives PageNumber 1, and 3 below gives 2.
            Child<NumericUpDown>(imageEditor, "udPageNumber").Value = 2;
            Assert.Equal(png, image.Path);
            Assert.Equal(1, image.PageNumber);

            ElementPDFDocumentControl pdfEditor = Edit<ElementPDFDocumentControl>(pdf);
            Child<FileSelection>(pdfEditor, "fsPdfPath").FileName = source;
            Child<NumericUpDown>(pdfEditor, "udPageNumber").Value = 3;
            // Picking the trim box option sets the element's page boundary to TrimBox.
            Child<RadioButton>(pdfEditor, "rbTrimBox").Checked = true;
            Assert.Equal(source, pdf.Path);
            Assert.Equal(2, pdf.PageNumber);
            Assert.Equal(PageBoundary.TrimBox, pdf.PageBoundary);
        }

        [Fact]
        public void LayoutEditors()
        {
            TextStampElement element = NewText();

            PositionControl horizontal = Child<PositionControl>(Edit<ElementPositionControl>(element), "horizontalPositionControl");
            Child<RadioButton>(horizontal, "rbAbsolute").Checked = true;
            // In absolute mode the typed 2 is taken as centimetres and stored in points, and the
            // comparison uses three decimals.
            Child<TextBox>(horizontal, "tbValue").Text = "2";
            Assert.Equal(PositionType.Absolute, element.HorizontalPosition.PositionType);
            Assert.Equal(StampDefinition.ValueToPoints(Unit.Cm, 2), element.HorizontalPosition.Value, 3);
            // Showing another element's position leaves its type as it is.
            TextStampElement other = NewText();
            horizontal.Value = other.HorizontalPosition;
            Assert.Equal(PositionType.Percentage, other.HorizontalPosition.PositionType);
            horizontal.Value = element.HorizontalPosition;
            // Clicking the anchor button moves the anchor away from LeftTop.
            Invoke(Child<AnchorControl>(horizontal, "anchorControl"), "cmdButton_Click");
            Assert.NotEqual(Anchor.LeftTop, element.HorizontalPosition.Anchor);

            // The right option on the horizontal editor maps to RightBottom, and the centre option
            // on the vertical editor maps to Centered.
            Child<RadioButton>(Edit<ElementHorizontalPositionControl>(element), "rbRight").Checked = true;
            Assert.Equal(Anchor.RightBottom, element.HorizontalPosition.Anchor);
            Child<RadioButton>(Edit<ElementVerticalPositionControl>(element), "rbCenter").Checked = true;
            Assert.Equal(Anchor.Centered, element.VerticalPosition.Anchor);

            SizeControl size = Child<SizeControl>(Edit<ElementSizeControl>(element), "sizeControl");
            Child<RadioButton>(size, "rbPageRelative").Checked = true;
            // In page-relative mode the typed 40 is stored as the width without conversion.
            Child<TextBox>(size, "tbWidth").Text = "40";
            Assert.Equal(SizeType.PageRelative, element.SizeType);
            Assert.Equal(40, element.Width, 3);
            // Without an element, leaving the box loads nothing; an element shown before is no
            // longer listened to.
            Invoke(new SizeControl(), "tbWidth_LostFocus");
            size.Value = other;
            // Reads the stamp's private stampChanged delegate and checks that no handler in its
            // invocation list belongs to size.
            Delegate listeners = Child<Delegate>(element.StampDefinition, "stampChanged");
            Assert.DoesNotContain(listeners.GetInvocationList(), h => h.Target == size);
            ElementSimpleSizeControl simple = Edit<ElementSimpleSizeControl>(element);
            Child<RadioButton>(simple, "rbFitToWidth").Checked = true;
            Assert.Equal(SizeType.FitToWidth, element.SizeType);
            // When the simple size editor is bound to an element set to Absolute, the element
            // keeps Absolute instead of taking the editor's FitToWidth choice.
            other.SizeType = SizeType.Absolute;
            simple.CurrentElement = other;
            Assert.Equal(SizeType.Absolute, other.SizeType);

            VerticalMarginControl margin = Child<VerticalMarginControl>(Edit<ElementVerticalMarginControl>(element), "marginControl");
            Child<RadioButton>(margin, "rbRelative").Checked = true;
            // In relative mode the typed 7 is stored as a percentage value of 7, without
            // conversion.
            Child<TextBox>(margin, "tbValue").Text = "7";
            Assert.Equal(PositionType.Percentage, element.VerticalPosition.PositionType);
            Assert.Equal(7, element.VerticalPosition.Value, 3);
            // Showing a position does not round it to the two decimals shown.
            other.VerticalPosition.Value = 7.123456;
            margin.Value = other.VerticalPosition;
            Assert.Equal(7.123456, other.VerticalPosition.Value);

            ElementRotationControl rotation = Edit<ElementRotationControl>(element);
            Child<TrackBar>(rotation, "tbRotation").Value = 45;
            Assert.Equal(45, element.Rotation);
            // The vertical button sets the rotation to 90 whatever the track bar showed before,
            // here 45.
            Invoke(rotation, "cmdVertical_Click");
            Assert.Equal(90, element.Rotation);

            // Opacity is taken from the track bar as it is, so 30 is stored as 30.
            Child<TrackBar>(Edit<ElementOpacityControl>(element), "tbOpacity").Value = 30;
            Assert.Equal(30, element.Opacity);
        }

        [Fact]
        public void FrameLayerPagesAndContentAlignmentEditors()
        {
            TextStampElement element = NewText();
            ElementBorderControl border = Edit<ElementBorderControl>(element);
            // The border width and colour reach the element once the border box is checked.
            Child<CheckBox>(border, "cbBorder").Checked = true;
            Child<TrackBar>(border, "tbBorderWidth").Value = 5;
            Child<ColorPicker>(border, "cpBorder").Color = Color.Blue;
            Assert.Equal(5, element.BorderWidth);
            Assert.Equal(Color.Blue.ToArgb(), element.BorderColor.ToArgb());

            ElementBackgroundControl background = Edit<ElementBackgroundControl>(element);
            Child<CheckBox>(background, "cbBackground").Checked = true;
            Child<ColorPicker>(background, "cpBackground").Color = Color.Yellow;
            Assert.Equal(Color.Yellow.ToArgb(), element.BackgroundColor.ToArgb());

            LayerCombo layer = Child<LayerCombo>(Edit<ElementLayerControl>(element), "layerCombo");
            Child<RadioButton>(layer, "rbUnderlay").Checked = true;
            Assert.Equal(Layer.Underlay, element.Layer);

            PagesControl pages = Child<PagesControl>(Edit<ElementPagesControl>(element), "pagesControl");
            Child<RadioButton>(pages, "rbCustom").Checked = true;
            // A custom range is stored exactly as typed, "2-3". Choosing the odd-pages option
            // afterwards replaces the destination.
            Child<TextBox>(pages, "tbRange").Text = "2-3";
            Assert.Equal(Destination.Custom, element.Pages.Destination);
            Assert.Equal("2-3", element.Pages.Range);
            Child<RadioButton>(pages, "rbOdd").Checked = true;
            Assert.Equal(Destination.Odd, element.Pages.Destination);

            ContentAnchorSettings content = Child<ContentAnchorSettings>(Edit<ElementContentAlignmentControl>(element), "contentAnchorSettings");
            // Clicking the value label opens an AnchorDialog, and the loop keeps the last one it
            // finds among the open forms.
            Invoke(content, "lbValue_Click");
            AnchorDialog dialog = null;
            foreach (Form form in Application.OpenForms) dialog = form as AnchorDialog ?? dialog;
            // The bottom-right button sets both content anchors to RightBottom and closes or hides
            // the dialog.
            Child<Button>(dialog, "cmdBottomRight").PerformClick();
            Assert.Equal(Anchor.RightBottom, element.HorizontalContentAnchor);
            Assert.Equal(Anchor.RightBottom, element.VerticalContentAnchor);
            Assert.True(dialog.IsDisposed || !dialog.Visible);
        }
    }
}
