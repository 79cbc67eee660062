using System;
using System.Collections.Generic;

using Microsoft.Win32;
using System.IO;

using TallComponents.PDF;
using TallComponents.PDF.Fonts;

namespace GarbeNo.Common.PdfKit
{
    /// <summary>
    /// Maps font descriptors to fonts
    /// </summary>
    public class FontMapper
    {
        #region Font Registry Key

        // registry path to true type fonts
        private const string FONTS_REG_KEY = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Fonts";
        /// <summary>
        /// Registry value names for TrueType fonts end with this suffix; stripping it yields the
        /// name used as a lookup key, so "Arial (TrueType)" becomes "Arial".
        /// </summary>
        private const string TRUE_TYPE_FONT_POSTFIX = " (TrueType)";

        #endregion

        // stores a reference to all Pdf supplied fonts
        private static readonly Dictionary<string, Font> pdfFonts = LoadPdfFonts();
        /// <summary>
        /// Reverse map of pdfFonts, built once at type load; it relies on each standard font object
        /// appearing only once in pdfFonts, since a repeated value would make Dictionary.Add throw.
        /// </summary>
        private static readonly Dictionary<Font, string> pdfFontNames = GetFontNames(pdfFonts);

        // stores a reference to non-embedded true type fonts
        private static readonly Dictionary<string, Font> ttfFonts = new Dictionary<string, Font>();

        // a list of Pdf Font names
        public static string[] PdfFontNames
        {
            get
            {
                // A copy is returned so callers cannot change the shared dictionary through the
                // array.
                ICollection<string> collection = pdfFonts.Keys;
                string[] names = new string[collection.Count];
                collection.CopyTo(names, 0);
                return names;
            }
        }

        // a list of Pdf Fonts
        public static Font[] PdfFonts
        {
            get
            {
                ICollection<Font> collection = pdfFonts.Values;
                Font[] fonts = new Font[collection.Count];
                collection.CopyTo(fonts, 0);
                return fonts;
            }
        }

        // is the font descriptor one of our internal PdfFonts
        public static bool IsPdfFont(string name)
        {
            return pdfFonts.ContainsKey(name);
        }

        // returns a sorted array of the true type font names
        // registered on the machine
        public static string[] InstalledTrueTypeFontNames
        {
            get
            {
                List<string> names = new List<string>();

                using (RegistryKey machineKey = Registry.LocalMachine)
                {
                    using (RegistryKey fonts = machineKey.OpenSubKey(FONTS_REG_KEY))
                    {

                        // This throws if the Fonts key is missing, because OpenSubKey then returns
                        // null.
                        foreach (string valueName in fonts.GetValueNames())
                        {
                            if (valueName.EndsWith(TRUE_TYPE_FONT_POSTFIX) == true)
                            {
                                // The suffix is removed so the listed names match what
                                // GetTrueTypePath expects as input.
                                names.Add(valueName.Substring(0, valueName.Length - TRUE_TYPE_FONT_POSTFIX.Length));
                            }
                        }
                    }
                }

                names.Sort();

                return names.ToArray();
            }
        }

        // gets the font name of a PDf Font
        public static string GetFontName(TallComponents.PDF.Fonts.Font font)
        {
            string name;
            // Standard fonts map back to their friendly key, such as "Helvetica Bold"; any other
            // font falls back to its own Name.
            if (pdfFontNames.TryGetValue(font, out name) == true)
            {
                return name;
            }

            return font.Name;
        }
        
        /// <summary>
        /// Gets the path to the true type font file or null if it could not be resolved
        /// </summary>
        /// <param name="name">the descriptor of the true type font</param>
        /// <returns>the path to the true type font file</returns>
        public static string GetFontPath(string name)
        {
            return GetFontPath(name, WindowsFontFolder);
        }

        /// <summary>
        /// Gets the path to the true type font file or null if it could not be resolved
        /// </summary>
        /// <param name="name">the descriptor of the true type font</param>
        /// <param name="fontFolder">the folder to search for fonts, not including sub-directories</param>
        /// <returns>the path to the true type font file</returns>
        public static string GetFontPath(string name, string fontFolder)
        {
            // Standard PDF fonts have no file on disk, so they never resolve to a path.
            if (IsPdfFont(name) == true)
            {
                return null;
            }

            // first check registry
            string path = GetTrueTypePath(name);
            if (path != null)
            {
                return path;
            }

            // then look inside ttc collections
            path = GetFontInCollections(name, fontFolder);
            if (path != null)
            {
                return path;
            }

            return null;
        }

        /// <summary>
        /// Gets the font for the font name - tries to create on the basis of a font file - 
        /// and defaults to Helvetica if it cannot find the font file
        /// </summary>
        /// <param name="name">the font name</param>
        /// <returns>the created font</returns>
        public static TallComponents.PDF.Fonts.Font GetFont(string name)
        {
            // The standard fonts are checked first, then previously loaded TrueType fonts, so each
            // font file is loaded at most once per name.
            Font font = GetCachedFont(name);

            if (font != null)
            {
                return font;
            }

            string path = GetTrueTypePath(name);
            if (path != null)
            {
                // we found the path in the registry
                try
                {
                    // A font file that cannot be loaded is skipped silently and the search moves
                    // on to the .ttc collections.
                    font = Font.TrueType(path, name);
                    if (font != null)
                    {
                        AddCachedFont(name, font);
                        return font;
                    }
                }
                catch
                {
                    // no op
                }
            }

            path = GetFontInCollections(name, WindowsFontFolder);
            if (path != null)
            {
                try
                {
                    font = Font.TrueType(path, name);
                    if (font != null)
                    {
                        AddCachedFont(name, font);
                        return font;
                    }
                }
                catch
                {
                    // no op
                }
            }

            // This fallback is returned without being cached, so an unresolved name is searched
            // again on every call.
            return Font.Helvetica;
        }

        // returns a cached font if it was previously created - else null
        private static Font GetCachedFont(string name)
        {
            Font font = null;
            // pdfFonts is only read after static initialisation and needs no lock; ttfFonts grows
            // at runtime and is always accessed under its own lock.
            if (pdfFonts.TryGetValue(name, out font) == false)
            {
                lock (ttfFonts)
                {
                    if (ttfFonts.TryGetValue(name, out font) == true)
                    {
                        return font;
                    }
                }

                return null;
            }

            else
            {
                return font;
            }
        }

        // adds the font to the cache of fonts
        private static void AddCachedFont(string name, Font font)
        {
            lock (ttfFonts)
            {
                // When two threads load the same font, the first one stored wins and the later one
                // is dropped instead of making Add throw.
                if (ttfFonts.ContainsKey(name) == false)
                {
                    ttfFonts.Add(name, font);
                }
            }
        }

        // loads the Pdf Fonts
        private static Dictionary<string, TallComponents.PDF.Fonts.Font> LoadPdfFonts()
        {
            Dictionary<string, Font> fonts = new Dictionary<string,Font>();

            // These keys are the names callers pass in and the names shown to users; GetFontName
            // returns them for the matching font objects.
            fonts.Add("Courier", TallComponents.PDF.Fonts.Font.Courier);
            fonts.Add("Courier Bold", TallComponents.PDF.Fonts.Font.CourierBold);
            fonts.Add("Courier Italic", TallComponents.PDF.Fonts.Font.CourierOblique);
            fonts.Add("Courier Bold Italic", TallComponents.PDF.Fonts.Font.CourierBoldOblique);

            fonts.Add("Helvetica", TallComponents.PDF.Fonts.Font.Helvetica);
            fonts.Add("Helvetica Bold", TallComponents.PDF.Fonts.Font.HelveticaBold);
            fonts.Add("Helvetica Italic", TallComponents.PDF.Fonts.Font.HelveticaOblique);
            fonts.Add("Helvetica Bold Italic", TallComponents.PDF.Fonts.Font.HelveticaBoldOblique);

            fonts.Add("Symbol", TallComponents.PDF.Fonts.Font.Symbol);

            fonts.Add("TimesRoman", TallComponents.PDF.Fonts.Font.TimesRoman);
            fonts.Add("TimesRoman Bold", TallComponents.PDF.Fonts.Font.TimesBold);
            fonts.Add("TimesRoman Italic", TallComponents.PDF.Fonts.Font.TimesItalic);
            fonts.Add("TimesRoman Bold Italic", TallComponents.PDF.Fonts.Font.TimesBoldItalic);

            fonts.Add("ZapfDingbats", TallComponents.PDF.Fonts.Font.ZapfDingbats);

            return fonts;
        }

        // returns the path to the true type font - or null if it cannot
        // find that font
        private static string GetTrueTypePath(string fontName)
        {
            // font name
            string name = fontName + TRUE_TYPE_FONT_POSTFIX;

            // The base key is closed straight after opening the subkey, which stays usable on its
            // own; a missing Fonts key makes GetValue below throw.
            RegistryKey machine = Registry.LocalMachine;
            RegistryKey fonts = machine.OpenSubKey(FONTS_REG_KEY);
            machine.Close();

            object value = fonts.GetValue(name);
            fonts.Close();

            if (value != null)
            {
                // Only string values are accepted; any other registry value type is treated as not
                // found.
                string fontPath = value as string;
                if (fontPath != null)
                {

                    return GetFullPath(fontPath);
                }
            }

            return null;
        }

        // searches for the specified font in the ttc collections
        // of the font folder
        private static string GetFontInCollections(string name, string fontFolder)
        {
            // Only the top level of the folder is searched; a missing folder makes GetFiles throw.
            string[] ttcFiles = Directory.GetFiles(
                fontFolder, "*.ttc");

            foreach (string fileName in ttcFiles)
            {
                try
                {
                    // Collections that fail to enumerate are skipped. The name comparison is exact
                    // and case-sensitive.
                    string[] ttcNames = Font.GetTrueTypeFontNames(fileName);
                    foreach (string ttcName in ttcNames)
                    {
                        if (ttcName == name)
                        {
                            return fileName;
                        }
                    }
                }

                catch
                {
                    // no op - just go on to next
                }
            }

            return null;
        }

        // checks and fixes a font path for validity
        private static string GetFullPath(string fontPath)
        {
            // Registry font entries often hold only the file name, so relative paths are resolved
            // against the Windows font folder.
            if (Path.IsPathRooted(fontPath) == false)
            {
                // path is in font folder
                fontPath = Path.Combine(WindowsFontFolder, fontPath);
            }

            if (File.Exists(fontPath) == true)
            {
                return fontPath;
            }

            return null;
        }

        // gets the windows font folder
        private static string WindowsFontFolder
        {
            get
            {
                // C:\Windows\Fonts on Windows.
                return Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
            }
        }

        // gets the Pdf font names
        private static Dictionary<Font, string> GetFontNames(Dictionary<string, Font> fonts)
        {
            Dictionary<Font, string> names = new Dictionary<Font,string>();
            foreach (KeyValuePair<string, Font> kv in fonts)
            {
                names.Add(kv.Value, kv.Key);
            }

            return names;
        }
    }
}
