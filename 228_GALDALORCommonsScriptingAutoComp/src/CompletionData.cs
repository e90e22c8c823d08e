/*
 * Holds one completion entry for the AvalonEdit list, with its text, description, icon and
 * priority, and writes the text into the document when it is chosen.
 */
namespace GALDALOR.Commons.Scripting.AutoCompletion.Controls
{
	using System;
	using System.Windows.Media;
	using ICSharpCode.AvalonEdit.CodeCompletion;
	using ICSharpCode.AvalonEdit.Document;
	using ICSharpCode.AvalonEdit.Editing;

	public class CompletionData : ICompletionData
	{
		private object content;

		public CompletionData(string text, string description, double priority)
		{
			this.Text = text;
			this.Description = description;
			this.Priority = priority;
		}

		public object Content
		{
			get
			{
				// Without assigned content, the list shows the plain text.
				return this.content ?? this.Text;
			}

			set
			{
				this.content = value;
			}
		}

		public object Description { get; private set; }

		public ImageSource Image { get; set; }

		public double Priority { get; set; }

		public string Text { get; private set; }

		public void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs)
		{
			// Replaces the segment passed in by the list, which covers the typed prefix, with the
			// full entry text.
			textArea.Document.Replace(completionSegment, this.Text);
		}
	}
}
