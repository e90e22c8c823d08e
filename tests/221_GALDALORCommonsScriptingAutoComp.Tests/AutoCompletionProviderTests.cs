/*
 * Checks the script completion provider: the members offered after a dot, the cases that give
 * nothing, and the processors that rewrite the trigger text. FixedDocument holds a fixed text and
 * turns an offset into a completion context with the text up to that offset. IntellisenseHelper
 * passes that context on to the provider. The provider must be given an execution context and
 * namespaces through Initialize before use.
 */
using System;
using System.Linq;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using Xunit;

namespace GALDALOR.Commons.Scripting.AutoCompletion.Tests
{
    public class AutoCompletionProviderTests
    {
        private class FixedDocument : ITextDocument
        {
            private readonly string text;
            public FixedDocument(string text) { this.text = text; }

            public bool TryGetCompletionContext(int offset, out CompletionContext completionContext)
            {
                // A negative offset gives no context and false; otherwise the text before the
                // offset becomes the trigger text.
                completionContext = offset < 0 ? null : new CompletionContext("", text.Substring(0, offset));
                return offset >= 0;
            }
        }

        private static AutoCompletionProvider Create()
        {
            var provider = new AutoCompletionProvider();
            provider.Initialize(new JavaScriptExecutionContext(), new[] { "System" });
            return provider;
        }

        [Fact]
        public void MemberAccessGivesMembersOfTheType()
        {
            var provider = Create();
            // Offset 9 is the length of "x = Math.", so the trigger text ends with the dot after
            // Math.
            var result = new IntellisenseHelper(new FixedDocument("x = Math."), provider).GetCompletionResult(9);
            var items = result.CompletionItems.ToList();
            Assert.Equal(CompletionItemType.Field, items.Single(i => i.Text == "PI").Type);
            // First rather than Single allows more than one Max entry.
            Assert.Equal(CompletionItemType.Method, items.First(i => i.Text == "Max").Type);
        }

        [Fact]
        public void TextWithoutMemberAccessOrDocumentContextGivesNothing()
        {
            var provider = Create();
            // Text that does not end in a member access, such as "x" or "a + ", gives no
            // alternatives.
            Assert.Empty(provider.GetCompletionAlternatives(new CompletionContext("x", "x")));
            Assert.Empty(provider.GetCompletionAlternatives(new CompletionContext("", "a + ")));
            // With no context from the document the helper returns null.
            Assert.Null(new IntellisenseHelper(new FixedDocument("h."), provider).GetCompletionResult(-1));
        }

        [Fact]
        public void ProcessorsRunInOrderOnceEachAndUninitializedProviderThrows()
        {
            var provider = Create();
            string seen = null;
            Func<string, string> first = text => text + "b.";
            Func<string, string> second = text => { seen = text; return text; };
            provider.AddTriggerContextProcessor(first);
            // The same processor added twice runs only once: the text reaching the second
            // processor is "a.b.", not "a.b.b.".
            provider.AddTriggerContextProcessor(first);
            provider.AddTriggerContextProcessor(second);
            provider.GetCompletionAlternatives(new CompletionContext("", "a."));
            Assert.Equal("a.b.", seen);
            // After removal the text reaches the remaining processor unchanged.
            provider.RemoveTriggerContextProcessor(first);
            provider.GetCompletionAlternatives(new CompletionContext("", "a."));
            Assert.Equal("a.", seen);
            // Without Initialize the provider throws a plain Exception.
            Assert.Throws<Exception>(() => new AutoCompletionProvider().GetCompletionAlternatives(new CompletionContext("", "a.")));
        }
    }
}
