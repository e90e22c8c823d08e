// Stand-in for AvalonEdit's TextEditor control (AvalonEdit is not served by a registry for net48 here):
// a control over a TextArea and its document, with only the members the script editor parts call.
using System;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit
{
    /// <summary>A text editor; Text and Document give the same text.</summary>
    public class TextEditor : Control
    {
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(TextEditor),
                                        new FrameworkPropertyMetadata(false, (d, e) => ((TextEditor)d).TextArea.ReadOnly = (bool)e.NewValue));

        public TextEditor()
        {
            TextArea = new TextArea();
            Document = new TextDocument();
        }

        public event EventHandler TextChanged;

        public TextArea TextArea { get; private set; }

        public TextDocument Document
        {
            get { return TextArea.Document; }
            set
            {
                if (TextArea.Document != null)
                    TextArea.Document.TextChanged -= OnDocumentTextChanged;
                TextArea.Document = value;
                if (value != null)
                    value.TextChanged += OnDocumentTextChanged;
            }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public string Text
        {
            get { return Document.Text; }
            set { Document.Text = value; }
        }

        public int CaretOffset
        {
            get { return TextArea.CaretOffset; }
            set { TextArea.CaretOffset = value; }
        }

        /// <summary>Copies the selected text to the clipboard.</summary>
        public void Copy()
        {
            Selection selection = TextArea.Selection;
            if (selection.IsEmpty)
                return;
            int start = Math.Min(selection.StartOffset, selection.EndOffset);
            Clipboard.SetText(Document.GetText(start, Math.Abs(selection.EndOffset - selection.StartOffset)));
        }

        /// <summary>Moves the caret to the end of the text.</summary>
        public void ScrollToEnd()
        {
            CaretOffset = Document.TextLength;
        }

        private void OnDocumentTextChanged(object sender, EventArgs e)
        {
            if (TextChanged != null)
                TextChanged(this, e);
        }
    }
}
