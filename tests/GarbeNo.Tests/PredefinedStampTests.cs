/*
 * Loads each predefined stamp listed by StampNames and stamps them one after another onto the same
 * two-page PDF.
 */
using System;
using System.IO;
using GarbeNo.Stamp.Core;
using GarbeNo.Stamp.Stamps;
using Xunit;

namespace GarbeNo.Tests
{
    public class PredefinedStampTests
    {
        [Fact]
        public void BothPredefinedStampsLoadAndStamp()
        {
            // Exactly these two names, in this order, must end in ".vstamp"; other resources are
            // filtered out first.
            string[] names = PredefinedStamps.StampNames;
            Assert.Equal(new[] { "GarbeNo.Stamp.Stamps.en.Draft.vstamp", "GarbeNo.Stamp.Stamps.en.PageNumbers.vstamp" },
                Array.FindAll(names, n => n.EndsWith(".vstamp")));
            string pdf = Helpers.MakePdf(Path.Combine(Helpers.TempDir(), "a.pdf"), 2);
            foreach (string name in names)
            {
                using (Stream stream = PredefinedStamps.GetStamp(name))
                {
                    StampDefinition stamp = StampDefinition.Load(stream);
                    Assert.NotEqual("", stamp.StampInformation.Description);
                    Helpers.Stamp(stamp, pdf);
                }
            }
            string[] pages = Helpers.PageTexts(pdf);
            Assert.Contains("Page 2 of 2", pages[1]);
            // Newlines are removed so the word matches even when pdftotext splits it across lines.
            Assert.Contains("Draft", pages[1].Replace("\n", ""));
        }
    }
}
