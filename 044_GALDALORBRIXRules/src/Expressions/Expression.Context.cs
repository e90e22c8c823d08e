/*
 * Stores a set of named variables, their optional type declarations, imported namespaces and a
 * scope for expression evaluation, and reports changes through optional callback delegates. A
 * stored IExpression or Element is evaluated against this context each time it is read, so its
 * result follows the current variable values. Writes go through BindVariable, which replaces the
 * entry and drops its declaration, or SetValueIfDefined, which updates only an existing entry.
 * Both of them call the before and after assignment handlers with the old and new value. Handlers
 * live in a separate Callbacks object. A handler is returned, and so fires, only while this
 * context's CallbacksActivated is true.
 */
namespace GALDALOR.BRIX.Rules.Expressions
{
    using GALDALOR.BRIX.Rules.CodeGen;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class Context : IDeclaredVariableContext, IContext, IContextCallback
    {
        /// <summary>
        /// Plain holder for handler delegates; its own CallbacksActivated flag is not read by
        /// Context, whose getters check Context.CallbacksActivated instead.
        /// </summary>
        public class Callbacks : IContextCallback {

            #region IContextCallback Members

            public bool CallbacksActivated
            {
                get;
                set;
            }

            public NewInstanceCreated OnNewInstanceCreated { get; set; }

            public BeforeArrayElementAssigned BeforeArrayElementAssigned { get; set; }

            public OnArrayElementAssigned OnArrayElementAssigned { get; set; }

            public BeforeVariableAssigned BeforeVariableAssign { get; set; }

            public VariableAssigned OnVariableAssigned { get; set; }

            public BeforeInstancePropertyChanged BeforeInstancePropertyChanged { get; set; }

            public InstancePropertyChanged OnInstancePropertyChanged { get; set; }

            public BeforeStaticPropertyChanged BeforeStaticPropertyChanged { get; set; }

            public StaticPropertyChanged OnStaticPropertyChanged { get; set; }

            public BeforeInstanceMethodExecute BeforeInstanceMethodInvoke { get; set; }

            public InstanceMethodExecuted OnInstanceMethodExecuted { get; set; }

            public BeforeStaticMethodExecute BeforeStaticMethodInvoke { get; set; }

            public StaticMethodExecuted OnStaticMethodExecuted { get; set; }

            public BeforeStatementExecute BeforeStatementExecute { get; set; }

            public OnStatementExecuted OnStatementExecuted { get; set; }

            #endregion
        }

        /// <summary>
        /// Raw stored values, which may be IExpression or Element objects that GetValue evaluates
        /// on demand.
        /// </summary>
        private Dictionary<string, object> _variables;
        /// <summary>
        /// Declared type names by variable name, kept apart from the values so a name can be
        /// declared without being bound.
        /// </summary>
        private Dictionary<string, Vardec> _variableDeclarations;
        private IList<string> _usingNamespacesList;
        private Scope _scope;
        private IContextCallback _callbacks;

        public Context()
        {
            _variables = new Dictionary<string, object>();
            _variableDeclarations = new Dictionary<string, Vardec>();
            _usingNamespacesList = new List<string>();
            _scope = new Scope();
            CallbacksActivated = false;
            _callbacks = new Callbacks();
        }

        /// <summary>
        /// The namespaces are copied into both the list and the scope, while the parameterless
        /// constructor leaves the scope's namespaces empty; a null sequence makes the List
        /// constructor throw ArgumentNullException.
        /// </summary>
        public Context(IEnumerable<string> usingNamespaces)
        {
            _variables = new Dictionary<string, object>();
            _variableDeclarations = new Dictionary<string, Vardec>();
            _usingNamespacesList = new List<string>(usingNamespaces);
            _scope = new Scope();
            _scope.UsingNamespaces.AddRange(usingNamespaces);
            CallbacksActivated = false;
            _callbacks = new Callbacks();
        }

        /// <summary>
        /// Swaps the whole handler set at once; giving the same object to several contexts makes
        /// them share handlers.
        /// </summary>
        internal IContextCallback ContextCallbacks
        {
            get { return _callbacks; }
            set { _callbacks = value; }
        }

        public virtual object GetValue(string varName)
        {
            // A missing name and a name bound to null both give null here; TryGetValue tells them
            // apart.
            var value = _variables.ContainsKey(varName) ? _variables[varName] : null;
            
            if (value is IExpression)
                value = ((IExpression)value).Evaluate(this);
            else if (value is Element)
                value = ((Element) value).Evaluate(this, null);
            return value;
        }

        public virtual bool TryGetValue(string varName, out object value)
        {
            // Evaluates stored expressions the same way as GetValue, but also reports whether the
            // name exists.
            if (_variables.ContainsKey(varName))
            {
                var val = _variables[varName];

                if (val is IExpression)
                    value = ((IExpression)val).Evaluate(this);
                else if (val is Element)
                    value = ((Element)val).Evaluate(this, null);
                else
                    value = val;

                return true;
            }
            else
            {
                value = null;
                return false;
            }
        }

        public virtual bool HasVariable(string varName)
        {
            // Looks only in this context's own variables, never in outer ones, and does not
            // evaluate anything.
            return _variables.ContainsKey(varName);
        }

        public IDictionary<string, Vardec> VariableDeclarations
        {
            get { return _variableDeclarations; }
        }

        public IDictionary<string, object> Variables
        {
            get { return _variables; }
        }

        public IEnumerable<string> VariableNames
        {
            get 
            { 
                if (this is IContextDerivation)
                {
                    var self = this as IContextDerivation;
                    if (self.OuterContext == null)
                        return _variables.Keys;

                    // Union drops duplicates and runs lazily, so a local {a, b} and an outer {b,
                    // c} enumerate as a, b, c, and the result reflects the variables at the time
                    // it is enumerated.
                    return _variables.Keys.Union(self.OuterContext.VariableNames);
                }

                return _variables.Keys; 
            }
        }

        public void DeclareVariable(string variableName, string typeName)
        {
            // Redeclaring a name keeps the existing Vardec object and only changes its type name.
            if (!_variableDeclarations.ContainsKey(variableName))
            {
                var vardec = new Vardec(variableName, typeName);
                _variableDeclarations.Add(variableName, vardec);
            }
            else
            {
                _variableDeclarations[variableName].VarTypeName = typeName;
            }
        }

        public void DeclareVariable(Vardec var)
        {
            // Unlike the string overload, this replaces any existing Vardec with the given object.
            if (!_variableDeclarations.ContainsKey(var.VarName))
            {
                _variableDeclarations.Add(var.VarName, var);
            }
            else
            {
                _variableDeclarations[var.VarName] = var;
            }
        }

        public virtual void BindVariable(string variableName, object value)
        {
            // The old value is looked up only when a handler is active and the name exists;
            // otherwise handlers receive null as the old value.
            var haveaVar = (OnVariableAssigned != null || BeforeVariableAssign != null) && _variables.ContainsKey(variableName);
            var variableValue = haveaVar ? _variables[variableName] : null;
            if (BeforeVariableAssign != null)
            {
                // Runs before anything changes, so an exception here leaves the variable
                // untouched.
                BeforeVariableAssign(variableName, variableValue, value);
            }
            // Removing first lets Add succeed for an existing name, but UnbindVariable also drops
            // the variable's declaration, so rebinding a declared variable loses its Vardec.
            UnbindVariable(variableName);
            _variables.Add(variableName, value);
            if (OnVariableAssigned != null)
            {
                OnVariableAssigned(variableName, variableValue, value);
            }
        }

        public virtual bool SetValueIfDefined(string varName, object value)
        {
            // Updates the value in place and keeps the declaration; for an unknown name it returns
            // false without calling any handler.
            if (_variables.ContainsKey(varName))
            {
                var haveaVar = OnVariableAssigned != null || BeforeVariableAssign != null;
                var variableValue = haveaVar ? _variables[varName] : null;
                if (BeforeVariableAssign != null)
                {
                    BeforeVariableAssign(varName, variableValue, value);
                }
                _variables[varName] = value;
                if (OnVariableAssigned != null)
                {
                    OnVariableAssigned(varName, variableValue, value);
                }
                return true;
            }
            return false;
        }

        public void UnbindVariableDeclaration(string varName)
        {
            if (_variableDeclarations.ContainsKey(varName))
            {
                _variableDeclarations.Remove(varName);
            }
        }

        /// <summary>
        /// Removes both the value and the declaration; names that are not present are ignored.
        /// </summary>
        public void UnbindVariable(string varName)
        {
            if (_variables.ContainsKey(varName))
            {
                _variables.Remove(varName);
            }
            
            UnbindVariableDeclaration(varName);
        }

        public IList<string> UsingNamespaces
        {
            get { return _usingNamespacesList; }
            // Replaces only the list; the scope's namespaces are left as they were.
            set { _usingNamespacesList = value; }
        }

        /// <summary>
        /// Skips names already in the list, using ordinal string equality, and does not touch the
        /// scope's namespaces.
        /// </summary>
        public void AddNamespace(string ns)
        {
            if (!_usingNamespacesList.Contains(ns))
                _usingNamespacesList.Add(ns);
        }

        public virtual IContext New()
        {
            // The new context gets a copy of the namespace list but no variables, declarations or
            // handlers, and its callbacks start deactivated.
            return new Context(_usingNamespacesList);
        }

        public IScope Scope
        {
            get { return _scope; }
        }

        /// <summary>
        /// Master switch for every handler getter below; the constructors set it to false.
        /// </summary>
        public bool CallbacksActivated
        {
            get;
            set;
        }

        /// <summary>
        /// Getters return null while callbacks are deactivated, but setters always store the
        /// handler, so a handler set early starts firing once CallbacksActivated becomes true.
        /// </summary>
        public NewInstanceCreated OnNewInstanceCreated
        {
            get { return CallbacksActivated? _callbacks.OnNewInstanceCreated : null; }
            set { _callbacks.OnNewInstanceCreated = value; }
        }

        public BeforeArrayElementAssigned BeforeArrayElementAssigned
        {
            get { return CallbacksActivated ? _callbacks.BeforeArrayElementAssigned : null; }
            set { _callbacks.BeforeArrayElementAssigned = value; }
        }

        public OnArrayElementAssigned OnArrayElementAssigned
        {
            get { return CallbacksActivated ? _callbacks.OnArrayElementAssigned : null; }
            set { _callbacks.OnArrayElementAssigned = value; }
        }

        /// <summary>
        /// Read by BindVariable and SetValueIfDefined before the stored value changes.
        /// </summary>
        public BeforeVariableAssigned BeforeVariableAssign
        {
            get { return CallbacksActivated ? _callbacks.BeforeVariableAssign : null; }
            set { _callbacks.BeforeVariableAssign = value; }
        }

        /// <summary>
        /// Read by BindVariable and SetValueIfDefined after the new value is stored; it receives
        /// the same old value passed to BeforeVariableAssign.
        /// </summary>
        public VariableAssigned OnVariableAssigned
        {
            get { return CallbacksActivated ? _callbacks.OnVariableAssigned : null; }
            set { _callbacks.OnVariableAssigned = value; }
        }

        public BeforeInstancePropertyChanged BeforeInstancePropertyChanged
        {
            get { return CallbacksActivated ? _callbacks.BeforeInstancePropertyChanged : null; }
            set { _callbacks.BeforeInstancePropertyChanged = value; }
        }

        public InstancePropertyChanged OnInstancePropertyChanged
        {
            get { return CallbacksActivated ? _callbacks.OnInstancePropertyChanged : null; }
            set { _callbacks.OnInstancePropertyChanged = value; }
        }

        public BeforeStaticPropertyChanged BeforeStaticPropertyChanged
        {
            get { return CallbacksActivated ? _callbacks.BeforeStaticPropertyChanged : null; }
            set { _callbacks.BeforeStaticPropertyChanged = value; }
        }

        public StaticPropertyChanged OnStaticPropertyChanged
        {
            get { return CallbacksActivated ? _callbacks.OnStaticPropertyChanged : null; }
            set { _callbacks.OnStaticPropertyChanged = value; }
        }

        public BeforeInstanceMethodExecute BeforeInstanceMethodInvoke
        {
            get { return CallbacksActivated ? _callbacks.BeforeInstanceMethodInvoke : null; }
            set { _callbacks.BeforeInstanceMethodInvoke = value; }
        }

        public InstanceMethodExecuted OnInstanceMethodExecuted
        {
            get { return CallbacksActivated ? _callbacks.OnInstanceMethodExecuted : null; }
            set { _callbacks.OnInstanceMethodExecuted = value; }
        }

        public BeforeStaticMethodExecute BeforeStaticMethodInvoke
        {
            get { return CallbacksActivated ? _callbacks.BeforeStaticMethodInvoke : null; }
            set { _callbacks.BeforeStaticMethodInvoke = value; }
        }

        public StaticMethodExecuted OnStaticMethodExecuted
        {
            get { return CallbacksActivated ? _callbacks.OnStaticMethodExecuted : null; }
            set { _callbacks.OnStaticMethodExecuted = value; }
        }

        /// <summary>
        /// Neither this handler nor OnStatementExecuted is called anywhere in Context; they are
        /// only stored and gated here.
        /// </summary>
        public BeforeStatementExecute BeforeStatementExecute
        {
            get { return CallbacksActivated ? _callbacks.BeforeStatementExecute : null; }
            set { _callbacks.BeforeStatementExecute = value; }
        }

        public OnStatementExecuted OnStatementExecuted
        {
            get { return CallbacksActivated ? _callbacks.OnStatementExecuted : null; }
            set { _callbacks.OnStatementExecuted = value; }
        }
    }
}
