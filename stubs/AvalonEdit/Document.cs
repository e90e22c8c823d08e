// Stand-in for AvalonEdit's text document (AvalonEdit is not served by a registry for net48 here):
// a plain string buffer with only the members the script editor parts call.
using System;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>A range of the document text.</summary>
    public interface ISegment
    {
        int Offset { get; }
        int Length { get; }
        int EndOffset { get; }
    }

    /// <summary>A segment given by its offset and length.</summary>
    public class TextSegment : ISegment
    {
        public TextSegment(int offset, int length)
        {
            Offset = offset;
            Length = length;
        }

        public int Offset { get; private set; }
        public int Length { get; private set; }
        public int EndOffset { get { return Offset + Length; } }
    }

    /// <summary>Undo settings of a document; SizeLimit is the number of changes kept.</summary>
    public class UndoStack
    {
        public UndoStack()
        {
            SizeLimit = int.MaxValue;
        }

        public int SizeLimit { get; set; }
    }

    /// <summary>The text of an editor; every change raises TextChanged.</summary>
    public class TextDocument
    {
        private string text;

        public TextDocument()
        {
            text = string.Empty;
            UndoStack = new UndoStack();
        }

        public event EventHandler TextChanged;

        public UndoStack UndoStack { get; private set; }

        public int TextLength { get { return text.Length; } }

        public string Text
        {
            get { return text; }
            set { Replace(0, text.Length, value ?? string.Empty); }
        }

        public char GetCharAt(int offset)
        {
            return text[offset];
        }

        public string GetText(int offset, int length)
        {
            return text.Substring(offset, length);
        }

        public void Replace(ISegment segment, string newText)
        {
            Replace(segment.Offset, segment.Length, newText);
        }

        public void Replace(int offset, int length, string newText)
        {
            text = text.Substring(0, offset) + newText + text.Substring(offset + length);
            if (TextChanged != null)
                TextChanged(this, EventArgs.Empty);
        }
    }
}
