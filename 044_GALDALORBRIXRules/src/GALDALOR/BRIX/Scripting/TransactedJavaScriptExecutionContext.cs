using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.BRIX.Scripting
{
    /// <summary>
    /// Transacted Execution Context wraps a Javascript context as a base for a Transaction
    /// </summary>
    public class TransactedJavaScriptExecutionContext : ITransactedContext
    {
        /// <summary>
        /// Null when the wrapped context does not implement IContextCallback; the callback
        /// properties below then read as false or null and ignore writes.
        /// </summary>
        private IContextCallback _callback;
        private IContext _untransactedContext;

        /// <summary>
        /// Exists only while InTransaction is true; reads and writes go here first and it is set to
        /// null on end or cancel.
        /// </summary>
        private JavaScriptExecutionContext _tempContext;
        /// <summary>
        /// Names unbound during the transaction. A name listed here hides the value still held by
        /// the wrapped context until the transaction is committed.
        /// </summary>
        private List<string> _deletedVariables;

        public TransactedJavaScriptExecutionContext(IContext untransactedContext)
        {
            InTransaction = false;
            _untransactedContext = untransactedContext;
            _tempContext = null;
            _callback = _untransactedContext as IContextCallback;
        }


        /// <summary>
        /// Use GetValue(string varName) method to retreive value of the varName argument. This method is very efficient for getting
        /// the variable value when all the details of the variable are known to the calling method beforehand.
        /// </summary>
        /// <param name="varName">Name of the variable to get the value of</param>
        /// <returns>Null if Variable does not exist</returns>
        public object GetValue(string varName)
        {
            // Lookup order is the transaction's bindings, then its deletions, then the wrapped
            // context. A name bound again after deletion is found in the first step.
            if (InTransaction)
            {
                if (_tempContext.HasVariable(varName))
                    return _tempContext.GetValue(varName);
                else if(_deletedVariables.Contains(varName))
                    return null;
            }
            return _untransactedContext.GetValue(varName); 
        }

        public bool TryGetValue(string varName, out object value)
        {
            if (InTransaction)
            {
                // A name deleted in the transaction reports false here even if the wrapped context
                // still holds it.
                if (_tempContext.TryGetValue(varName, out value))
                    return true;
                else if (_deletedVariables.Contains(varName))
                    return false;
            }
            return _untransactedContext.TryGetValue(varName, out value); 
        }
        /// <summary>
        /// Use HasVariable(string varName) to determine if a variable by the name passed as an argument exists
        /// </summary>
        /// <param name="varName">Name of the variable to check for</param>
        /// <returns>True if found, false otherwise</returns>
        public bool HasVariable(string varName)
        {
            if (InTransaction)
            {
                if (_tempContext.HasVariable(varName))
                    return true;
                else if (_deletedVariables.Contains(varName))
                    return false;
            }
            return _untransactedContext.HasVariable(varName); 
        }

        public IEnumerable<string> VariableNames
        { get {
            // In a transaction, names from both contexts are merged without duplicates, and names
            // deleted in the transaction are left out.
            if (!InTransaction)
                return _untransactedContext.VariableNames;
            else
                return _untransactedContext.VariableNames.Union(_tempContext.VariableNames).Where(n => !_deletedVariables.Contains(n));
        }
        }

        /// <summary>
        /// Use BindVariable(string variableName, object value) to associate a value with variableName
        /// </summary>
        /// <param name="variableName">Name of the variable to bind</param>
        /// <param name="value">any value for the variable to hold</param>
        public void BindVariable(string variableName, object value)
        {
            if (InTransaction)
            {
                _tempContext.BindVariable(variableName, value);
                // Rebinding a deleted name clears its deletion mark, so the commit binds it and
                // does not unbind it afterwards.
                if (_deletedVariables.Contains(variableName))
                {
                    // If this variable was deleted previously, it is no longer deleted
                    _deletedVariables.Remove(variableName);
                }
            }
            else
            {
                _untransactedContext.BindVariable(variableName, value);
            }
        }

        /// <summary>
        /// HasVariable takes transaction deletions into account, so a name deleted in the current
        /// transaction is not set again here.
        /// </summary>
        public bool SetValueIfDefined(string varName, object value)
        {
            if (HasVariable(varName))
            {
                BindVariable(varName, value);
                return true;
            }
            return false;
        }


        /// <summary>
        /// Use UnbindVariable(string varName) to remove variable defined by varName from the context
        /// </summary>
        /// <param name="varName">Name of the variable to remove association for</param>
        public void UnbindVariable(string varName)
        {
            if (InTransaction)
            {
                if (_tempContext.HasVariable(varName))
                    _tempContext.UnbindVariable(varName); // unbind any temporary variables defined long as we're in transaction
                // The name is recorded even when only the wrapped context holds it, so the commit
                // unbinds it there as well.
                if (!_deletedVariables.Contains(varName))
                {
                    // Keep track of any variables removed, so we can manage transaction
                    _deletedVariables.Add(varName);
                }
            }
            else
            {
                _untransactedContext.UnbindVariable(varName);
            }
        }

        public IList<string> UsingNamespaces
        {
            get { return _untransactedContext.UsingNamespaces; }
            set { _untransactedContext.UsingNamespaces = value; }
        }

        /// <summary>
        /// A transacted context cannot produce another one; callers construct a new instance around
        /// an IContext themselves.
        /// </summary>
        public IContext New()
        {
            throw new NotSupportedException("Unable to create a new transacted context from an existing transacted context. Use explicit construction");
        }

        /// <summary>
        /// Creates a new temporary execution context where actions are temporarily stored until
        /// a Transactioned Script Execution is committed to the script.
        /// </summary>
        public void BeginTransaction()
        {
            // Each call starts an empty scratch context. Calling it again while a transaction is
            // open discards the pending changes without committing them.
            InTransaction = true;
            // The scratch context shares the wrapped context's callbacks, so assignments made in
            // the transaction still raise change notifications when they happen. Without a
            // callback they stay off.
            _tempContext = new JavaScriptExecutionContext { CallbacksActivated = _callback != null, ContextCallbacks = _callback };
            _deletedVariables = new List<string>();
        }

        /// <summary>
        /// Takes all the temporary variables in context and moves them into the main context
        /// </summary>
        public void EndTransaction()
        {
            if (!InTransaction)
                return;

            // Callbacks are switched off during the commit so that copying values into the wrapped
            // context does not report each change a second time. Without a callback this reads
            // false and the writes are ignored.
            bool callbackActivated = CallbacksActivated;
            CallbacksActivated = false; // De-activate Callbacks temporarily

            // Bindings are applied before deletions. A name cannot be in both lists, because
            // BindVariable clears the deletion mark and UnbindVariable removes the scratch
            // binding.
            foreach (string varName in _tempContext.Variables.Keys)
            {
                // Commit Variable into Main Transaction
                _untransactedContext.BindVariable(varName, _tempContext.GetValue(varName));
            }

            foreach (string varName in _deletedVariables)
            {
                // Delete variables from the Main Transactions
                _untransactedContext.UnbindVariable(varName);
            }
            _tempContext.CallbacksActivated = false;
            _tempContext = null;
            _deletedVariables = null;
            InTransaction = false;

            // Reactivate if originally true
            CallbacksActivated = callbackActivated;
        }

        /// <summary>
        /// Throws away the temporary context
        /// </summary>
        public void CancelTransaction()
        {
            // The wrapped context is never touched here, so all bindings and deletions from the
            // transaction are lost. This is also harmless when no transaction is open.
            _tempContext = null;
            _deletedVariables = null;
            InTransaction = false;
        }


        #region IContextCallback Implementation
        /// <summary>
        /// True while a transaction is in progress
        /// </summary>
        public bool InTransaction { get; private set; }


        /// <summary>
        /// Shows if change callbacks are activated or not
        /// </summary>
        public bool CallbacksActivated
        {
            get
            {
                if (_callback == null)
                    return false;
                return _callback.CallbacksActivated;
            }
            set
            {
                if (_callback != null)
                    _callback.CallbacksActivated = value;
            }
        }

        /// <summary>
        /// Method is called after a new Instance of a Type is created. There are 3 types of instances
        ///   1. Instances of .Net CLR Types (Structures as well as Classes)
        ///   2. Array Instances
        ///   3. Dictionary Instance (Object's prototype that can be cast as a Dictionary)
        /// </summary>
        public NewInstanceCreated OnNewInstanceCreated
        {
            get
            {
                if (_callback == null)
                    return null;
                return _callback.OnNewInstanceCreated;
            }
            set
            {
                if (_callback != null)
                    _callback.OnNewInstanceCreated = value;
            }
        }

        /// <summary>
        /// Property is called before an Array element is assigned
        /// </summary>
        public BeforeArrayElementAssigned BeforeArrayElementAssigned
        {
            get
            {
                if (_callback == null)
                    return null;
                return _callback.BeforeArrayElementAssigned;
            }
            set
            {
                if (_callback != null)
                    _callback.BeforeArrayElementAssigned = value;
            }
        }

        /// <summary>
        /// Method is called after array element is assigned
        /// </summary>
        public OnArrayElementAssigned OnArrayElementAssigned
        {
            get
            {
                if (_callback == null)
                    return null;
                return _callback.OnArrayElementAssigned;
            }
            set
            {
                if (_callback != null)
                    _callback.OnArrayElementAssigned = value;
            }
        }

        /// <summary>
        /// Method is called before any variable that is not bound to a .Net property is assigned
        /// </summary>
        public BeforeVariableAssigned BeforeVariableAssign
        {
            get
            {
                if (_callback == null)
                    return null;
                return _callback.BeforeVariableAssign;
            }
            set
            {
                if (_callback != null)
                    _callback.BeforeVariableAssign = value;
            }
        }

        /// <summary>
        /// Method is called after any variable that is not bound to a .Net property is executed
        /// </summary>
        public VariableAssigned OnVariableAssigned
        {
            get
            {
                if (_callback == null)
                    return null;
                return _callback.OnVariableAssigned;
            }
            set
            {
                if (_callback != null)
                    _callback.OnVariableAssigned = value;
            }
        }

        /// <summary>
        /// Method is called before any instance (Structures, classes or named delegates) property is assigned a value
        /// </summary>
        public BeforeInstancePropertyChanged BeforeInstancePropertyChanged
        {
            get
            {
                if (_callback == null)
                    return null;
                return _callback.BeforeInstancePropertyChanged;
            }
            set
            {
                if (_callback != null)
                    _callback.BeforeInstancePropertyChanged = value;
            }
        }

        /// <summary>
        /// Method is called after any instance (Structures, classes or named delegates) is assigned a value
        /// </summary>
        public InstancePropertyChanged OnInstancePropertyChanged
        {
            get
            {
                if (_callback == null)
                    return null;
                return _callback.OnInstancePropertyChanged;
            }
            set
            {
                if (_callback != null)
                    _callback.OnInstancePropertyChanged = value;
            }
        }

        /// <summary>
        /// Method is called before any static class property is modified
        /// </summary>
        public BeforeStaticPropertyChanged BeforeStaticPropertyChanged
        {
            get
            {
                if (_callback == null)
                    return null;
                return _callback.BeforeStaticPropertyChanged;
            }
            set
            {
                if (_callback != null)
                    _callback.BeforeStaticPropertyChanged = value;
            }
        }

        /// <summary>
        /// Method is called after any static class property is modified
        /// </summary>
        public StaticPropertyChanged OnStaticPropertyChanged
        {
            get
            {
                if (_callback == null)
                    return null;
                return _callback.OnStaticPropertyChanged;
            }
            set
            {
                if (_callback != null)
                    _callback.OnStaticPropertyChanged = value;
            }
        }

        /// <summary>
        /// Method is called before any instance method execution
        /// </summary>
        public BeforeInstanceMethodExecute BeforeInstanceMethodInvoke
        {
            get
            {
                if (_callback == null)
                    return null;
                return _callback.BeforeInstanceMethodInvoke;
            }
            set
            {
                if (_callback != null)
                    _callback.BeforeInstanceMethodInvoke = value;
            }
        }

        /// <summary>
        /// Method is called after any instance method execution
        /// </summary>
        public InstanceMethodExecuted OnInstanceMethodExecuted
        {
            get
            {
                if (_callback == null)
                    return null;
                return _callback.OnInstanceMethodExecuted;
            }
            set
            {
                if (_callback != null)
                    _callback.OnInstanceMethodExecuted = value;
            }
        }

        /// <summary>
        /// Method is called before any static class method is executed
        /// </summary>
        public BeforeStaticMethodExecute BeforeStaticMethodInvoke
        {
            get
            {
                if (_callback == null)
                    return null;
                return _callback.BeforeStaticMethodInvoke;
            }
            set
            {
                if (_callback != null)
                    _callback.BeforeStaticMethodInvoke = value;
            }
        }

        /// <summary>
        /// Method is called after any static class method is executed
        /// </summary>
        public StaticMethodExecuted OnStaticMethodExecuted
        {
            get
            {
                if (_callback == null)
                    return null;
                return _callback.OnStaticMethodExecuted;
            }
            set
            {
                if (_callback != null)
                    _callback.OnStaticMethodExecuted = value;
            }
        }

        /// <summary>
        /// Method is called before any expression is evaluated
        /// </summary>
        public BeforeStatementExecute BeforeStatementExecute
        {
            get
            {
                if (_callback == null)
                    return null;
                return _callback.BeforeStatementExecute;
            }
            set
            {
                if (_callback != null)
                    _callback.BeforeStatementExecute = value;
            }
        }

        /// <summary>
        /// Method is called after any expression is executed
        /// </summary>
        public OnStatementExecuted OnStatementExecuted
        {
            get
            {
                if (_callback == null)
                    return null;
                return _callback.OnStatementExecuted;
            }
            set
            {
                if (_callback != null)
                    _callback.OnStatementExecuted = value;
            }
        }
        #endregion
    }
} // namespace
