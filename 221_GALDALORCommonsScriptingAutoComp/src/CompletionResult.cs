/*
 * Pairs a completion context with the items found for it, copying the items into a list of its
 * own.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.Scripting.AutoCompletion
{
    public class CompletionResult
    {
        readonly List<CompletionItem> completionItems = new List<CompletionItem>();

        public CompletionResult(CompletionContext completionContext, IEnumerable<CompletionItem> completionData)
        {
            this.CompletionContext = completionContext;
            // AddRange enumerates completionData once here, so a lazy sequence is evaluated during
            // construction and later changes to it are not seen.
            completionItems.AddRange(completionData);
        }

        public CompletionContext CompletionContext { get; private set; }

        public IEnumerable<CompletionItem> CompletionItems
        {
            get { return completionItems; }
        }
    }
}
