/*
 * Editing helpers for an AvalonEdit TextArea: finding the word around the caret, and adding or
 * removing // line comments on the caret line or on every line a selection touches. Word bounds
 * come from IsBreak, which treats whitespace, control characters and a fixed set of punctuation as
 * separators.
 */
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.Brix.Scripting;
using System;
using System.Collections.Generic;
using ICSharpCode.AvalonEdit.Editing;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    public static class TexEditorExtensions
    {
        /// <summary>
        /// Scans left from the character before the caret and right from the caret until a break
        /// character. E.g. in "foo.bar" with the caret at 5, start stops on '.' at 3 and end at the
        /// length 7, giving "bar" from offset 4. Returns false with an empty word when the caret
        /// sits between two breaks.
        /// </summary>
        public static bool FindWordOnCarret(this TextArea textArea, out int start, out int end, out string word)
        {
            end = textArea.Caret.Offset;
            start = end - 1;
            word = string.Empty;
            while (start >= 0 && !IsBreak(textArea.Document.GetCharAt(start)))
                start--;

            while (end < textArea.Document.TextLength && !IsBreak(textArea.Document.GetCharAt(end)))
                end++;

            if ((start = start + 1) < end)
            {
                word = textArea.Document.GetText(start, end - start);
                return true;
            }
            return false;
        }

        private static bool IsBreak(char chr)
        {
            if (char.IsWhiteSpace(chr) || char.IsControl(chr))
                return true;

            // Operators, brackets and quotes end a word too, so they never join an identifier.
            string breaks = " .\t\n\r*/-+,({[=]}):;?&%¤#\"!|§^¨~";

            for (int i = 0; i < breaks.Length; i++)
                if (breaks[i] == chr)
                    return true;
            return false;
        }

        public static void CommentSelected(this TextArea textArea)
        {
            if (textArea.Selection.IsEmpty)
            {
                var line = textArea.Document.GetLineByOffset(textArea.Caret.Offset);
                if (line != null)
                {
                    textArea.Document.Insert(line.Offset, "//");
                }
            }
            else
            {
                // Lines are visited from the last selected one upward, so inserting // never
                // shifts the offsets of lines still to come; the line holding EndOffset - 1 is the
                // last, so a selection ending at the start of a line leaves that line alone.
                foreach (var selection in textArea.Selection.Segments)
                {
                    int offset = selection.EndOffset - 1;
                    while (offset >= selection.StartOffset)
                    {
                        var line = textArea.Document.GetLineByOffset(offset);
                        if (line != null)
                        {
                            textArea.Document.Insert(line.Offset, "//");
                        }
                        // Moves to the last character of the previous line.
                        offset = line.Offset - 1;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the first // anywhere in each line, not only at its start; e.g. "a = 1; // x"
        /// becomes "a = 1;  x". Lines without // are left unchanged, and selections are walked
        /// bottom-up as in CommentSelected.
        /// </summary>
        public static void UncommentSelected(this TextArea textArea)
        {
            if (textArea.Selection.IsEmpty)
            {
                var line = textArea.Document.GetLineByOffset(textArea.Caret.Offset);
                int i = textArea.Document.GetText(line.Offset, line.Length).IndexOf("//");
                if (i >= 0)
                {
                    textArea.Document.Remove(line.Offset + i, 2);
                }
            }
            else
            {
                foreach (var selection in textArea.Selection.Segments)
                {
                    int offset = selection.EndOffset - 1;
                    while (offset >= selection.StartOffset)
                    {
                        var line = textArea.Document.GetLineByOffset(offset);
                        int i = textArea.Document.GetText(line.Offset, line.Length).IndexOf("//");
                        if (i >= 0)
                        {
                            textArea.Document.Remove(line.Offset + i, 2);
                        }
                        offset = line.Offset - 1;
                    }
                }
            }
        }
    }
}
