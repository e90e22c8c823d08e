/*
 * Contract for turning a completion context into items and for managing text processors that run
 * before parsing.
 */
using System;
using System.Collections.Generic;
using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.Commons.Scripting.AutoCompletion
{
    public interface IAutoCompletionProvider
    {            
        IEnumerable<CompletionItem> GetCompletionAlternatives(CompletionContext completionContext);

        /// <summary>
        /// Processors rewrite the trigger context text in the order they were added.
        /// </summary>
        void AddTriggerContextProcessor(Func<string, string> processor);
        void RemoveTriggerContextProcessor(Func<string, string> processor);
    }
}
