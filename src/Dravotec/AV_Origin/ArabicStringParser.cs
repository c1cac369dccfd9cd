/*
 * Shapes Arabic text with ArabicFixer and then reverses the characters of each line in place. Line
 * breaks stay where they were, so the order of the lines is kept while each line's characters are
 * reversed.
 */
using ArabicSupport;

using System.Collections.Generic;
using System;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Helper classs that allows for Arabic text to be displayed correctly.
    /// </summary>
    public static class ArabicStringParser
    {
        public static string ParseString(string original)
        {
            return ReversePerLine(ArabicFixer.Fix(original));
        }

        public static string ReversePerLine(string s) {
            if (String.IsNullOrEmpty(s))
                return s;
            int counterComp = 0;
            // A leading carriage return is dropped from the output, and every newline index found
            // in s is shifted back by one to match the shorter array.
            if (s.StartsWith("\r"))
                counterComp++;

            string newLine = Environment.NewLine;
            List<int> newLineIndexes = new List<int>(s.AllIndexesOf(newLine));
            char[] chars = s.ToCharArray(counterComp, s.Length - counterComp);
            int start = 0;
            foreach (int newLineIndex in newLineIndexes) {
                int end = newLineIndex - counterComp;
                // Math.Max keeps the length from going negative when a newline starts right after
                // the dropped return. Example with "\n" as the newline: in "ab\ncd" the range
                // [0,2) is reversed to "ba" and start moves to 3, and the final reverse gives
                // "ba\ndc".
                Array.Reverse(chars, start, Math.Max(end, start) - start);
                start = end + newLine.Length;
            }
            Array.Reverse(chars, start, chars.Length - start);
            return new string(chars);
        }
    }
}
