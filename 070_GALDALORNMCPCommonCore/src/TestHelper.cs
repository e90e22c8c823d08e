using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace GALDALOR.NMCP.Common.Core
{
    /// <summary>
    /// For Test
    /// </summary>
    public static class TestHelper
    {
        /// <summary>
        /// Is the two doubles similar?
        /// </summary>
        /// <param name="a">A doubles</param>
        /// <param name="b">B doubles</param>
        /// <returns>If two doubles similar,return true else return false</returns>
        public static bool IsClose(double a, double b)
        {
            // Relative test: when a is 0, the ratio becomes 0/b, which is 0 for a nonzero b;
            // equal values, such as two zeros, are close; e.g. 100 and 100.05 give ratio 1.0005,
            // which is close.
            if (a == b)
                return true;
            var ratio = a != 0 ? b / a : a / b;
            if (Math.Abs(1 - ratio) < 0.001)
                return true;
            return false;
        }

        /// <summary>
        /// Is the two large numbers similar?
        /// </summary>
        /// <param name="a">A number</param>
        /// <param name="b">B number</param>
        /// <returns> If two large numbers similar,return true else return false</returns>
        public static bool IsCloseForLargeNumber(double a, double b)
        {
            // Same ratio as IsClose but with a 3% tolerance; e.g. 1000 and 1025 give ratio 1.025,
            // which is close.
            if (a == b)
                return true;
            var ratio = a != 0 ? b / a : a / b;
            if (Math.Abs(1 - ratio) < 0.03)
                return true;
            return false;
        }

        /// <summary>
        /// File Compare
        /// </summary>
        /// <param name="file1">file1 path</param>
        /// <param name="file2">file2 path</param>
        /// <returns>If two files are same,return true else return false</returns>
        public static bool FileCompare(string file1, string file2)
        {
            // Identical path strings count as equal without opening the files; paths that differ
            // but point to the same file are still read.
            if (file1 == file2)
            {
                return true;
            }

            var fileStream1 = new FileStream(file1, FileMode.Open, FileAccess.Read);
            var fileStream2 = new FileStream(file2, FileMode.Open, FileAccess.Read);
            // Files of different length can never match, so the byte loop is skipped.
            if (fileStream1.Length != fileStream2.Length)
            {
                fileStream1.Close();
                fileStream2.Close();
                return false;
            }
            int file1Byte;
            int file2Byte;
            // Loop stops at the first differing byte or at end of file (-1); equal lengths mean
            // both reach -1 together when the files are equal.
            do
            {
                file1Byte = fileStream1.ReadByte();
                file2Byte = fileStream2.ReadByte();
            }
            while ((file1Byte == file2Byte) && (file1Byte != -1));
            fileStream1.Close();
            fileStream2.Close();
            return (file1Byte - file2Byte) == 0;
        }

        /// <summary>
        /// Compares the file.
        /// </summary>
        /// <param name="file1">The file1.</param>
        /// <param name="file2">The file2.</param>
        /// <param name="ignoreBlankLines">if set to <c>true</c> [ignore blank lines].</param>
        /// <param name="ignoreBlankSpace">if set to <c>true</c> [ignore blank space].</param>
        /// <returns> bool .</returns>
        public static bool FileCompare(string file1, string file2, bool ignoreBlankLines, bool ignoreBlankSpace,
            bool ignoreNumberDecimalSeparator = true)
        {
            if (file1 == file2)
            {
                return true;
            }

            // A missing file gives false instead of an exception.
            if (!File.Exists(file1) || !File.Exists(file2))
            {
                return false;
            }

            var lines1 = File.ReadAllLines(file1);
            var lines2 = File.ReadAllLines(file2);

            return StringArrayCompare(lines1, lines2, ignoreBlankLines, ignoreBlankSpace, ignoreNumberDecimalSeparator);
        }

        /// <summary>
        /// Compares the string.
        /// </summary>
        /// <param name="str1">The string1.</param>
        /// <param name="str2">The string2.</param>
        /// <param name="ignoreBlankLines">if set to <c>true</c> [ignore blank lines].</param>
        /// <param name="ignoreBlankSpace">if set to <c>true</c> [ignore blank space].</param>
        /// <param name="ignoreNumberDecimalSeparator">if ignore decimal separator</param>
        /// <returns> bool .</returns>
        public static bool StringCompare(string str1, string str2, bool ignoreBlankLines, bool ignoreBlankSpace,
            bool ignoreNumberDecimalSeparator = true)
        {
            // Empty or null input always compares unequal, even when both are empty.
            if (string.IsNullOrEmpty(str1) || string.IsNullOrEmpty(str2))
            {
                return false;
            }
            var lines1 = SplitString(str1);
            var lines2 = SplitString(str2);
            return StringArrayCompare(lines1, lines2, ignoreBlankLines, ignoreBlankSpace, ignoreNumberDecimalSeparator);
        }

        /// <summary>
        /// Compares all the substring values of the string.
        /// </summary>
        /// <param name="str1">The string1.</param>
        /// <param name="str2">The string2.</param>
        /// <param name="ignoreBlankLines">if set to <c>true</c> [ignore blank lines].</param>
        /// <param name="ignoreBlankSpace">if set to <c>true</c> [ignore blank space].</param>
        /// <param name="ignoreNumberDecimalSeparator">if ignore decimal separator</param>
        /// <returns> bool .</returns>
        public static bool StringCompareSubstringValues(string str1, string str2, bool ignoreBlankLines,
            bool ignoreBlankSpace, bool ignoreNumberDecimalSeparator = true)
        {
            if (string.IsNullOrEmpty(str1) || string.IsNullOrEmpty(str2))
            {
                return false;
            }
            var lines1 = SplitString(str1);
            var lines2 = SplitString(str2);
            return StringArrayCompareSubstringValues(lines1, lines2, ignoreBlankLines, ignoreBlankSpace,
                ignoreNumberDecimalSeparator);
        }

        /// <summary>
        ///  Is the file2 within the file1?
        /// </summary>
        /// <param name="file1">file1 path</param>
        /// <param name="file2">file1 path</param>
        /// <param name="ignoreBlankLines">whether ignore blank lines</param>
        /// <param name="ignoreBlankSpace">whether ignore blank space</param>
        /// <param name="ignoreNumberDecimalSeparator">if ignore decimal separator</param>
        /// <returns>If file 2 is within the file 1,return true else return false</returns>
        public static bool FileContain(string file1, string file2, bool ignoreBlankLines, bool ignoreBlankSpace
            , bool ignoreNumberDecimalSeparator = true)
        {
            if (file1 == file2)
            {
                return true;
            }

            if (!File.Exists(file1) || !File.Exists(file2))
            {
                return false;
            }

            var lines1 = File.ReadAllLines(file1);
            var lines2 = File.ReadAllLines(file2);

            return StringArrayContain(lines1, lines2, ignoreBlankLines, ignoreBlankSpace, ignoreNumberDecimalSeparator);
        }

        public static bool StringContain(string str1, string str2, bool ignoreBlankLines, bool ignoreBlankSpace,
            bool ignoreNumberDecimalSeparator = true)
        {
            if (string.IsNullOrEmpty(str1) || string.IsNullOrEmpty(str2))
            {
                return false;
            }

            var lines1 = SplitString(str1);
            var lines2 = SplitString(str2);
            return StringArrayContain(lines1, lines2, ignoreBlankLines, ignoreBlankSpace,
                ignoreNumberDecimalSeparator);
        }

        /// <summary>
        /// Are all the strings of the two arrays the same?
        /// </summary>
        /// <param name="strings1">String array1</param>
        /// <param name="strings2">String array2</param>
        /// <param name="ignoreBlankLines">whether ignore blank lines</param>
        /// <param name="ignoreBlankSpace">whether ignore blank space</param>
        /// <param name="ignoreNumberDecimalSeparator">if ignore decimal separator</param>
        /// <returns>If all the strings of the two arrays are the same,return true else return false</returns>
        public static bool StringArrayCompare(string[] strings1, string[] strings2, bool ignoreBlankLines,
            bool ignoreBlankSpace, bool ignoreNumberDecimalSeparator = true)
        {
            if (strings1 == null || strings2 == null)
            {
                return false;
            }
            // Both sides are normalized the same way before the line-by-line ordinal comparison.
            var validStrings1 = ReadAllValidStrings(strings1, ignoreBlankLines, ignoreBlankSpace, ignoreNumberDecimalSeparator);
            var validStrings2 = ReadAllValidStrings(strings2, ignoreBlankLines, ignoreBlankSpace, ignoreNumberDecimalSeparator);
            return validStrings1.Length == validStrings2.Length && !validStrings1.Where((t, i) => t != validStrings2[i]).Any();
        }

        /// <summary>
        /// Are all the strings of the two string lists the same?
        /// </summary>
        /// <param name="strList1">the first string list</param>
        /// <param name="strList2">the second string list</param>
        /// <returns>True if all the strings of the two string lists the same</returns>
        public static bool StringListCompare(List<string> strList1, List<string> strList2)
        {
            if (strList1 == null || strList2 == null)
            {
                return false;
            }

            return strList1.Count == strList2.Count && !strList1.Where((t, i) => t != strList2[i]).Any();
        }

        /// <summary>
        /// Compares all the substring values if they are the same between the two arrays.
        /// </summary>
        /// <param name="strings1">The strings1.</param>
        /// <param name="strings2">The strings2.</param>
        /// <param name="ignoreBlankLines">if set to <c>true</c> [ignore blank lines].</param>
        /// <param name="ignoreBlankSpace">if set to <c>true</c> [ignore blank space].</param>
        /// <param name="ignoreNumberDecimalSeparator">if set to <c>true</c> [ignore number decimal separator].</param>
        /// <returns><c>true</c> if all the strings of the two arrays the same, <c>false</c> otherwise.</returns>
        public static bool StringArrayCompareSubstringValues(string[] strings1, string[] strings2, bool ignoreBlankLines,
            bool ignoreBlankSpace, bool ignoreNumberDecimalSeparator = true)
        {
            if (strings1 == null || strings2 == null)
            {
                return false;
            }
            var validStrings1 = ReadAllValidStrings(strings1, ignoreBlankLines, ignoreBlankSpace, ignoreNumberDecimalSeparator);
            var validStrings2 = ReadAllValidStrings(strings2, ignoreBlankLines, ignoreBlankSpace, ignoreNumberDecimalSeparator);
            if (validStrings1.Length != validStrings2.Length)
                return false;

            for (var i = 0; i < validStrings1.Length; ++i)
            {
                if (!CompareAllSubstringValues(validStrings1[i], validStrings2[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Compares all the substring values if they are the same between the two strings.
        /// </summary>
        /// <param name="str1">The str1.</param>
        /// <param name="str2">The str2.</param>
        /// <returns><c>true</c> if all the substring value of the two string the same, <c>false</c> otherwise.</returns>
        private static bool CompareAllSubstringValues(string str1, string str2)
        {
            if (string.IsNullOrEmpty(str1) || string.IsNullOrEmpty(str2))
            {
                return false;
            }

            // Splits on single spaces only, so runs of spaces produce empty tokens unless blank
            // space was merged first.
            var strArray1 = str1.Split(new[] { " " }, StringSplitOptions.None);
            var strArray2 = str2.Split(new[] { " " }, StringSplitOptions.None);

            if (strArray1.Length != strArray2.Length)
                return false;

            for (var i = 0; i < strArray1.Length; i++)
            {
                double value1, value2;
                // Tokens parsed as numbers under the current culture compare by value, so "1.0"
                // equals "1"; other tokens must match exactly.
                if (double.TryParse(strArray1[i], out value1) && double.TryParse(strArray2[i], out value2))
                {
                    if (value1 != value2)
                    {
                        return false;
                    }
                }
                else
                {
                    if (strArray1[i] != strArray2[i])
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Is the second string array an element of the first string array?
        /// </summary>
        /// <param name="strings1">String array1</param>
        /// <param name="strings2">String array2</param>
        /// <param name="ignoreBlankLines">whether ignore blank lines</param>
        /// <param name="ignoreBlankSpace">whether ignore blank space</param>
        /// <param name="ignoreNumberDecimalSeparator">if set to <c>true</c> [ignore number decimal separator].</param>
        /// <returns>If the second string array is an element of the first string array,return true else return false</returns>
        public static bool StringArrayContain(string[] strings1, string[] strings2, bool ignoreBlankLines,
            bool ignoreBlankSpace, bool ignoreNumberDecimalSeparator = true)
        {
            if (strings1 == null || strings2 == null)
            {
                return false;
            }
            var validStrings1 = ReadAllValidStrings(strings1, ignoreBlankLines, ignoreBlankSpace, ignoreNumberDecimalSeparator);
            var validStrings2 = ReadAllValidStrings(strings2, ignoreBlankLines, ignoreBlankSpace, ignoreNumberDecimalSeparator);
            // An empty second array is contained in anything.
            if (validStrings2.Length == 0)
            {
                return true;
            }

            if (validStrings1.Length >= validStrings2.Length && validStrings1.Contains(validStrings2[0]))
            {
                // Every occurrence of the first line is tried as the start of the block.
                var index = validStrings1.ToList().IndexOf(validStrings2[0]);
                while (index >= 0 && index + validStrings2.Length <= validStrings1.Length)
                {
                    if (!validStrings2.Where((t, i) => t != validStrings1[index + i]).Any())
                    {
                        return true;
                    }
                    index = Array.IndexOf(validStrings1, validStrings2[0], index + 1);
                }
                return false;
            }

            return false;
        }
        /// <summary>
        /// Read all valid strings.
        /// </summary>
        /// <param name="strings">Strings.</param>
        /// <param name="ignoreBlankLines">if set to <c>true</c> [ignore blank lines].</param>
        /// <param name="ignoreBlankSpace">if set to <c>true</c> [ignore blank space].</param>
        /// <param name="ignoreNumberDecimalSeparator">if set to <c>true</c> [ignore number decimal separator].</param>
        /// <returns>Readed valid strings.</returns>
        private static string[] ReadAllValidStrings(IEnumerable<string> strings, bool ignoreBlankLines, bool ignoreBlankSpace, bool ignoreNumberDecimalSeparator)
        {
            var lines = strings.ToList();
            if (ignoreBlankLines)
            {
                DeleteBlankLines(ref lines);
            }

            if (ignoreBlankSpace)
            {
                DeleteBlankSpaces(ref lines);
            }

            // Decimal separator normalization runs last and replaces every '.' or ',' in the line,
            // including in non-numeric text, toward the current culture's separator.
            if (ignoreNumberDecimalSeparator)
            {
                CheckNumberDecimalSeparator(ref lines);
            }

            return lines.ToArray();
        }

        /// <summary>
        /// Split string to array.(split by "\r\n" or "\n").
        /// </summary>
        /// <param name="str">The string will be split.</param>
        /// <returns>The string array.</returns>
        private static string[] SplitString(string str)
        {
            // Splits on CRLF or LF so files from either platform compare the same; empty input
            // yields null.
            return !string.IsNullOrEmpty(str) && str.Length > 0 ? str.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None) : null;
        }

        /// <summary>
        /// delete blank lines.
        /// </summary>
        /// <param name="lines">lines.</param>
        private static void DeleteBlankLines(ref List<string> lines)
        {
            if (lines == null)
            {
                return;
            }

            // IsNullOrWhiteSpace already covers empty strings, so lines of only whitespace are
            // dropped too.
            lines = lines.Where(i => !string.IsNullOrEmpty(i) && !string.IsNullOrWhiteSpace(i)).ToList();
        }

        private static void DeleteBlankSpaces(ref List<string> lines)
        {
            if (lines == null)
            {
                return;
            }

            var linesAfter = new List<string>();
            foreach (var allString in lines)
            {
                var mergedLine = MergeSpace(allString);
                linesAfter.Add(mergedLine);
            }

            // The list is changed in place, so the caller's list object is rewritten rather than
            // replaced.
            lines.Clear();
            linesAfter.ForEach(lines.Add);
        }

        private static void CheckNumberDecimalSeparator(ref List<string> lines)
        {
            if (lines == null)
            {
                return;
            }

            if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
            {
                for (var i = 0; i < lines.Count; i++)
                {
                    lines[i] = lines[i].Replace(".", ",");
                }
                return;
            }

            if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
            {
                for (var i = 0; i < lines.Count; i++)
                {
                    lines[i] = lines[i].Replace(",", ".");
                }
            }
        }

        private static string MergeSpace(string str)
        {
            if (!string.IsNullOrEmpty(str) && str.Length > 0)
            {
                // Trims the ends and collapses any whitespace run into one space; e.g. "  a \t b "
                // becomes "a b".
                str = new Regex("[\\s]+").Replace(str.Trim(), " ");
            }

            return str;
        }
    }
}
