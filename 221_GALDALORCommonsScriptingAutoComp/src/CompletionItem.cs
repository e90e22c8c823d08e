/*
 * One suggestion; the provider sets both Text and Description to the symbol's Id.
 */
using System;

namespace GALDALOR.Commons.Scripting.AutoCompletion
{
    public class CompletionItem
    {
        public string Description { get; set; }
        public string Text { get; set; }
        public CompletionItemType Type { get; set; }
    }
}
