// Stand-in for AvalonEdit's editing area (AvalonEdit is not served by a registry for net48 here):
// the caret, the selection and typed text input, with only the members the script editor parts call; it draws its document's
// lines and the caret, takes focus on a click, and Backspace, Delete, Left and Right edit at and move the caret.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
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
                if (document != null)
                    document.TextChanged -= OnDocumentTextChanged;
                document = value;
                caretOffset = 0;
                if (document != null)
                    document.TextChanged += OnDocumentTextChanged;
                OnDocumentTextChanged(this, EventArgs.Empty);
            }
        }

        public Selection Selection { get; private set; }

        public Caret Caret { get; private set; }

        internal bool ReadOnly { get; set; }

        /// <summary>Caret position, kept inside the document.</summary>
        public int CaretOffset
        {
            get { return Math.Min(caretOffset, document.TextLength); }
            set
            {
                caretOffset = Math.Max(0, Math.Min(value, document.TextLength));
                InvalidateVisual();
            }
        }

        /// <summary>The document's lines, each without its line break.</summary>
        private string[] Lines
        {
            get { return document.Text.Split('\n'); }
        }

        private double LineHeight
        {
            get { return FontFamily.LineSpacing * FontSize; }
        }

        private FormattedText Format(string text)
        {
            return new FormattedText(text.TrimEnd('\r'), CultureInfo.CurrentCulture, FlowDirection, new Typeface(FontFamily, FontStyle, FontWeight, FontStretch),
                                     FontSize, Foreground, VisualTreeHelper.GetDpi(this).PixelsPerDip);
        }

        private void OnDocumentTextChanged(object sender, EventArgs e)
        {
            InvalidateMeasure();
            InvalidateVisual();
        }

        /// <summary>The widest line and all lines' height, and room for the caret.</summary>
        protected override Size MeasureOverride(Size constraint)
        {
            string[] lines = Lines;
            double width = 0;
            foreach (string line in lines)
                width = Math.Max(width, Format(line).WidthIncludingTrailingWhitespace);
            return new Size(width + 1, lines.Length * LineHeight);
        }

        /// <summary>Draws each line of the text below the one before, and the caret while the area has the keyboard focus.</summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
            string[] lines = Lines;
            for (int i = 0; i < lines.Length; i++)
                drawingContext.DrawText(Format(lines[i]), new Point(0, i * LineHeight));
            if (!IsKeyboardFocused)
                return;
            DocumentLine caretLine = document.GetLineByOffset(CaretOffset);
            double x = Format(document.GetText(caretLine.Offset, CaretOffset - caretLine.Offset)).WidthIncludingTrailingWhitespace;
            double y = document.GetText(0, caretLine.Offset).Split('\n').Length - 1;
            drawingContext.DrawLine(new Pen(Foreground, 1), new Point(x, y * LineHeight), new Point(x, (y + 1) * LineHeight));
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            Focus();
            e.Handled = true;
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            InvalidateVisual();
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            InvalidateVisual();
        }

        /// <summary>Backspace and Delete remove the selection or the character before or after the caret; Left and Right move the caret.</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled)
                return;
            if (e.Key == Key.Left || e.Key == Key.Right)
                CaretOffset += e.Key == Key.Left ? -1 : 1;
            else if ((e.Key == Key.Back || e.Key == Key.Delete) && !ReadOnly)
            {
                if (Selection.IsEmpty)
                {
                    int start = e.Key == Key.Back ? CaretOffset - 1 : CaretOffset;
                    if (start < 0 || start >= document.TextLength)
                        return;
                    Selection.StartOffset = start;
                    Selection.EndOffset = start + 1;
                }
                Selection.ReplaceSelectionWithText(string.Empty);
            }
            else
                return;
            e.Handled = true;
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
