/*
 * Contract for an autocompletion engine that returns completion symbols for an expression string,
 * plus three behaviour switches.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sigma.Scripting.Autocompletion
{
    public interface IAutoComplete
    {
        IEnumerable<ISymbol> GetCompletionAlternatives(string expression);
        bool IncludeNamespaces { get; set; }
        bool AllowFullTypeNameResolution { get; set; }
        bool RestrictCompletions { get; set; }
    }
}
