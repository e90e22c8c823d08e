/*
 * Holds one completion alternative: its identifier, completion context, next-argument position and
 * kind. It also holds a list of bindings that only this assembly can add through AddBinding. Each
 * added binding is wrapped in a BindingInfo tagged with its own SymbolType.
 */
using System.Collections.Generic;
using Jolt;

namespace OBBEBEX.Sigma.Scripting.Autocompletion
{
    /// <summary>
    /// Possible results when resolving a single completion alternative.
    /// </summary>
    public class Symbol : ISymbol
    {
        private readonly List<IBindingInfo> _multipleBindings = new List<IBindingInfo>();
        internal Symbol()
        {
            ExpressionCompletionContext = CompletionContext.Unknown;
            NextArg = 0;
        }

        public string Id { get; set; }

        public CompletionContext ExpressionCompletionContext { get; internal set; }

        public int NextArg { get; internal set; }

        public IEnumerable<IBindingInfo> Bindings
        {
            get { return _multipleBindings; }
        }

        internal void AddBinding(object binding, SymbolType symbolType)
        {
            _multipleBindings.Add(new BindingInfo(binding, symbolType));
        }

        /// <summary>
        /// True only when two or more bindings have been added; zero or one binding gives false.
        /// </summary>
        public bool HasMultipleBindings { get { return _multipleBindings.Count > 1; } }

        public SymbolType Type { get; internal set; }

        public override string ToString()
        {
            return Id;
        }
    }
}
