/*
 * Accumulates generated script text line by line, adding tab indentation the first time each line
 * receives text. Callers set CurrentIndentationLevel before appending, and NewLine resets the line
 * so that the next append indents again. Every append method returns the builder, so calls can be
 * chained.
 */
using System;
using System.Text;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    public class ScriptBuilder
    {
        /// <summary>
        /// Read only when a line is first written to, so changing it in the middle of a line
        /// affects only the following lines.
        /// </summary>
        public int CurrentIndentationLevel;

        internal StringBuilder Builder { get; private set; }

        private bool _currentLineIndented;
        private int _lineCount = 0;

        #region Constructor

        public ScriptBuilder()
        {
            Builder = new StringBuilder();
        }

        #endregion

        #region Methods

        public ScriptBuilder NewLine()
        {
            Builder.Append(Environment.NewLine);
            _currentLineIndented = false;
            _lineCount++;
            return this;
        }

        private ScriptBuilder Indent()
        {
            // The flag keeps repeated appends on one line from adding indentation more than once.
            if (_currentLineIndented) return this;

            // For example, a level of 2 writes two tab characters before the first text on the
            // line.
            for (int i = 0; i < CurrentIndentationLevel; i++)
            {
                Builder.Append("\t");
            }
            _currentLineIndented = true;

            return this;
        }
        public ScriptBuilder AppendFormat(string format, params object[] p)
        {
            if (!_currentLineIndented) Indent();
            Builder.AppendFormat(format, p);
            return this;
        }

        public ScriptBuilder Append(string s)
        {
            if (!_currentLineIndented) Indent();
            Builder.Append(s);
            return this;
        }

        /// <summary>
        /// Writes the text on the current, indented line and then ends that line, so the next
        /// append is indented afresh.
        /// </summary>
        public ScriptBuilder AppendLine(string s)
        {
            if (!_currentLineIndented) Indent();
            Builder.Append(s);
            NewLine();
            return this;
        }

        public char LastChar
        {
            get
            {
                // Reads the final character written, including a newline; an empty builder throws
                // instead of returning a placeholder.
                if (Builder.Length > 0)
                {
                    return Builder[Builder.Length - 1];
                }
                throw new InvalidOperationException("No script has been appended");
            }
        }

        public override string ToString()
        {
            return Builder.ToString();
        }

        #endregion
    }
}
