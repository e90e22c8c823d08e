using System.Collections.Generic;

namespace OBBEBEX.Sigma.Scripting.Autocompletion
{
    /// <summary>
    /// Represents a result item (ie. a possible completion alternative).
    /// </summary>
    public interface ISymbol
    {
        string Id { get; }
        /// <summary>
        /// Unknown until the expression context is resolved.
        /// </summary>
        CompletionContext ExpressionCompletionContext { get; }
        /// <summary>
        /// Zero until set, matching the Symbol constructor default.
        /// </summary>
        int NextArg { get; } // Where the next parameter starts after a comma.
        IEnumerable<IBindingInfo> Bindings { get; }
        bool HasMultipleBindings { get; }
        SymbolType Type { get; }
    }
}
