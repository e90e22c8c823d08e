/*
 * Connects a text document to a completion provider. For an offset, it asks the document for a
 * completion context and, if there is one, asks the provider for items and wraps both in a
 * CompletionResult.
 */
using System.Collections.Generic;
using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.Commons.Scripting.AutoCompletion
{
    public class IntellisenseHelper
    {
        readonly ITextDocument textDocument;
        readonly IAutoCompletionProvider autoCompletionProvider;

        public IntellisenseHelper(ITextDocument textDocument, IAutoCompletionProvider autoCompletionProvider)
        {
            this.textDocument = textDocument;
            this.autoCompletionProvider = autoCompletionProvider;
        }

        public CompletionResult GetCompletionResult(int offSet)
        {
            CompletionContext completionContext;
            if (textDocument.TryGetCompletionContext(offSet, out completionContext))
            {
                // The provider may throw here, for example if it has not been initialized.
                IEnumerable<CompletionItem> completionData = autoCompletionProvider.GetCompletionAlternatives(completionContext);

                return new CompletionResult(completionContext, completionData);
            }

            // Returns null, not an empty result, when the document has no context at that offset.
            return null;
        }
    }
}
