// Stand-in for AvalonEdit's TextEditor control (AvalonEdit is not served by a registry for net48 here):
// a control over a TextArea and its document, with only the members the script editor parts call; it shows the TextArea in a
// scroll viewer.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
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

        /// <summary>The look of every editor: its TextArea in a scroll viewer that takes no focus itself.</summary>
        private static readonly ControlTemplate DefaultTemplate = CreateTemplate();

        public TextEditor()
        {
            TextArea = new TextArea();
            Document = new TextDocument();
            Focusable = false;
            Template = DefaultTemplate;
        }

        private static ControlTemplate CreateTemplate()
        {
            var scrollViewer = new FrameworkElementFactory(typeof(ScrollViewer), "PART_ScrollViewer");
            scrollViewer.SetValue(FocusableProperty, false);
            scrollViewer.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
            scrollViewer.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
            scrollViewer.SetValue(BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            scrollViewer.SetBinding(ContentControl.ContentProperty, new Binding("TextArea") { RelativeSource = RelativeSource.TemplatedParent });
            var template = new ControlTemplate(typeof(TextEditor)) { VisualTree = scrollViewer };
            template.Seal();
            return template;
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

        /// <summary>Moves the caret to the end of the text and scrolls it into view.</summary>
        public void ScrollToEnd()
        {
            CaretOffset = Document.TextLength;
            var scrollViewer = GetTemplateChild("PART_ScrollViewer") as ScrollViewer;
            if (scrollViewer != null)
                scrollViewer.ScrollToEnd();
        }

        private void OnDocumentTextChanged(object sender, EventArgs e)
        {
            if (TextChanged != null)
                TextChanged(this, e);
        }
    }
}
