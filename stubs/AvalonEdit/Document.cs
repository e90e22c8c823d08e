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

    /// <summary>One line of a document: its start offset and length without the line break.</summary>
    public class DocumentLine : ISegment
    {
        internal DocumentLine(int offset, int length)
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

        /// <summary>The line holding offset; an offset on a line break belongs to the line it ends.</summary>
        public DocumentLine GetLineByOffset(int offset)
        {
            if (offset < 0 || offset > text.Length)
                throw new ArgumentOutOfRangeException("offset");
            int start = offset == 0 ? 0 : text.LastIndexOf('\n', offset - 1) + 1;
            int end = text.IndexOf('\n', start);
            if (end < 0)
                end = text.Length;
            else if (end > start && text[end - 1] == '\r')
                end--;
            return new DocumentLine(start, end - start);
        }

        public void Insert(int offset, string newText)
        {
            Replace(offset, 0, newText);
        }

        public void Remove(int offset, int length)
        {
            Replace(offset, length, string.Empty);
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
