/*
 * Treats null and "" as empty, and turns each literal backslash-n pair into the platform newline.
 */
using System;


namespace GarbeNo.Common.Util
{
    class StringUtil
    {
        internal static bool IsEmpty(string s)
        {
            return s == null || s == string.Empty;
        }
    
        internal static string FixNewline(string s) 
        {
            return s.Replace("\\n", Environment.NewLine);
        }
    }
}
