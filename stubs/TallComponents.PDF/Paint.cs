// Stand-in for TallComponents.PDF (commercial, not available): colours, brushes, pens and password
// security, mapped onto PDFsharp's.
using System;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace TallComponents.PDF.Colors
{
    public class Color
    {
        private readonly System.Drawing.Color color;

        public Color(System.Drawing.Color color)
        {
            this.color = color;
        }

        public static implicit operator Color(System.Drawing.Color color)
        {
            return new Color(color);
        }

        /// <summary>The colour with its alpha multiplied by opacity (0 to 1).</summary>
        internal XColor ToXColor(double opacity)
        {
            return XColor.FromArgb((int)Math.Round(color.A * opacity), color.R, color.G, color.B);
        }
    }
}

namespace TallComponents.PDF.Brushes
{
    public class SolidBrush
    {
        public SolidBrush(Colors.Color color)
        {
            Color = color;
        }

        public Colors.Color Color { get; set; }
    }
}

namespace TallComponents.PDF.Pens
{
    public class Pen
    {
        public Pen(Colors.Color color, double width)
        {
            Color = color;
            Width = width;
        }

        public Colors.Color Color { get; set; }
        public double Width { get; set; }
    }
}

namespace TallComponents.PDF.Security
{
    /// <summary>
    /// Encrypts the written document: 128-bit RC4 when Strong, 40-bit otherwise. PDFsharp has no
    /// separate accessibility-extraction permission, so ExtractAccessibilityContents is kept but
    /// not written.
    /// </summary>
    public class PasswordSecurity
    {
        public string UserPassword { get; set; }
        public string OwnerPassword { get; set; }
        public bool Strong { get; set; }
        public bool Print { get; set; }
        public bool Change { get; set; }
        public bool Assembly { get; set; }
        public bool CopyExtract { get; set; }
        public bool ExtractAccessibilityContents { get; set; }
        public bool AuthorCommentsFormFields { get; set; }
        public bool FormFillSign { get; set; }

        internal void Apply(PdfDocument document)
        {
            string user = UserPassword ?? "";
            string owner = OwnerPassword ?? "";
            bool restricted = !(Print && Change && Assembly && CopyExtract && AuthorCommentsFormFields && FormFillSign);
            if (user.Length == 0 && owner.Length == 0 && !restricted)
            {
                document.SecurityHandler.SetEncryptionToNoneAndResetPasswords();
                return;
            }
            if (owner.Length == 0)
            {
                // Permissions only hold with an owner password: the user's, or one nobody knows.
                owner = user.Length > 0 ? user : Guid.NewGuid().ToString("N");
            }
            PdfSharp.Pdf.Security.PdfSecuritySettings settings = document.SecuritySettings;
            settings.UserPassword = user;
            settings.OwnerPassword = owner;
            settings.PermitPrint = Print;
            settings.PermitFullQualityPrint = Print;
            settings.PermitModifyDocument = Change;
            settings.PermitAssembleDocument = Assembly;
            settings.PermitExtractContent = CopyExtract;
            settings.PermitAnnotations = AuthorCommentsFormFields;
            settings.PermitFormsFill = FormFillSign;
            if (Strong)
            {
                document.SecurityHandler.SetEncryptionToV2With128Bits();
            }
            else
            {
                document.SecurityHandler.SetEncryptionToV1();
            }
        }
    }
}
