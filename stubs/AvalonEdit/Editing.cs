// Stand-in for AvalonEdit's editing area (AvalonEdit is not served by a registry for net48 here):
// the caret, the selection and typed text input, with only the members the script editor parts call.
using System;
using System.Windows.Controls;
using System.Windows.Input;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Editing
{
    /// <summary>A selected range given by its start and end offsets.</summary>
    public class SelectionSegment : ISegment
    {
        public SelectionSegment(int startOffset, int endOffset)
        {
            StartOffset = Math.Min(startOffset, endOffset);
            EndOffset = Math.Max(startOffset, endOffset);
        }

        public int StartOffset { get; private set; }
        public int EndOffset { get; private set; }
        public int Offset { get { return StartOffset; } }
        public int Length { get { return EndOffset - StartOffset; } }
    }

    /// <summary>The caret of a text area.</summary>
    public class Caret
    {
        private readonly TextArea textArea;

        internal Caret(TextArea textArea)
        {
            this.textArea = textArea;
        }

        public int Offset
        {
            get { return textArea.CaretOffset; }
            set { textArea.CaretOffset = value; }
        }
    }

    /// <summary>The selected range of a text area; empty when start and end meet.</summary>
    public class Selection
    {
        private readonly TextArea textArea;

        internal Selection(TextArea textArea)
        {
            this.textArea = textArea;
        }

        internal int StartOffset { get; set; }

        internal int EndOffset { get; set; }

        public bool IsEmpty { get { return StartOffset == EndOffset; } }

        /// <summary>The selected ranges: one, or none when the selection is empty.</summary>
        public System.Collections.Generic.IEnumerable<SelectionSegment> Segments
        {
            get { return IsEmpty ? new SelectionSegment[0] : new[] { new SelectionSegment(StartOffset, EndOffset) }; }
        }

        /// <summary>Replaces the selected text (or inserts at the caret) and puts the caret after it.</summary>
        public void ReplaceSelectionWithText(string newText)
        {
            if (textArea.ReadOnly)
                return;
            int start = IsEmpty ? textArea.CaretOffset : Math.Min(StartOffset, EndOffset);
            int length = IsEmpty ? 0 : Math.Abs(EndOffset - StartOffset);
            textArea.Document.Replace(start, length, newText);
            StartOffset = EndOffset = 0;
            textArea.CaretOffset = start + newText.Length;
        }
    }

    /// <summary>The editing surface: typed text enters the document at the caret.</summary>
    public class TextArea : Control
    {
        private TextDocument document;
        private int caretOffset;

        public TextArea()
        {
            Selection = new Selection(this);
            Caret = new Caret(this);
            Document = new TextDocument();
            Focusable = true;
        }

        public event TextCompositionEventHandler TextEntering;

        public event TextCompositionEventHandler TextEntered;

        public TextDocument Document
        {
            get { return document; }
            set
            {
                document = value;
                caretOffset = 0;
            }
        }

        public Selection Selection { get; private set; }

        public Caret Caret { get; private set; }

        internal bool ReadOnly { get; set; }

        /// <summary>Caret position, kept inside the document.</summary>
        public int CaretOffset
        {
            get { return Math.Min(caretOffset, document.TextLength); }
            set { caretOffset = Math.Max(0, Math.Min(value, document.TextLength)); }
        }

        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            base.OnTextInput(e);
            if (e.Handled || ReadOnly || string.IsNullOrEmpty(e.Text))
                return;
            if (TextEntering != null)
                TextEntering(this, e);
            if (e.Handled)
                return;
            Selection.ReplaceSelectionWithText(e.Text);
            if (TextEntered != null)
                TextEntered(this, e);
            e.Handled = true;
        }
    }
}
