/*
 * Holds text as complete lines plus one pending partial line in _nextLine. Append adds to the
 * pending line, AppendLine closes it, and ToString(indent) writes the complete lines with
 * indentation. NewLine and Tab are static, so changing either affects every buffer and every
 * DcStringBuilder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GALDALOR.ShipRules.Common.Compiler
{
    public class TextLineBuffer
    {
        private static string _newLine = "\n";
        private static string _tab = "\t";
        private List<string> _lines = new List<string>();
        private StringBuilder _nextLine;

        public static string NewLine
        {
            get => _newLine;
            set => _newLine = value;
        }

        public static string Tab
        {
            get => TextLineBuffer._tab;
            set => TextLineBuffer._tab = value;
        }

        /// <summary>
        /// Repeats Tab indent times; zero or a negative count gives an empty string.
        /// </summary>
        public static string GetIndentString(int indent)
        {
            StringBuilder tempStr = new StringBuilder();
            for (int i = 0; i < indent; ++i)
            {
                tempStr.Append(_tab);
            }

            return tempStr.ToString();
        }

        public List<string> Lines
        {
            get => _lines;
            set => _lines = value;
        }

        /// <summary>
        /// Line breaks never split here: pieces between CR and LF are trimmed of tabs, CR and LF
        /// but not spaces, empty pieces are dropped, and the rest joined, so "a\n\tb" gives pending
        /// "ab".
        /// </summary>
        public void Append(String text)
        {
            if (_nextLine == null)
                _nextLine = new StringBuilder();

            foreach (String line in text.Split("\r\n".ToCharArray()))
            {
                String s = line.Trim("\t\r\n".ToCharArray());
                if (s.Length > 0)
                    _nextLine.Append(s);
            }
        }

        /// <summary>
        /// Own pending text is closed first; the other buffer's lines go through AppendLine and are
        /// trimmed, and its pending StringBuilder is then taken over by reference, not copied.
        /// </summary>
        public void Append(TextLineBuffer textLineBuffer)
        {
            if (_nextLine != null)
            {
                _lines.Add(_nextLine.ToString());
                _nextLine = null;
            }

            foreach (String line in textLineBuffer.Lines)
            {
                AppendLine(line);
            }

            _nextLine = textLineBuffer._nextLine;
        }

        /// <summary>
        /// Closes the pending line, or adds an empty line when none is pending.
        /// </summary>
        public void AppendLine()
        {
            if (_nextLine != null)
            {
                _lines.Add(_nextLine.ToString());
                _nextLine = null;
                return;
            }
            _lines.Add("");
        }

        /// <summary>
        /// Completes the pending text with this trimmed line: Append("x = ") then AppendLine(" 1;
        /// ") stores "x = 1;".
        /// </summary>
        public void AppendLine(String line)
        {
            if (_nextLine == null)
                _nextLine = new StringBuilder();

            line = line.Trim(" \t\n\r".ToCharArray());
            _nextLine.Append(line);
            _lines.Add(_nextLine.ToString());
            _nextLine = null;
        }

        /// <summary>
        /// The pending line is written last, with no indent and no NewLine.
        /// </summary>
        public String ToString(int ident)
        {
            var tempStr = new StringBuilder();

            foreach (String line in _lines)
            {
                tempStr.Append(GetIndentString(ident) + line + NewLine);
            }

            if (_nextLine != null)
                tempStr.Append(_nextLine);

            return tempStr.ToString();
        }

        public bool Contains(String text)
        {
            if (_nextLine != null && _nextLine.ToString().Contains(text))
                return true;

            return _lines.Any(line => line.Contains(text));
        }
    }
}
