/*
 * Builds the catalogue of text placeholders a text stamp can expand by reflecting over its own
 * private static methods marked with TextVariableAttribute and wrapping each one as a
 * FormatVariable delegate inside a Variable. Each formatter receives an optional parameter string,
 * the text element and the current ProcessVariables, and returns the replacement text. That text
 * is a page counter, the current clock, part of the document's file path, or one of its metadata
 * fields. Variables flagged RequiresAllDocuments depend on totals taken over every document in the
 * run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace GarbeNo.Stamp.Core {
    public class TextVariables {
        /// <summary>
        /// Built once during type initialisation; the entries follow the order GetMethods returns,
        /// which .NET does not guarantee.
        /// </summary>
        internal static readonly Variable[] VARIABLES = InitVariables();

        /// <summary>
        /// Hands out a copy of the array, so callers cannot replace entries in the shared table;
        /// the Variable objects themselves are shared, but they only hold readonly fields.
        /// </summary>
        public static Variable[] Variables { get { return (Variable[]) VARIABLES.Clone(); } }

        private static Variable[] InitVariables() {
            List<Variable> result = new List<Variable>();
            // Only non-public static methods are inspected, so formatters must stay private or
            // internal and static; methods without the attribute are skipped.
            foreach (MethodInfo method in typeof(TextVariables).GetMethods(BindingFlags.NonPublic | BindingFlags.Static)) {
                object[] attributes = method.GetCustomAttributes(typeof(TextVariableAttribute), false);
                if (attributes.Length > 0) {
                    TextVariableAttribute attribute = (TextVariableAttribute) attributes[0];
                    string name = attribute.Name;
                    string text = attribute.Text;
                    // CreateDelegate throws if an attributed method's signature differs from
                    // FormatVariable, which would make initialisation of the whole class fail.
                    FormatVariable formatter = (FormatVariable)Delegate.CreateDelegate(typeof(FormatVariable), method);
                    result.Add(new Variable(name, text, formatter, attribute.RequiresAllDocuments));
                }
            }
            return result.ToArray();
        }

        [TextVariable("PageNo", "Page number")]
        static string FormatPageNo(string param, TextStampElement element, ProcessVariables vars) {
            // The parameter is an offset added to the index and defaults to 1: with PageIndex 0,
            // an empty parameter yields "1", while "10" yields "10".
            int add = Parse(param, 1);
            return (vars.PageIndex + add).ToString();
        }

        [TextVariable("TotalPageNo", "Page number of all documents", true)]
        static string FormatTotalPageNo(string param, TextStampElement element, ProcessVariables vars) {
            int add = Parse(param, 1);
            // Same offset rule as PageNo, applied to the page index counted across all documents.
            return (vars.TotalPageIndex + add).ToString();
        }
        
        [TextVariable("Pages", "Number of pages")]
        static string FormatPages(string param, TextStampElement element, ProcessVariables vars) {
            // Here the default offset is 0, so an empty parameter gives the plain count; "-1" on a
            // 5-page document gives "4".
            int add = Parse(param, 0);
            return (vars.PageCount + add).ToString();
        }
        
        [TextVariable("TotalPages", "Total number of pages", true)]
        static string FormatTotalPages(string param, TextStampElement element, ProcessVariables vars) {
            int add = Parse(param, 0);
            return (vars.TotalPageCount + add).ToString();
        }
        
        [TextVariable("Date", "Date")]
        static string FormatDate(string param, TextStampElement element, ProcessVariables vars) {
            // The date and time variables read the local clock on each call, format it for the
            // current culture and ignore the parameter, so pages stamped in one run can show
            // different values.
            return DateTime.Now.ToShortDateString();
        }
        
        [TextVariable("Time", "Time")]
        static string FormatTime(string param, TextStampElement element, ProcessVariables vars) {
            return DateTime.Now.ToShortTimeString();
        }

        [TextVariable("DateTime", "Date and time")]
        static string FormatDateTime(string param, TextStampElement element, ProcessVariables vars) {
            return DateTime.Now.ToString();
        }

        [TextVariable("Day", "Day")]
        static string FormatDay(string param, TextStampElement element, ProcessVariables vars) {
            return DateTime.Now.Day.ToString();
        }

        [TextVariable("Month", "Month")]
        static string FormatMonth(string param, TextStampElement element, ProcessVariables vars) {
            return DateTime.Now.Month.ToString();
        }

        [TextVariable("Year", "Year")]
        static string FormatYear(string param, TextStampElement element, ProcessVariables vars) {
            return DateTime.Now.Year.ToString();
        }

        [TextVariable("Hour", "Hour")]
        static string FormatHour(string param, TextStampElement element, ProcessVariables vars) {
            return DateTime.Now.Hour.ToString();
        }

        [TextVariable("Minute", "Minute")]
        static string FormatMinute(string param, TextStampElement element, ProcessVariables vars) {
            return DateTime.Now.Minute.ToString();
        }

        [TextVariable("Second", "Second")]
        static string FormatSecond(string param, TextStampElement element, ProcessVariables vars) {
            return DateTime.Now.Second.ToString();
        }
      
        [TextVariable("FileName", "Document filename")]
        static string FormatFileName(string param, TextStampElement element, ProcessVariables vars) {
            // The file variables return "?" when no document is attached to the variables.
            return vars.Document != null ? System.IO.Path.GetFileName(vars.Document.Path) : "?";
        }

        [TextVariable("FilePath", "Document full path")]
        static string FormatFilePath(string param, TextStampElement element, ProcessVariables vars) {
            return vars.Document != null ? (vars.Document.Path) : "?";
        }


        [TextVariable("FileNameOnly", "Document filename without extension")]
        static string FormatFileNameOnly(string param, TextStampElement element, ProcessVariables vars) {
           
			return vars.Document != null ? System.IO.Path.GetFileNameWithoutExtension(vars.Document.Path) : "?";
        }


        [TextVariable("Directory", "Document folder")]
        static string FormatDirectory(string param, TextStampElement element, ProcessVariables vars) {
			return vars.Document != null ? Path.GetDirectoryName(vars.Document.Path) : "?";
        }


        [TextVariable("Title", "Document title")]
        static string FormatTitle(string param, TextStampElement element, ProcessVariables vars) {
            // The metadata variables pass the stored value through unchanged and ignore the
            // parameter.
            return vars.Title;
        }

        [TextVariable("Author", "Document author")]
        static string FormatAuthor(string param, TextStampElement element, ProcessVariables vars) {
            return vars.Author;
        }
        
        [TextVariable("Subject", "Document subject")]
        static string FormatSubject(string param, TextStampElement element, ProcessVariables vars) {
            return vars.Subject;
        }

        [TextVariable("Keywords", "Document keywords")]
        static string FormatKeywords(string param, TextStampElement element, ProcessVariables vars) {
            return vars.Keywords;
        }

        /// <summary>
        /// Turns a parameter into an offset: an empty string, or text that int.Parse rejects such
        /// as "abc" or an out-of-range number, gives defaultValue; s must not be null, because its
        /// Length is read first.
        /// </summary>
        static int Parse(string s, int defaultValue) {
            if (s.Length > 0) {
                try {
                    return int.Parse(s);
                } catch (Exception) { }
            }
            return defaultValue;
        }
    }

    /// <summary>
    /// Immutable description of one placeholder: display name, description, upper-cased key and the
    /// formatter that produces its text.
    /// </summary>
    public class Variable {
        readonly string name, text, key;
        readonly FormatVariable formatter;
        readonly bool requiresAllDocuments;

        internal Variable(string name, string text, FormatVariable formatter, bool requiresAllDocuments) {
            this.name = name;
            this.text = text;
            // Key holds the name upper-cased, so "PageNo" becomes "PAGENO".
            this.key = name.ToUpper();
            this.formatter = formatter;
            this.requiresAllDocuments = requiresAllDocuments;
        }

        public string Name { get { return name; } }
        public string Description { get { return text; } }

        internal string Key { get { return key; } }
        internal FormatVariable Formatter { get { return formatter; } }
        public bool RequiresAllDocuments { get { return requiresAllDocuments; } }
    }

    /// <summary>
    /// Every attributed formatter method must match this signature exactly for InitVariables to
    /// bind it.
    /// </summary>
    delegate string FormatVariable(string param, TextStampElement element, ProcessVariables vars);

    /// <summary>
    /// Marks a formatter method with its placeholder name and description; InitVariables reads only
    /// the first instance on a method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    class TextVariableAttribute : Attribute {
        readonly string name, text;
        readonly bool requiresAllDocuments;

        /// <summary>
        /// The two-argument form leaves requiresAllDocuments false; only TotalPageNo and TotalPages
        /// pass true.
        /// </summary>
        public TextVariableAttribute(string name, string text) : this(name, text, false) {}
        public TextVariableAttribute(string name, string text, bool requiresAllDocuments) {
            this.name = name;
            this.text = text;
            this.requiresAllDocuments = requiresAllDocuments;
        }

        public string Name { get { return name; } }
        public string Text { get { return text; } }
        public bool RequiresAllDocuments { get { return requiresAllDocuments; } }
    }
}
