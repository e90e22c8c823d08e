// Stand-in for AvalonEdit's code completion popup (AvalonEdit is not served by a registry for net48 here):
// a list of completion entries over a text range, with only the members the script editor parts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.CodeCompletion
{
    /// <summary>One entry of a completion list.</summary>
    public interface ICompletionData
    {
        ImageSource Image { get; }
        string Text { get; }
        object Content { get; }
        object Description { get; }
        double Priority { get; }
        void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs);
    }

    /// <summary>The entries of a completion window and the selected one.</summary>
    public class CompletionList : Control
    {
        private readonly List<ICompletionData> completionData = new List<ICompletionData>();

        public event EventHandler InsertionRequested;

        public IList<ICompletionData> CompletionData
        {
            get { return completionData; }
        }

        public ICompletionData SelectedItem { get; set; }

        /// <summary>Selects the first entry starting with the text (ignoring case), else the first containing it.</summary>
        public void SelectItem(string text)
        {
            SelectedItem = completionData.FirstOrDefault(d => d.Text.StartsWith(text, StringComparison.OrdinalIgnoreCase))
                           ?? completionData.FirstOrDefault(d => d.Text.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>Asks the owner to insert the selected entry.</summary>
        public void RequestInsertion(EventArgs e)
        {
            if (InsertionRequested != null)
                InsertionRequested(this, e);
        }
    }

    /// <summary>A popup completing the text from StartOffset to the caret with the selected entry.</summary>
    public class CompletionWindow : Window
    {
        private readonly TextArea textArea;

        public CompletionWindow(TextArea textArea)
        {
            this.textArea = textArea;
            StartOffset = EndOffset = textArea.CaretOffset;
            CompletionList = new CompletionList();
            CompletionList.InsertionRequested += OnInsertionRequested;
            Content = CompletionList;
            WindowStyle = WindowStyle.None;
            ShowActivated = false;
        }

        public CompletionList CompletionList { get; private set; }

        public int StartOffset { get; set; }

        public int EndOffset { get; set; }

        public bool CloseWhenCaretAtBeginning { get; set; }

        private void OnInsertionRequested(object sender, EventArgs e)
        {
            Close();
            ICompletionData item = CompletionList.SelectedItem;
            if (item != null)
                item.Complete(textArea, new TextSegment(StartOffset, Math.Max(textArea.CaretOffset, EndOffset) - StartOffset), e);
        }
    }
}
