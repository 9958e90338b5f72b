// Replacement of the maker's IDS library (not served by any registry): string helpers, written from the calls in src/.
using System;
using System.Collections.Generic;
using System.IO;

namespace IDS
{
    public static class Str
    {
        public const string Empty = "";
        public const string SP = " ";
        public const string HASH = "#";
        public const string UnixNL = "\n";
        public static readonly string NL = Environment.NewLine;
        public static readonly string NLL = NL + NL;
        public static readonly char DSC = Path.DirectorySeparatorChar;
        public static readonly char ADSC = Path.AltDirectorySeparatorChar;
        public static readonly string DS = DSC.ToString();
        public static readonly string[] SepSP = { SP };
        /// <summary>
        /// Names of notes, collections and tags are compared without regard to case.
        /// </summary>
        public const StringComparison Case = StringComparison.OrdinalIgnoreCase;
        public const StringSplitOptions RemEmpty = StringSplitOptions.RemoveEmptyEntries;

        public static bool IsEmpty(string s) => string.IsNullOrEmpty(s);

        public static bool NotEmpty(string s) => !string.IsNullOrEmpty(s);

        public static string Join(params string[] parts) => string.Concat(parts);

        /// <summary>
        /// The text up to the first line break. False when the text is empty.
        /// </summary>
        public static bool GetFirstLine(string text, out string line)
        {
            line = Empty;
            if (IsEmpty(text)) { return false; }

            int end = text.IndexOfAny(new[] { '\r', '\n' });
            line = end < 0 ? text : text.Substring(0, end);
            return true;
        }

        /// <summary>
        /// Splits the text from startIndex on the separators, trims every part and drops the empty
        /// ones. True when parts remain.
        /// </summary>
        public static bool SplitTrim(string text, out List<string> parts, out int count, string[] separators, int startIndex)
        {
            parts = new List<string>();
            foreach (string part in text.Substring(startIndex).Split(separators, StringSplitOptions.None))
            {
                string trimmed = part.Trim();
                if (trimmed.Length > 0) { parts.Add(trimmed); }
            }

            return (count = parts.Count) > 0;
        }
    }
}
