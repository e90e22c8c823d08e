/*
 * Serves as both the task execution context and the script engine's variable context for tasks
 * that run scripts. Reads consult scope variables and the current This object, whose task
 * variables, properties and fields are reached through reflection at any visibility. Writes go to
 * a matching property or field on This, or else into the scope. Derived contexts are cached per
 * key in DerivedTaskContexts and searched depth-first. A lazily opened job connection is polled to
 * suspend or abort execution.
 */
using System;
using System.Collections.Generic;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.TaskExecution;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.CodeGen;
using Weldetec.TaskExecution;
using System.Reflection;
using System.Linq;

namespace GALDALOR.BRIX.Rules.Tasks
{
    /// <summary>
    /// A specialised task context which holds a binding to employer owned rule execution application and can thus be
    /// used in conjunction with script execution tasks which use the JScript engine for evaluating rules
    /// </summary>
    public class DualRuleTaskExecutionContext : ParallelTaskExecutionContext, IContext, IContextDerivation, IJobExecutionContext
    {
        #region Members
        /// <summary>
        /// Namespaces the script engine may resolve type names from; every constructor seeds two
        /// defaults.
        /// </summary>
        private List<string> _usingNamespaces;
        /// <summary>
        /// Created from Job.Connection on the first read of Connection and reused after that; it
        /// stays null while Job is null.
        /// </summary>
        private ITaskExecutionMonitorAndControl _connection;

        #endregion
        public DualRuleTaskExecutionContext()
        {
            _usingNamespaces = new List<string>();
            _Init();
        }

        /// <summary>
        /// The two defaults from _Init come first and the caller's namespaces are appended without
        /// a duplicate check; a null sequence leaves only the defaults.
        /// </summary>
        public DualRuleTaskExecutionContext(IEnumerable<string> usingNamespaces)
        {
            _usingNamespaces = new List<string>();

            _Init();

            if (usingNamespaces != null)
            {
                _usingNamespaces.AddRange(usingNamespaces);
            }
        }

        /// <summary>
        /// Nested contexts made through this constructor start with the default namespaces.
        /// </summary>
        private DualRuleTaskExecutionContext(IExecutionContext nestedContext)
            : base(nestedContext)
        {
            _usingNamespaces = new List<string>();
            _Init();
        }

        /// <summary>
        /// Each constructor calls this right after creating an empty list, so a fresh context holds
        /// exactly these two entries before any caller-supplied ones.
        /// </summary>
        private void _Init()
        {
            _usingNamespaces.Add("Weldetec.TaskExecution");
            _usingNamespaces.Add("GALDALOR.BRIX.Rules.Tasks");            
        }

        /// <summary>
        /// Checks in three stages and stops at the first hit: a task variable when This is an
        /// ITask, then an instance property with a getter or an instance field on This, and last
        /// the base context's variables. A property without a getter hides a field of the same
        /// name, because the field is only looked up when no property exists.
        /// </summary>
        public override bool HasVariable(string varName)
        {
            bool result = false;
            object thisValue = This;

            if (thisValue is ITask && ((ITask)thisValue).HasTaskVariable(varName))
            {
                result = true;
            }
            else if (thisValue != null)
            {
                Type thisType = thisValue.GetType();

                PropertyInfo property = thisType.GetProperty(varName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                if (property != null)
                {
                    MethodInfo getter = property.GetGetMethod(true);

                    if (getter != null)
                    {
                        result = true;
                    }
                }
                else
                {
                    FieldInfo field = thisType.GetField(varName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                    if (field != null)
                    {
                        result = true;
                    }
                }
            }

            if (!result)
            {
                result = base.HasVariable(varName);
            }

            return result;
        }

        /// <summary>
        /// Lookup order differs from HasVariable: the scope indexer comes first, so a scope
        /// variable shadows a member of This with the same name. Stored IExpression and Element
        /// values are evaluated against this context, so callers receive the computed value and not
        /// the expression.
        /// </summary>
        public object GetValue(string varName)
        {
            if (String.Equals(varName, "this"))
            {
                return This;
            }

            // A scope variable bound to null looks the same as a missing one here and falls
            // through to the lookup on This.
            object value = this[varName];

            if (value is IExpression)
            {
                value = ((IExpression)value).Evaluate(this);
            }
            else if (value is Element)
            {
                value = ((Element)value).Evaluate(this, null);
            }
            else if (value == null)
            {
                //Var could not be resolved in Scope variables

                object thisValue = This;

                if (thisValue is ITask && ((ITask)thisValue).HasTaskVariable(varName))
                {
                    value = ((ITask)thisValue).GetTaskVariable(varName);
                }
                else if (thisValue != null)
                {
                    Type thisType = thisValue.GetType();                    
                    PropertyInfo property = thisType.GetProperty(varName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                    if (property != null)
                    {
                        MethodInfo getter = property.GetGetMethod(true);

                        if (getter != null)
                        {
                            // Non-public getters are invoked as well, because GetGetMethod(true)
                            // also returns them.
                            value = getter.Invoke(thisValue, new object[] { });
                        }
                    }
                    else
                    {
                        FieldInfo field = thisType.GetField(varName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                        if (field != null)
                        {
                            value = field.GetValue(thisValue);
                        }
                    }
                }
            }

            return value;
        }


        /// <summary>
        /// A name that HasVariable accepts can still yield null, for example from a property whose
        /// getter returns null, so true does not imply a non-null value.
        /// </summary>
        public bool TryGetValue(string varName, out object value)
        {
            if (HasVariable(varName))
            {
                value = GetValue(varName);
                return true;
            }
            value = null;
            return false;
        }

        /// <summary>
        /// Only names that HasVariable already knows are written, so this never adds a new name;
        /// BindVariable then decides whether the value goes to This or to the scope.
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
        /// The copy receives the namespaces only. Its constructor adds the defaults and then the
        /// whole current list, defaults included.
        /// </summary>
        public IContext New()
        {
            return new DualRuleTaskExecutionContext(UsingNamespaces);
        }

        /// <summary>
        /// A new dictionary is built from the base scope on every read, so edits to it never reach
        /// the scope; Dictionary.Add throws ArgumentException if two scope variables share a name.
        /// </summary>
        private IDictionary<string, object> Variables
        {
            get
            {
                IList<IContextVariable> vars = base.Variables;
                IDictionary<string, object> varDict = new Dictionary<string, object>();
                foreach (var ev in vars)
                {
                    varDict.Add(ev.Name, ev.Value);
                }
                return varDict;
            }
        }

        /// <summary>
        /// The keys come from a fresh snapshot and list scope variables only, not the members of
        /// This that HasVariable also accepts.
        /// </summary>
        public IEnumerable<string> VariableNames
        {
            get
            {
                IDictionary<string, object> vars = Variables;

                return vars.Keys;
            }
        }

        /// <summary>
        /// The name "this" replaces the This object itself. Any other name goes to an instance
        /// property with a setter, or to an instance field, on This. Convert.ChangeType is applied
        /// when the value's type is neither the member's type nor assignable to it, so a string "5"
        /// bound to an int property becomes 5. The scope indexer is used only when This is null or
        /// has no such member.
        /// </summary>
        public void BindVariable(string variableName, object value)
        {
            if (variableName == "this")
            {
                This = value;
            }
            else
            {
                bool attributeAlreadyHandled = false;
                object thisValue = This;
                if (thisValue != null)
                {
                    Type thisType = thisValue.GetType();
                    Type propVarType = (value == null) ? null : value.GetType();
                    
                    PropertyInfo property = thisType.GetProperty(variableName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                    // A property that has no setter logs an error and throws; the value does not
                    // fall back to a scope variable.
                    if (property != null)
                    {
                        MethodInfo setter = property.GetSetMethod(true);

                        if (setter != null)
                        {
                            object outVal;
                            // A null value skips conversion and is assigned as it is; errors from
                            // Convert.ChangeType, such as a non-numeric string bound to an int,
                            // propagate to the caller.
                            if ((propVarType != null) && (!property.PropertyType.Equals(propVarType))
                                && (!property.PropertyType.IsInstanceOfType(value)))
                            {
                                outVal = Convert.ChangeType(value, property.PropertyType);
                            }
                            else 
                                outVal = value;

                            setter.Invoke(thisValue, new object[] { outVal });
                            attributeAlreadyHandled = true;
                        }
                        else
                        {
                            var message = String.Format("Unable to set property {0} on type {1}. Property has no setter", variableName, thisType.Name);
                            LogUtility.Error(message);
                            throw new ArgumentNullException(message);
                        }
                    }
                    else
                    {
                        FieldInfo field = thisType.GetField(variableName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                        if (field != null)
                        {
                            object outVal;
                            if ((propVarType != null) && (!field.FieldType.Equals(propVarType))
                              && (!field.FieldType.IsInstanceOfType(value)))
                            {
                                outVal = Convert.ChangeType(value, field.FieldType);
                            }
                            else
                                outVal = value;                            
                            field.SetValue(thisValue, outVal);
                            attributeAlreadyHandled = true;
                        }
                    }
                }
                if (!attributeAlreadyHandled)
                    this[variableName] = value;
            }
        }

        /// <summary>
        /// Only the first scope variable with that name is removed; a property or field of This
        /// with the same name is left as it is.
        /// </summary>
        public void UnbindVariable(string varName)
        {
            // Variables is rebuilt from the scope on each access, so the removal acts on the
            // scope's own list, under the lock the scope takes for it.
            IList<IContextVariable> vars = base.Variables;
            lock (vars)
            {
                IContextVariable variable = vars.FirstOrDefault(v => v.Name == varName);
                if (variable != null)
                {
                    vars.Remove(variable);
                }
            }
        }

        /// <summary>
        /// The getter returns the live list, so callers that add to it change this context
        /// directly. The setter copies the given sequence, which drops the two defaults unless they
        /// are included, and the List constructor throws on null.
        /// </summary>
        public IList<string> UsingNamespaces
        {
            get
            {
                return _usingNamespaces;
            }
            set
            {
                _usingNamespaces = new List<string>(value);
            }
        }

        /// <summary>
        /// Duplicates are skipped using List.Contains, which compares strings ordinally.
        /// </summary>
        public void AddNamespace(string ns)
        {
            if (!_usingNamespaces.Contains(ns))
            {
                _usingNamespaces.Add(ns);
            }
        }

        /// <summary>
        /// Contexts are cached per index, so a repeated index returns the earlier context and
        /// ignores the new self and nestedContext. For a new index, the new context is stored on
        /// self when self is ITaskData without a TaskContext and execution has not started, and
        /// then ConnectDerivedContext is called with the index.
        /// </summary>
        protected override IExecutionContext New(object index, object self, IExecutionContext nestedContext)
        {
            IExecutionContext context = null;

            if (DerivedTaskContexts.ContainsKey(index))
            {
                context = DerivedTaskContexts[index];
            }
            else
            {
                var innerContext = new DualRuleTaskExecutionContext(nestedContext);

                if (!IsExecuting && 
                    self is ITaskData)
                {
#pragma warning disable 0618
                    var td = self as ITaskData;
                    if (td.TaskContext == null)
                    {
                        td.TaskContext = innerContext;
                    }
#pragma warning restore 0618
                }

                context = innerContext;

                ConnectDerivedContext(innerContext, self, index);
            }

            return context;
        }

        /// <summary>
        /// Only IExecutionContext implementations are stored; any other context is logged and not
        /// registered.
        /// </summary>
        public void RegisterDerivedContext(object key, IContext derivedContext)
        {
            if (derivedContext is IExecutionContext)
            {
                DerivedTaskContexts.Add(key, derivedContext as IExecutionContext);
            }
            else
            {
                var message = String.Format("Unable to register contexts of type {0} as derived context of type {1}. Derived contexts should implement IExecutionContext interface",
                    derivedContext.GetType(), GetType());

                Log.Error(message, this);
            }
        }

        public IContext GetDerivedContext(object key)
        {
            if (DerivedTaskContexts.ContainsKey(key))
            {
                return DerivedTaskContexts[key] as IContext;
            }

            return null;
        }
        #region IContextDerivation Members

        IContext IContextDerivation.New(object self)
        {
            return New(self) as IContext;
        }

        IContext IContextDerivation.New(object index, object self)
        {
            return New(index, self) as IContext;
        }

        /// <summary>
        /// The direct lookup by key comes first. After that each derived context that implements
        /// IContextDerivation is searched in turn, and the first non-null result wins; derived
        /// contexts without that interface are not searched deeper.
        /// </summary>
        public IContext FindContext(object contextKey)
        {
            IContext context = GetDerivedContext(contextKey);

            if (context == null)
            {
                foreach (var derived in DerivedTaskContexts.Values)
                {
                    if (derived is IContextDerivation)
                    {
                        context = ((IContextDerivation)derived).FindContext(contextKey);

                        if (context != null)
                        {
                            break;
                        }
                    }
                }
            }

            return context;
        }

        IContext IContextDerivation.OuterContext
        {
            get { return OuterContext as IContext; }
        }

        IContext IContextDerivation.RootContext
        {
            get { return RootContext as IContext; }
        }

        #endregion
        #region Implementation of IJobExecutionContext

        public TaskExecution.TaskExecutionJob Job { get; set; }

        /// <summary>
        /// The connection is opened on the first read once Job is set and then cached, so assigning
        /// another Job later keeps the first connection.
        /// </summary>
        public ITaskExecutionMonitorAndControl Connection
        {
            get
            {
                if (_connection == null && Job != null)
                {
                    _connection = Job.Connection.NewConnection();
                }

                return _connection;
            }
        }

        /// <summary>
        /// Does nothing when there is no connection or Job. A suspended job blocks this thread,
        /// which re-reads the state every 300 ms; any other state returns at once.
        /// </summary>
        public override void CheckIfSuspendOrAbort()
        {
            ITaskExecutionMonitorAndControl connection = Connection;

            if (connection != null && Job != null)
            {
                TaskExecution.TaskExecutionJobState state = connection.GetJobState(Job.JobId);

                //Abort the execution
                if (state == TaskExecution.TaskExecutionJobState.Aborted || state == TaskExecution.TaskExecutionJobState.Aborted)
                {
                    AbortTaskExecution();
                    ExitIfJobIsAborted();
                }
                else if (state == TaskExecution.TaskExecutionJobState.Suspended)
                {
                    SuspendTaskExecution();

                    // The loop ends on any state other than Suspended, and the method returns
                    // without acting on the new state, so an abort that ends a suspension is only
                    // handled by a later call.
                    while (state == TaskExecution.TaskExecutionJobState.Suspended)
                    {
                        System.Threading.Thread.Sleep(300);
                        state = connection.GetJobState(Job.JobId);
                    }
                }
            }
        }
        #endregion
    }
}
