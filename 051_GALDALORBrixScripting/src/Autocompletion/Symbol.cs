/*
 * Holds one completion name with every reflection binding added for it, so several targets can sit
 * behind a single name; HasMultipleBindings turns true once a second binding is added.
 */
#region using

using System;
using System.Collections.Generic;
using GALDALOR.Brix.Scripting.Autocompletion;

#endregion
namespace GALDALOR.Brix.Scripting.Autocompletion
{
    public class Symbol : ISymbol
    {

        private List<IBindingInfo> _multipleBindings = new List<IBindingInfo>();

        /// <summary>
        /// A new symbol starts with an Unknown completion context and argument index 0 until the
        /// internal setters fill them in.
        /// </summary>
        internal Symbol()
        {
            ExpressionCompletionContext = CompletionContext.Unknown;
            NextArg = 0;
        }

        #region Implementation of ISymbol

        public string Id
        {
            get;
            set;
        }

        public CompletionContext ExpressionCompletionContext { get; internal set; }

        public int NextArg { get; internal set; }

        public IEnumerable<IBindingInfo> Bindings
        {
            get
            {
                return _multipleBindings;
            }
        }

        /// <summary>
        /// Each call wraps the target in a new BindingInfo without checking for duplicates, so
        /// adding the same member twice gives two entries.
        /// </summary>
        internal void AddBinding(object binding, SymbolType symbolType)
        {
            _multipleBindings.Add(new BindingInfo(binding, symbolType));
        }

        public bool HasMultipleBindings
        {
            get
            {
                return _multipleBindings.Count > 1;
            }
        }

        public SymbolType Type
        {
            get;
            internal set;
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            return Id;
        }
        #endregion

    }
}
