/*
 * Exposes an AvalonEdit document to the completion helper, giving the identifier just before an
 * offset as the trigger word together with all text before that offset.
 */
namespace GALDALOR.Commons.Scripting.AutoCompletion.Controls
{
	using ICSharpCode.AvalonEdit.Document;

	public class TextDocumentAdapter : ITextDocument
	{
		private readonly TextDocument textDocument;

		public TextDocumentAdapter(TextDocument textDocument)
		{
			this.textDocument = textDocument;
		}

		public bool TryGetCompletionContext(int offset, out CompletionContext completionContext)
		{
			var i = offset - 1;
			var lastIndex = i;

			// Walks back over letters, digits and underscores: for "foo.ba" at offset 6 it stops
			// at '.' (index 3), giving "ba"; at offset 0 the word is empty.
			for (; i >= 0; i--)
			{
				var letter = this.textDocument.GetCharAt(i);
				if (!char.IsLetterOrDigit(letter) && letter != '_')
				{
					break;
				}
			}

			var triggerWord = this.textDocument.GetText(i + 1, lastIndex - i);
			var text = this.textDocument.GetText(0, offset);

			completionContext = new CompletionContext(triggerWord, text);

			return true;
		}
	}
}
