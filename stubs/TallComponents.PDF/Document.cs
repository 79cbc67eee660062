// Stand-in for TallComponents.PDF (commercial, not available): the document of
// TallComponents.PDF.ReaderControls, read, drawn on and written with PDFsharp.
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using TallComponents.PDF.Security;
using TallComponents.PDF.Shapes;

namespace TallComponents.PDF.ReaderControls
{
    public class Document
    {
        private PdfDocument pdf;
        private byte[] data;
        private bool encrypted;
        private PageCollection pages = new PageCollection();
        private DocumentProperties properties;

        public Document()
        {
        }

        public Document(BinaryReader reader)
        {
            MemoryStream buffer = new MemoryStream();
            reader.BaseStream.CopyTo(buffer);
            Load(buffer.ToArray(), "");
        }

        public void Open(Stream stream, string password)
        {
            MemoryStream buffer = new MemoryStream();
            stream.CopyTo(buffer);
            Load(buffer.ToArray(), password ?? "");
        }

        private void Load(byte[] bytes, string password)
        {
            try
            {
                pdf = PdfReader.Open(new MemoryStream(bytes), password, PdfDocumentOpenMode.Modify);
            }
            catch (PdfReaderException ex) when (ex.Message.IndexOf("owner password", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                // PDFsharp changes a protected file only when opened with its owner password; one
                // opened with its user password gets its pages and information in a new document.
                PdfDocument source = PdfReader.Open(new MemoryStream(bytes), password, PdfDocumentOpenMode.Import);
                pdf = new PdfDocument();
                foreach (PdfPage page in source.Pages)
                {
                    pdf.AddPage(page);
                }
                pdf.Info.Title = source.Info.Title;
                pdf.Info.Author = source.Info.Author;
                pdf.Info.Subject = source.Info.Subject;
                pdf.Info.Keywords = source.Info.Keywords;
            }
            catch (PdfReaderException ex) when (ex.Message.IndexOf("password", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                throw new WrongPasswordException(ex.Message, ex);
            }
            data = bytes;
            encrypted = pdf.SecuritySettings.IsEncrypted;
            pages = new PageCollection();
            for (int i = 0; i < pdf.Pages.Count; i++)
            {
                pages.Add(new Page(this, pdf.Pages[i], i));
            }
            properties = new DocumentProperties(pdf.Info);
        }

        /// <summary>Whether a document has been read.</summary>
        public bool HasDocument { get { return pdf != null; } }

        /// <summary>The bytes the document was read from, for drawing its pages elsewhere.</summary>
        internal byte[] Data { get { return data; } }

        public PageCollection Pages { get { return pages; } }

        public DocumentProperties DocumentInfo { get { return properties; } }

        /// <summary>Null writes the document unencrypted; a PasswordSecurity encrypts it.</summary>
        public PasswordSecurity Security { get; set; }

        /// <summary>
        /// Draws each page's Underlay shapes under its content and its Overlay shapes over it, then
        /// writes the whole document.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            foreach (Page page in pages)
            {
                Draw(page, page.Underlay, XGraphicsPdfPageOptions.Prepend);
                Draw(page, page.Overlay, XGraphicsPdfPageOptions.Append);
            }
            if (Security != null)
            {
                Security.Apply(pdf);
            }
            else if (encrypted)
            {
                pdf.SecurityHandler.SetEncryptionToNoneAndResetPasswords();
            }
            pdf.Save(writer.BaseStream, false);
            writer.Flush();
        }

        private static void Draw(Page page, ShapeCollection layer, XGraphicsPdfPageOptions options)
        {
            if (layer.Count == 0)
            {
                return;
            }
            using (XGraphics gfx = XGraphics.FromPdfPage(page.PdfPage, options))
            {
                // XGraphics measures downwards from the top of the media box; this turns it back
                // into the page's own PDF space, so shapes are placed as the PDF places them.
                gfx.MultiplyTransform(new XMatrix(1, 0, 0, -1, 0, page.PdfPage.MediaBox.Height));
                layer.Draw(gfx, 1.0, new XSize(page.Width, page.Height));
            }
        }

        public static bool PasswordRequired(BinaryReader reader)
        {
            bool required = false;
            try
            {
                PdfReader.Open(reader.BaseStream, PdfDocumentOpenMode.InformationOnly,
                    delegate(PdfPasswordProviderArgs args) { required = true; args.Abort = true; });
            }
            catch (PdfReaderException)
            {
            }
            return required;
        }
    }

    public class PageCollection : List<Page>
    {
    }

    /// <summary>The title, author, subject and keywords of a document.</summary>
    public class DocumentProperties
    {
        private readonly PdfDocumentInformation info;

        internal DocumentProperties(PdfDocumentInformation info)
        {
            this.info = info;
        }

        public string Title { get { return info.Title; } set { info.Title = value; } }
        public string Author { get { return info.Author; } set { info.Author = value; } }
        public string Subject { get { return info.Subject; } set { info.Subject = value; } }
        public string Keywords { get { return info.Keywords; } set { info.Keywords = value; } }
    }
}
