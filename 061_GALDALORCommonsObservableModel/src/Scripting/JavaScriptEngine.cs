/*
 * Runs JavaScript source against one execution context that lives as long as the engine, so
 * variables bound or assigned by one script stay visible to the next script and to GetValue and
 * HasVariable. Namespaces, global types, global objects, well-known types and named functions are
 * first collected through the Add and Register methods. Each Execute then builds a fresh
 * JavaScriptExpression from those collections. It wires callbacks that rename scriptable values
 * after the variable they are assigned to, raise this engine's events and turn property validation
 * errors into exceptions, then parses and evaluates. Registrations made between calls take effect
 * from the next Execute, because nothing but the context is kept between runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.Brix.Scripting;
using GALDALOR.Brix.Scripting.Units;
namespace GALDALOR.Commons.ObservableModel.Scripting
{
    /// <summary>
    /// JavaScript scripting engine to be consumed by upper layer scripting service.
    /// It only supports JavaScript right now
    /// </summary>
    public class JavaScriptEngine : IScriptingService
    {

        #region Fields
        //Current instance variable name with in script environment,
        //It indicates current instance
        private const string CurentVariableName = "this";

        //Wellknown type list
        private Collection<Type> wellKnownTypes;

        //Context per session
        protected readonly JavaScriptExecutionContext context;

        //Global objects
        private readonly Collection<object> globalObjects;

        //Global types
        private readonly Collection<Type> globalTypes;
        //Global namespaces
        private readonly Collection<string> usingNamespaces;

        //ReadOnly Wrapper of global objects
        private ReadOnlyCollection<object> readOnlyGlobalObjects;

        //Dict of global functions
        private Dictionary<string, GlobalFunction> globalFunctions;

        /// <summary>
        /// Pairs a registered name with its delegate so that every Execute can hand both to the new
        /// expression through RegisterScriptFunction.
        /// </summary>
        private class GlobalFunction
        {
            public string FunctionName;
            public Delegate Func;

            public GlobalFunction(string functionName, Delegate func)
            {
                FunctionName = functionName;
                Func = func;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised for every object the script constructs, through the expression's new-instance
        /// callback wired in Execute.
        /// </summary>
        public event EventHandler<NewInstanceCreatedEventArgs> NewInstanceCreated;
        /// <summary>
        /// Raised after each variable assignment in a script, with both the old and the new value;
        /// no event args are built when nobody is subscribed.
        /// </summary>
        public event EventHandler<VariableAssignedEventArgs> VariableAssigned;
        /// <summary>
        /// Raised only when an assigned value is both scriptable and an ObservableObject and its
        /// ScriptableName has just been changed to match the variable.
        /// </summary>
        public event EventHandler<ObservableObjectCreatedAndAssignedEventArgs> ObservableObjectCreatedAndAssigned;

        #endregion

        #region Properties
        //Scripting services which could be consumed by upper layer.
        public ICollection<IScriptLogger> JournalServices { get; private set; }

        #region JS-spcific properties

        #endregion


        #endregion

        #region Constructor & Destructor
        /// <summary>
        /// All collections start empty except the well-known types, which InitializeDefaultTypes
        /// fills with the primitive collection types; strings are unquoted as double-quoted by
        /// default.
        /// </summary>
        public JavaScriptEngine()
        {
            JournalServices = new Collection<IScriptLogger>();
            globalObjects = new Collection<object>();
            globalTypes = new Collection<Type>();
            usingNamespaces = new Collection<string>();
            // The single context shared by every Execute, GetValue, HasVariable, BindVariable and
            // UnbindVariable call for the engine's lifetime.
            context = new JavaScriptExecutionContext();
            StringUnquotionOption = JavaScriptExpression.StringUnquotingOptions.DoubleQuoted;
            InitializeDefaultTypes();
        }



        #endregion

        #region Public API's

        #region JS-specific API



        /// <summary>
        /// Copied into the expression options on every Execute, so a change applies from the next
        /// script run onward.
        /// </summary>
        public JavaScriptExpression.StringUnquotingOptions StringUnquotionOption { get; set; }



        #endregion


        #endregion

        #region IScriptingService Member

        /// <summary>
        /// API to extend the array of global functions
        /// </summary>
        /// <param name="functionName"></param>
        /// <param name="func"></param>
        public void RegisterGlobalFunction(string functionName, Delegate func)
        {
            // The dictionary is created lazily; until the first registration, Execute skips
            // function registration entirely.
            if (globalFunctions == null)
            {
                globalFunctions = new Dictionary<string, GlobalFunction>();
            }

            // The first registration wins: a later call with the same name is ignored rather than
            // replacing the stored delegate.
            if (!globalFunctions.ContainsKey(functionName))
            {
                globalFunctions.Add(functionName, new GlobalFunction(functionName, func));
            }
        }

        /// <summary>
        /// Appends increasing counters to the base name until the context holds no variable of that
        /// name. For example, with base "box" and box1 and box2 already bound, it tries box1, then
        /// box2, and returns "box3". The loop has no upper bound and ends only when a free name is
        /// found.
        /// </summary>
        public String SuggestVariableName(string initialVariableName)
        {
            var builder = new StringBuilder(initialVariableName);
            int postFix = 1;

            while (true)
            {
                var postfixStr = postFix.ToString(CultureInfo.InvariantCulture);
                builder.Append(postfixStr);

                var suggestedVariableName = builder.ToString();
                //Returns suggested variable name if there is no variable has same name.
                if (!HasVariable(suggestedVariableName))
                {
                    return suggestedVariableName;
                }
                if (postFix > 0)
                {
                    // Strips the counter just appended, so the next counter is appended to the
                    // bare base name ("box2", not "box12").
                    builder.Remove(builder.Length - postfixStr.Length, postfixStr.Length);
                }
                postFix++;
            }
        }

        /// <summary>
        /// Execute script and return result
        /// </summary>
        /// <param name="script">scripts</param>
        /// <returns>execution result</returns>
        public object Execute(string script)
        {
            // A new expression is built on each call from the current registrations, so no parse
            // state carries over between scripts; each call also gets its own
            // ScriptableQuantityProvider.
            var expression = new JavaScriptExpression(usingNamespaces, globalTypes, globalObjects, wellKnownTypes) { QuantityProvider = new ScriptableQuantityProvider() };

            //if we have the options, change the option to double quote so we won't confuse with single qoute for string and char type
            if (expression.Options != null)
            {
                // When Options is null, the engine's StringUnquotionOption is not applied to this
                // run.
                expression.Options.StringUnquotingOption = StringUnquotionOption;
            }

            //register custom functions
            if (globalFunctions != null)
            {
                foreach (var globalFunction in globalFunctions.Values)
                {
                    // Every registered function is registered again on each new expression, since
                    // the expression is not reused.
                    expression.RegisterScriptFunction(globalFunction.FunctionName, globalFunction.Func);
                }
            }

            //need to scriptable name
            expression.NotifyBeforeVariableAssigned((varName, oldValue, newValue) =>
                                                        {
                                                            // Renames a scriptable value after the variable it
                                                            // is being assigned to, so later serialized scripts
                                                            // can refer to it by that name. Assignments to
                                                            // "this" are skipped. A value that already carries
                                                            // the name is also skipped, so repeating an
                                                            // assignment neither renames nor raises the event
                                                            // again.
                                                            var so = newValue as IScriptableObject;
                                                            if (so != null && varName != CurentVariableName && so.ScriptableName != varName)
                                                            {
                                                                so.BeginInit();
                                                                so.ScriptableName = varName;
                                                                so.EndInit();

                                                                var observableObject = so as ObservableObject;
                                                                if (observableObject != null)
                                                                {
                                                                    OnObservableObjectCreatedAndAssigned(observableObject, varName);
                                                                }
                                                            }
                                                        });

            //Notify incoming variable assigned event
            expression.NotifyOnVariableAssigned((varName, oldValue, newValue) =>
            {
                // No event args are allocated when there are no subscribers.
                if (VariableAssigned == null)
                {
                    return;
                }
                var eventArgs = new VariableAssignedEventArgs(varName, oldValue, newValue);
                VariableAssigned(this, eventArgs);
            });

            // Forwarded directly to OnNewInstanceCreated, which raises NewInstanceCreated.
            expression.NotifyOnNewInstanceOfType(OnNewInstanceCreated);

            expression.NotifyOnPropertyChanged((instance, propertyName, oldValue, value) =>
                                                   {
                                                       // After each property set, an object that reports an
                                                       // error for that property has the error cleared and
                                                       // a ValidationException is thrown. The exception
                                                       // propagates out of Evaluate and Execute. The error
                                                       // is cleared before throwing, so the object no
                                                       // longer reports it afterward.
                                                       var dataErrorInfo = instance as IDataErrorInfoEx;
                                                       if (dataErrorInfo != null)
                                                       {
                                                           var error = dataErrorInfo[propertyName];
                                                           if (!string.IsNullOrEmpty(error))
                                                           {
                                                               dataErrorInfo.ClearError(propertyName);
                                                               throw new System.ComponentModel.DataAnnotations.ValidationException(error);
                                                           }
                                                       }
                                                   });

            //Parse script
            expression.Parse(script);

            //Evaluate
            var result = expression.Evaluate(context);
            // Evaluation runs in the shared context, so variables the script assigns remain
            // readable through GetValue and later Execute calls.
            return result;
        }

        /// <summary>
        /// Any exception from parsing, evaluation or the validation callback is caught; output is
        /// then null and the result false.
        /// </summary>
        public bool TryExecute(string command, out object output)
        {
            try
            {
                output = Execute(command);
                return true;
            }
            catch (Exception)
            {
                output = null;
                return false;
            }
        }

        /// <summary>
        /// Global objects bound
        /// </summary>
        public ICollection<object> GlobalObjects
        {
            get
            {
                // The read-only wrapper is created on first access and views the live
                // globalObjects list, so objects added later through AddGlobalObject show through
                // it.
                return readOnlyGlobalObjects ?? (readOnlyGlobalObjects = new ReadOnlyCollection<object>(globalObjects));
            }
        }

        public T GetValue<T>(string variableName)
        {
            // A direct cast: it throws InvalidCastException if the stored value is not a T, and
            // NullReferenceException when a null is unboxed into a value type T.
            return (T)context.GetValue(variableName);
        }

        public object GetValue(string variableName)
        {
            return context.GetValue(variableName);
        }

        public bool HasVariable(String variableName)
        {
            // Null or empty names report false without consulting the context.
            if (string.IsNullOrEmpty(variableName))
            {
                return false;
            }

            return context.HasVariable(variableName);
        }

        public bool HasVariable(IScriptableObject scriptableObject)
        {
            // Matches by the values' default equality, whatever name the object is bound under.
            return context.Variables.Values.Contains(scriptableObject);
        }

        public void BindVariable(string variableName, object value)
        {
            // Null or empty names are rejected with ArgumentException before the context is
            // touched.
            if(string.IsNullOrEmpty(variableName))
            {
                throw new ArgumentException("variableName is invalid");
            }
            context.BindVariable(variableName, value);
        }

        public void UnbindVariable(string variableName)
        {
            if(string.IsNullOrEmpty(variableName))
            {
                throw new ArgumentException("variableName is invalid");
            }
            context.UnbindVariable(variableName);
        }

        /// <summary>
        /// Each Add method ignores a value that is already present, so the collections handed to
        /// every new expression hold no duplicates.
        /// </summary>
        public void AddWellKnownType(System.Type type)
        {
            if (!wellKnownTypes.Contains(type))
            {
                wellKnownTypes.Add(type);
            }
        }

        public void AddGlobalObject(object obj)
        {
            if (!globalObjects.Contains(obj))
            {
                globalObjects.Add(obj);
            }
        }

        public void AddGlobalType(Type type)
        {
            if (!globalTypes.Contains(type))
            {
                globalTypes.Add(type);
            }
        }

        public void AddNamespace(String ns)
        {
            if (!usingNamespaces.Contains(ns))
            {
                usingNamespaces.Add(ns);
            }
        }
        /// <summary>
        /// Does nothing here; the context and all registrations survive a call. Derived engines may
        /// override it.
        /// </summary>
        public virtual void Reset()
        {
        }
        #endregion

        #region Private or helper methods

        protected void OnNewInstanceCreated(object newInstance)
        {
            // Copying the delegate to a local keeps the null check and the call on the same
            // subscriber list, even if a handler detaches in between.
            var newInstanceCreated = NewInstanceCreated;
            if (newInstanceCreated != null)
            {
                newInstanceCreated(this, new NewInstanceCreatedEventArgs(newInstance));
            }
        }

        protected void OnObservableObjectCreatedAndAssigned(ObservableObject newInstance, string scriptableName)
        {
            var observableObjectCreatedAndAssigned = ObservableObjectCreatedAndAssigned;
            if (observableObjectCreatedAndAssigned != null)
            {
                observableObjectCreatedAndAssigned(this, new ObservableObjectCreatedAndAssignedEventArgs(newInstance, scriptableName));
            }
        }

        /// <summary>
        /// Called only from the constructor. It assigns the well-known type list, so it must run
        /// before AddWellKnownType, which reads that list.
        /// </summary>
        private void InitializeDefaultTypes()
        {
            wellKnownTypes = new Collection<Type>
                                 {
                                     typeof(Int32Collection),
                                     typeof(Int64Collection), 
                                     typeof(DoubleCollection),
                                     typeof(FloatCollection),
                                     typeof(StringCollection)
                                 };
        }



        #endregion
    }
}
