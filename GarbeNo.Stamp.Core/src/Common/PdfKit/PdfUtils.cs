#region Using directives

using System;
using System.IO;

using TallComponents.PDF.ReaderControls;

#endregion

namespace GarbeNo.Common.PdfKit
{
    /// <summary>
    /// Contains utility methods for PDF processing
    /// </summary>
    public class PdfUtils
    {
        /// <summary>
        /// Reads a PDF document from file into the provided stream
        /// </summary>
        /// <param name="output">the stream to read the document into</param>
        /// <param name="path">the path of the document to read</param>
        [Obsolete("Use ReadDocument(byte[]) instead")]
        public static void ReadDocument(MemoryStream output, string path)
        {
            // The stream is truncated first so that earlier content does not remain after the new
            // bytes.
            output.SetLength(0);

            using (FileStream input = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                byte[] buffer = new byte[4096];
                int read;
                while ((read = input.Read(buffer, 0, 4096)) > 0)
                {
                    output.Write(buffer, 0, read);
                }
            }
        }

        /// <summary>
        /// Reads the content of a file
        /// </summary>
        /// <param name="path">the path to the file</param>
        /// <returns>the content of the file</returns>
        public static byte[] ReadDocument(string path)
        {
            using (FileStream input = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                byte[] bytes = new byte[input.Length];
                // A single Read call is relied on to fill the whole buffer for a file stream.
                input.Read(bytes, 0, bytes.Length);

                return bytes;
            }
        }

        /// <summary>
        /// Checks whether a document requires a password
        /// </summary>
        /// <param name="path">the path to the document</param>
        /// <returns>true if and only if a password is required</returns>
        public static bool PasswordRequired(string path)
        {
            using (FileStream input = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                byte[] bytes = new byte[input.Length];
                input.Read(bytes, 0, bytes.Length);

                // The file is read fully into memory so the file handle is not tied to the
                // BinaryReader used by the check.
                return Document.PasswordRequired(new BinaryReader(new MemoryStream(bytes)));
            }
        }
    }
}
