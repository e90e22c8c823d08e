/*
 * Turns the text before the caret into completion items for a scripting context. Initialize must
 * run first: it builds an AutocompletionHelper from the context and the optional namespaces, types
 * and objects, and sets IsInitialized. GetCompletionAlternatives accepts only text that ends in a
 * word, a dot and optional word characters. It passes that text through the registered processors,
 * asks the helper for symbols and maps each symbol to a CompletionItem. A failure in the
 * processors or the helper gives an empty list instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.Brix.Scripting;
using System.Text.RegularExpressions;

namespace GALDALOR.Commons.Scripting.AutoCompletion
{
    public class AutoCompletionProvider : IAutoCompletionProvider
    {

        private readonly List<Func<string, string>> triggerContextProcessors = new List<Func<string, string>>();
        private IContext scriptingContext;
        private AutocompletionHelper helper;
        #region IAutoCompletionProvider Members

        public bool IsInitialized { get; private set; }
        public void AddTriggerContextProcessor(Func<string, string> processor)
        {
            // Delegates are compared by delegate equality, so adding the same processor twice
            // keeps a single entry.
            if (!triggerContextProcessors.Contains(processor))
            {
                triggerContextProcessors.Add(processor);
            }
        }

        public IEnumerable<CompletionItem> GetCompletionAlternatives(CompletionContext completionContext)
        {
            if (!IsInitialized)
            {
                throw new Exception("Instance hasn't been initialized.");
            }

            // "order.Cu" and "order." match and go on to parsing; "order" or "x" returns an empty
            // sequence at once.
            if (completionContext.TriggerContext.Length <= 1 || !Regex.IsMatch(completionContext.TriggerContext, @"\w+\.\w*$"))
            {
                return Enumerable.Empty<CompletionItem>();
            }


            IEnumerable<ISymbol> result;
            try
            {
                // Each processor receives the previous one's output, in the order they were added;
                // with no processors the text is parsed unchanged.
                string preProcessedTextToParse = triggerContextProcessors.Aggregate(completionContext.TriggerContext, (current, processor) => processor(current));
                result = helper.GetCompletionAlternatives(preProcessedTextToParse);
            }
            catch
            {
                // Errors from any processor or from the helper end up here and give an empty
                // result.
                result = new List<ISymbol>();
            }



            // ToList materializes the items here; Description repeats the symbol Id.
            return result.Select(symbol => new CompletionItem
            {
                Text = symbol.Id,
                Description = symbol.Id,
                Type = ParseSymbolType(symbol.Type)
            }).ToList();


        }

        /// <summary>
        /// Calling this again replaces the helper, so later lookups use the new context and type
        /// lists.
        /// </summary>
        public void Initialize(IContext context, IEnumerable<string> namespaces = null, IEnumerable<Type> globalTypes = null, IEnumerable<object> globalObjects = null, IEnumerable<Type> knownTypes = null)
        {
            scriptingContext = context;
            helper = new AutocompletionHelper(scriptingContext, namespaces, globalTypes, globalObjects, knownTypes);
            IsInitialized = true;
        }  

        public void RemoveTriggerContextProcessor(Func<string, string> processor)
        {
            if (triggerContextProcessors.Contains(processor))
            {
                triggerContextProcessors.Remove(processor);
            }
        }

        private CompletionItemType ParseSymbolType(SymbolType symbolType)
        {
            // Matches enum names case-insensitively; a SymbolType name with no CompletionItemType
            // counterpart makes Enum.Parse throw outside the try block.
            return (CompletionItemType)Enum.Parse(typeof(CompletionItemType), symbolType.ToString(), true);
        }

        #endregion
    }
}
