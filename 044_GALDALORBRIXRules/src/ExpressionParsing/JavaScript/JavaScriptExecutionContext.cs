/*
 * Adds scope chaining to the base variable context for script evaluation. Each context can point
 * to an outer context. An assignment walks outward and updates the nearest context that already
 * holds the name, and it creates a local variable only when none does. New for an object builds an
 * ObjectContext whose outer context is this one and registers it under a key, so FindContext can
 * later find it by searching this context and then each outer one.
 */
namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    using GALDALOR.BRIX.Rules.Expressions;
    using System.Collections.Generic;

    /// <summary>
    /// Represents an execution context for javascript constructs.
    /// </summary>
    public class JavaScriptExecutionContext : Context, IContextDerivation
    {
        private Dictionary<object, IContext> _derivedContexts;
        private IContext _outerContext;
        private bool _canceled;

        public JavaScriptExecutionContext() : base() { }

        internal JavaScriptExecutionContext(IEnumerable<string> usingNamespaces) : base(usingNamespaces) { }

        internal bool IsCanceled 
        {
            get { return _canceled; }
            set { _canceled = value; }
        }

        /// <summary>
        /// Checks this context's own variables first, then hands the call to the outer context,
        /// which repeats the same search when it is also of this type; false means no context in
        /// the chain defines the name.
        /// </summary>
        public override bool SetValueIfDefined(string varName, object value)
        {
            if (base.SetValueIfDefined(varName, value))
                return true;
            var outer = OuterContext;
            if (outer != null)
                return outer.SetValueIfDefined(varName, value);
            return false;
        }

        public override void BindVariable(string varName, object value)
        {
            // For example, if the outer context holds x = 1 and this one has no x,
            // BindVariable("x", 2) changes the outer x to 2 and adds nothing here.
            if (SetValueIfDefined(varName, value)) // if the property is defined in an outer context than set the property in called context
                return;
            BindLocal(varName, value);            
        }

        /// <summary>
        /// Skips the outward search, so the value always lands in this context and shadows any
        /// outer variable of the same name.
        /// </summary>
        protected void BindLocal(string varName, object value)
        {
            base.BindVariable(varName, value);
        }

        public void RegisterDerivedContext(object key, IContext derivedContext)
        {
            if (_derivedContexts == null)
                _derivedContexts = new Dictionary<object, IContext>();
            // The first registration for a key wins and later ones are ignored; a null key makes
            // the dictionary throw ArgumentNullException.
            if (!_derivedContexts.ContainsKey(key))
                _derivedContexts.Add(key, derivedContext);
        }

        public IContext GetDerivedContext(object key)
        {
            IContext derivedContext = null;
            if (_derivedContexts != null && _derivedContexts.ContainsKey(key))
                derivedContext = _derivedContexts[key];

            return derivedContext;
        }

        public IContext New(object self)
        {
            // The object serves both as its own lookup key and as the new context's self.
            return this.New(self, self, this);
        }

        public IContext New(object key, object self)
        {
            return this.New(key, self, this);
        }

        /// <summary>
        /// Each call returns a new ObjectContext, but because of the first-wins rule in
        /// RegisterDerivedContext only the first one made for a key can be found again by key.
        /// </summary>
        protected virtual IContext New(object index, object self, IContext outerContext)
        {
            var context = new ObjectContext(self, outerContext);
            RegisterDerivedContext(index, context);
            return context;
        }

        /// <summary>
        /// Returns the live dictionary, so entries added through it bypass the first-wins check in
        /// RegisterDerivedContext.
        /// </summary>
        public IDictionary<object, IContext> DerivedContexts
        {
            get
            {
                if (_derivedContexts == null)
                    _derivedContexts = new Dictionary<object, IContext>();
                return _derivedContexts;
            }
        }

        public IContext OuterContext
        {
            get { return _outerContext; }
            internal set { _outerContext = value; }
        }

        /// <summary>
        /// Returns a fresh script context with no outer context and no derived contexts. Only the
        /// namespaces are carried over.
        /// </summary>
        /// <summary>The outermost context of the chain of outer contexts (this one when it has none).</summary>
        public IContext RootContext
        {
            get
            {
                IContext context = this;
                // The walk stops at the first context that has no outer context or is not an
                // IContextDerivation, so the outer links must not form a loop.
                while (context is IContextDerivation && ((IContextDerivation)context).OuterContext != null)
                {
                    context = ((IContextDerivation)context).OuterContext;
                }
                return context;
            }
        }

        /// <summary>The context derived under the key, searched here and then in the outer contexts.</summary>
        public IContext FindContext(object contextKey)
        {
            IContext context = GetDerivedContext(contextKey);
            // The search ends at an outer context that does not support derivation, even if
            // contexts beyond it exist.
            if (context == null && OuterContext is IContextDerivation)
            {
                context = ((IContextDerivation)OuterContext).FindContext(contextKey);
            }
            return context;
        }

        public override IContext New()
        {
            // The namespace list is copied into the new context's own list, so AddNamespace on
            // either context leaves the other unchanged; variables and callbacks are not carried
            // over.
            return new JavaScriptExecutionContext(UsingNamespaces);
        }


        public object UnitSystem { get;  set; }
    }
}
