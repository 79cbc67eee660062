// Stand-in for TallComponents.PDF (commercial, not available): fonts. The 14 standard PDF fonts are
// drawn with the machine's DejaVu faces; TrueType fonts are embedded from their own files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using PdfSharp.Drawing;
using PdfSharp.Fonts;

namespace TallComponents.PDF.Fonts
{
    public class Font
    {
        public static readonly Font Courier = new Font("Courier", "DejaVuSansMono", false, false);
        public static readonly Font CourierBold = new Font("Courier-Bold", "DejaVuSansMono", true, false);
        public static readonly Font CourierOblique = new Font("Courier-Oblique", "DejaVuSansMono", false, true);
        public static readonly Font CourierBoldOblique = new Font("Courier-BoldOblique", "DejaVuSansMono", true, true);
        public static readonly Font Helvetica = new Font("Helvetica", "DejaVuSans", false, false);
        public static readonly Font HelveticaBold = new Font("Helvetica-Bold", "DejaVuSans", true, false);
        public static readonly Font HelveticaOblique = new Font("Helvetica-Oblique", "DejaVuSans", false, true);
        public static readonly Font HelveticaBoldOblique = new Font("Helvetica-BoldOblique", "DejaVuSans", true, true);
        public static readonly Font TimesRoman = new Font("Times-Roman", "DejaVuSerif", false, false);
        public static readonly Font TimesBold = new Font("Times-Bold", "DejaVuSerif", true, false);
        public static readonly Font TimesItalic = new Font("Times-Italic", "DejaVuSerif", false, true);
        public static readonly Font TimesBoldItalic = new Font("Times-BoldItalic", "DejaVuSerif", true, true);
        public static readonly Font Symbol = new Font("Symbol", "DejaVuSans", false, false);
        public static readonly Font ZapfDingbats = new Font("ZapfDingbats", "DejaVuSans", false, false);

        private readonly string name;
        private readonly string family;
        private readonly bool bold;
        private readonly bool italic;

        static Font()
        {
            GlobalFontSettings.FontResolver = Resolver.Instance;
        }

        private Font(string name, string family, bool bold, bool italic)
        {
            this.name = name;
            this.family = family;
            this.bold = bold;
            this.italic = italic;
        }

        public string Name { get { return name; } }

        public static Font TrueType(string path, string name)
        {
            return TrueType(File.ReadAllBytes(path), name);
        }

        public static Font TrueType(Stream stream, string name)
        {
            MemoryStream buffer = new MemoryStream();
            stream.CopyTo(buffer);
            return TrueType(buffer.ToArray(), name);
        }

        /// <summary>A collection (.ttc) gives the face whose full name is name.</summary>
        private static Font TrueType(byte[] data, string name)
        {
            List<int> faces = FaceOffsets(data);
            int face = faces[0];
            foreach (int offset in faces)
            {
                if (FaceName(data, offset) == name)
                {
                    face = offset;
                }
            }
            byte[] file = faces.Count > 1 || face != 0 ? ExtractFace(data, face) : data;
            return new Font(name, Resolver.Instance.Add(file), false, false);
        }

        /// <summary>The full name of each face in a TrueType file or collection.</summary>
        public static string[] GetTrueTypeFontNames(string path)
        {
            byte[] data = File.ReadAllBytes(path);
            List<string> names = new List<string>();
            foreach (int offset in FaceOffsets(data))
            {
                names.Add(FaceName(data, offset));
            }
            return names.ToArray();
        }

        internal XFont ToXFont(double size, bool bold, bool italic)
        {
            XFontStyleEx style = XFontStyleEx.Regular;
            if (bold || this.bold) style |= XFontStyleEx.Bold;
            if (italic || this.italic) style |= XFontStyleEx.Italic;
            return new XFont(family, size, style, new XPdfFontOptions(PdfSharp.Pdf.PdfFontEncoding.Unicode));
        }

        private static List<int> FaceOffsets(byte[] data)
        {
            List<int> offsets = new List<int>();
            if (Encoding.ASCII.GetString(data, 0, 4) == "ttcf")
            {
                int count = ReadInt(data, 8);
                for (int i = 0; i < count; i++)
                {
                    offsets.Add(ReadInt(data, 12 + 4 * i));
                }
            }
            else
            {
                offsets.Add(0);
            }
            return offsets;
        }

        /// <summary>The full name (name ID 4) from the face's name table.</summary>
        private static string FaceName(byte[] data, int face)
        {
            int table = FindTable(data, face, "name");
            int count = ReadUShort(data, table + 2);
            int strings = table + ReadUShort(data, table + 4);
            string fallback = null;
            for (int i = 0; i < count; i++)
            {
                int record = table + 6 + 12 * i;
                int platform = ReadUShort(data, record);
                int nameId = ReadUShort(data, record + 6);
                int length = ReadUShort(data, record + 8);
                int offset = strings + ReadUShort(data, record + 10);
                if (nameId != 4)
                {
                    continue;
                }
                if (platform == 3 || platform == 0)
                {
                    return Encoding.BigEndianUnicode.GetString(data, offset, length);
                }
                fallback = Encoding.ASCII.GetString(data, offset, length);
            }
            return fallback;
        }

        private static int FindTable(byte[] data, int face, string tag)
        {
            int tables = ReadUShort(data, face + 4);
            for (int i = 0; i < tables; i++)
            {
                int record = face + 12 + 16 * i;
                if (Encoding.ASCII.GetString(data, record, 4) == tag)
                {
                    return ReadInt(data, record + 8);
                }
            }
            throw new InvalidDataException("No " + tag + " table in font");
        }

        /// <summary>Copies one face of a collection into a TrueType file of its own.</summary>
        private static byte[] ExtractFace(byte[] data, int face)
        {
            int tables = ReadUShort(data, face + 4);
            int header = 12 + 16 * tables;
            MemoryStream output = new MemoryStream();
            output.Write(data, face, header);
            int[] offsets = new int[tables];
            for (int i = 0; i < tables; i++)
            {
                int record = face + 12 + 16 * i;
                offsets[i] = (int)output.Length;
                output.Write(data, ReadInt(data, record + 8), ReadInt(data, record + 12));
                while (output.Length % 4 != 0)
                {
                    output.WriteByte(0);
                }
            }
            byte[] file = output.ToArray();
            for (int i = 0; i < tables; i++)
            {
                int at = 12 + 16 * i + 8;
                file[at] = (byte)(offsets[i] >> 24);
                file[at + 1] = (byte)(offsets[i] >> 16);
                file[at + 2] = (byte)(offsets[i] >> 8);
                file[at + 3] = (byte)offsets[i];
            }
            return file;
        }

        private static int ReadInt(byte[] data, int at)
        {
            return (data[at] << 24) | (data[at + 1] << 16) | (data[at + 2] << 8) | data[at + 3];
        }

        private static int ReadUShort(byte[] data, int at)
        {
            return (data[at] << 8) | data[at + 1];
        }

        /// <summary>
        /// Gives PDFsharp the font files: DejaVu faces from the machine for the standard fonts, and
        /// the bytes of each TrueType font under a family name of its own.
        /// </summary>
        private class Resolver : IFontResolver
        {
            internal static readonly Resolver Instance = new Resolver();
            private const string FontFolder = "/usr/share/fonts/truetype/dejavu";
            private readonly Dictionary<string, byte[]> trueTypes = new Dictionary<string, byte[]>();

            internal string Add(byte[] file)
            {
                lock (trueTypes)
                {
                    string family = "TrueType" + trueTypes.Count;
                    trueTypes.Add(family, file);
                    return family;
                }
            }

            public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
            {
                lock (trueTypes)
                {
                    if (trueTypes.ContainsKey(familyName))
                    {
                        return new FontResolverInfo(familyName, bold, italic);
                    }
                }
                string suffix = bold ? "-Bold" : "";
                if (italic)
                {
                    suffix = (bold ? "-Bold" : "-") + (familyName == "DejaVuSerif" ? "Italic" : "Oblique");
                }
                if (suffix.Length > 0 && File.Exists(Path.Combine(FontFolder, familyName + suffix + ".ttf")))
                {
                    return new FontResolverInfo(familyName + suffix);
                }
                if (bold && File.Exists(Path.Combine(FontFolder, familyName + "-Bold.ttf")))
                {
                    return new FontResolverInfo(familyName + "-Bold", false, italic);
                }
                return new FontResolverInfo(familyName, bold, italic);
            }

            public byte[] GetFont(string faceName)
            {
                lock (trueTypes)
                {
                    byte[] file;
                    if (trueTypes.TryGetValue(faceName, out file))
                    {
                        return file;
                    }
                }
                return File.ReadAllBytes(Path.Combine(FontFolder, faceName + ".ttf"));
            }
        }
    }
}
