using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Loader;
using System.Text;
using System.Threading;
using System.Windows;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Brix.Scripting;
using GALDALOR.BRIX.Scripting;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.Common;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Helpers;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.UndoRedo;
using GALDALOR.Sesam.Commons.ApplicationCore;
using log4net;
using ScriptException = GALDALOR.BRIX.Scripting.ScriptException;
using GALDALOR.Commons.Plugin.Storage.Interfaces;

namespace GALDALOR.Commons.Plugin.Service
{
    /// <summary>
    /// Wraps one JavaScript execution context. Variable access is serialised through contextLock;
    /// the type, object and namespace lists are not locked.
    /// </summary>
    public class ScriptingService : IScriptingService
    {

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptingService"/> class.
        /// </summary>
        /// <param name="quantityProvider">The quantity provider.</param>
        public ScriptingService(IScriptableQuantityProvider quantityProvider)
        {
            this.quantityProvider = quantityProvider;
            // A single context lives for the whole life of the service, so variables persist
            // between Execute calls until Clear.
            context = new JavaScriptExecutionContext();

            // Sets the quote handling that Execute copies into every new expression's options.
            StringUnquotingOption = JavaScriptExpression.StringUnquotingOptions.DoubleQuoted;
        }

        #endregion // Constructors

        #region IScriptingService Members

        public MessageLog MessageLog { get; set; } = new MessageLog();

        #region Public methods

        public IList<Type> GetKnownTypes()
        {
            return knownTypes;
        }
        /// <summary>
        /// This value is static, so it is shared by all instances of the service.
        /// </summary>
        public static ChangeIncidents ChangeIncident { get; set; } = ChangeIncidents.None;

        public static void ResetChangeInsident()
        {
            ChangeIncident = ChangeIncidents.None;
        }
        public static void ChangeIncidentRegenTree()
        {
            ChangeIncident = ChangeIncidents.RegenTree;
        }

        #endregion // Public methods

        #region Public properties

        /// <summary>
        /// Gets a value indicating whether this instance is suspended.
        /// </summary>
        /// <value> <c>true</c> if this instance is suspended; otherwise, <c>false</c>. </value>
        public bool IsSuspended
        {
            // This is a counter, so nested Begin/End pairs only resume when the last EndSuspend
            // has been called; an unmatched EndSuspend leaves it negative.
            get { return suspensionCounter > 0; }
        }

        /// <summary>
        /// Starts to suspend the create/bind variable operation in this instance.
        /// </summary>
        public void BeginSuspend()
        {
            Interlocked.Add(ref suspensionCounter, 1);
        }

        /// <summary>
        /// Ends to suspend the create/bind variable operation in this instance.
        /// </summary>
        public void EndSuspend()
        {
            Interlocked.Add(ref suspensionCounter, -1);
        }

        /// <summary>
        /// Gets the set of the global scriptable object.
        /// </summary>
        /// <value> The set of the global scriptable object. </value>
        public IEnumerable<object> GlobalObjects
        {
            get { return globalObjects; }
        }

        protected JavaScriptExpression.StringUnquotingOptions StringUnquotingOption { get; set; }
        #endregion // Public properties

        #region Public methods
        /// <summary>
        /// Adds the global object.
        /// </summary>
        /// <param name="globalObject">The global object.</param>
        public void AddGlobalObject(object globalObject)
        {
            // While suspended, registrations are dropped silently, not queued for later.
            if (IsSuspended)
                return;

            // Only one object of each runtime type is kept; a second instance of the same type is
            // ignored.
            if (globalObjects.All(o => o.GetType() != globalObject.GetType()))
            {
                globalObjects.Add(globalObject);
            }
        }

        /// <summary>
        /// Adds the type of the global.
        /// </summary>
        /// <param name="type"> The type. </param>
        public void AddGlobalType(Type type)
        {
            if (IsSuspended)
                return;

            if (!globalTypes.Contains(type))
                globalTypes.Add(type);
        }

        /// <summary>
        /// Adds the type of the known.
        /// </summary>
        /// <param name="type"> The type. </param>
        public void AddKnownType(Type type)
        {
            if (IsSuspended)
                return;

            if (!knownTypes.Contains(type))
                knownTypes.Add(type);
        }

        /// <summary>
        /// Adds a qualifying namespace to the evaluation context.
        /// </summary>
        /// <param name="name"> The namespace to be added. </param>
        public void AddNamespace(string name)
        {
            if (IsSuspended)
                return;

            if (namespaces.Contains(name))
                return;

            namespaces.Add(name);
        }

        /// <summary>
        /// Adds the variable binding.
        /// </summary>
        /// <param name="variableName">Name of the variable.</param>
        /// <param name="value"> The value.</param>
        public void BindVariable(string variableName, object value)
        {
            if (IsSuspended)
                return;

            // Binding is ignored while suspended, and that check comes before this one, so an
            // invalid name does not throw while suspended.
            if (string.IsNullOrEmpty(variableName))
            {
                throw new ArgumentException("variableName is invalid");
            }
            lock (contextLock)
            {
                context.BindVariable(variableName, value);
            }
        }

        public void RegisterPreExecutionConverter(Func<string, string> converter)
        {
            preExecutionConverters.Add(converter);
        }

        public T GetValue<T>(string variableName)
        {
            lock (contextLock)
            {
                // The cast throws InvalidCastException if the stored value is not a T.
                return (T)context.GetValue(variableName);
            }
        }

        public object GetValue(string variableName)
        {
            lock (contextLock)
            {
                return context.GetValue(variableName);
            }
        }

        /// <summary>
        /// Determines whether the specified variable exists.
        /// </summary>
        /// <param name="variableName"> The variable's name. </param>
        /// <returns> <c> true </c> if the variable exists, <c> false </c> otherwise. </returns>
        public bool HasVariable(string variableName)
        {
            // A null or empty name returns false instead of reaching the context.
            if (string.IsNullOrEmpty(variableName))
            {
                return false;
            }

            lock (contextLock)
            {
                return context.HasVariable(variableName);
            }
        }

        /// <summary>
        /// Determines whether the instance has the specified instance.
        /// </summary>
        /// <param name="scriptableObject"> The scriptable object. </param>
        /// <returns> <c> true </c> if [has variable] [the specified scriptable object]; otherwise, <c> false </c> . </returns>
        public bool HasVariable(IScriptableObject scriptableObject)
        {
            lock (contextLock)
            {
                return context.Variables.Values.Contains(scriptableObject);
            }
        }

        /// <summary>
        /// Returns the first free name made from initialVariableName plus 1, 2, 3 and so on; for
        /// example, with "hull1" taken it returns "hull2". A bare name with no number is never
        /// offered.
        /// </summary>
        public string SuggestVariableName(string initialVariableName)
        {
            var suggestedName = new StringBuilder(initialVariableName);

            for (var postfix = 1;; ++postfix)
            {
                var postfixString = postfix.ToString(CultureInfo.InvariantCulture);

                suggestedName.Append(postfixString);
                var candidate = suggestedName.ToString();
                if (!HasVariable(candidate))
                    return candidate;

                // Removes the number that was just tried, so the next pass appends to the base
                // name rather than producing "hull12".
                if (postfix > 0)
                    suggestedName.Remove(suggestedName.Length - postfixString.Length, postfixString.Length);
            }
        }

        /// <summary>
        /// Trys to execute the specified command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="output">The output.</param>
        /// <returns></returns>
        public bool TryExecute(string command, out object output)
        {
            // Any failure is logged to MessageLog and reported as false, not thrown.
            try
            {
                output = Execute(command);
                return true;
            }
            catch (Exception e)
            {
                MessageLog.AddError(e.Message, "Error in Scripting service", e);
                output = null;
                return false;
            }
        }             
        /// <summary>
        /// Unassigns the value of the variable.
        /// <param name="variableName">Name of the variable.</param>
        /// </summary>
        /// <returns></returns>
        public void UnbindVariable(string variableName)
        {
            if (IsSuspended)
                return;

            if (string.IsNullOrEmpty(variableName))
                throw new ArgumentException("variableName is invalid");

            lock (contextLock)
            {
                context.UnbindVariable(variableName);
            }
        }

        #endregion // Public methods

        #region Execute methods

        object IScriptingService.Execute(string command)
        {
            return Execute(command);
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="command"> The command. </param>
        /// <param name="beforeStatementExecute">The before statement execute.</param>
        /// <param name="onStatementExecuted">The on statement executed.</param>
        /// <returns></returns>
        public object Execute(string command, Func<string, int, bool> beforeStatementExecute = default(Func<string, int, bool>),
                              Func<string, int, Exception, bool> onStatementExecuted = default(Func<string, int, Exception, bool>))
        {
            // Per-statement callbacks are not supported, so passing either one throws.
            if (onStatementExecuted != null || beforeStatementExecute != null)
                throw new NotImplementedException();
                    
            // A new expression is built for every call from the current lists, so types or
            // namespaces added later take effect on the next Execute.
            var expression = new JavaScriptExpression(namespaces, globalTypes, globalObjects, knownTypes)
            {
                QuantityProvider = quantityProvider
            };

            if (expression.Options != null)
            {
                expression.Options.StringUnquotingOption = StringUnquotingOption;
            }

            // When a PluginModelBase is assigned to a named variable, it takes that variable name
            // as its ScriptableName.
            expression.NotifyBeforeVariableAssigned((string varName, object oldValue, object newValue) =>
            {
                if (newValue is PluginModelBase scriptableObject && !string.IsNullOrWhiteSpace(varName))
                {
                    scriptableObject.ScriptableName = varName;
                }
            });

            // Converters run in the order they were registered, and each one receives the output
            // of the one before.
            var preConvertedCommand = preExecutionConverters.Aggregate(command, (current, converter) => converter(current));

            expression.Parse(preConvertedCommand);

            try
            {
                return expression.Evaluate(context);
            }
            catch (Exception e)
            {
                // An unknown-symbol error is rethrown with a message naming the whole command, and
                // the original error is kept as the inner exception.
                if (e is ScriptException && e.Message.Contains("variable or symbol"))
                {
                    throw new ScriptException(GetVariableNotExistErrorMessage(preConvertedCommand), ((ScriptException)e).Line, 0, e);
                }
                // Writing "throw e" resets the stack trace to this line.
                throw e;
            }
        }

        public void RegisterExtensionMethod<T>(string methodName, Expression<T> expression)
        {
            throw new NotImplementedException();
        }

        #endregion // Execute methods

        #region Public methods

        /// <summary>
        /// Clear all variables, types in current context
        /// </summary>
        public void Clear()
        {
            lock (contextLock)
            {
                // The names are copied to an array first, so unbinding does not change the
                // collection while it is being enumerated.
                foreach (var variableName in context.Variables.Keys.ToArray())
                {
                    if (variableName != null)
                    {
                        context.UnbindVariable(variableName);
                    }
                }
            }
        }

        /// <summary>
        /// Get all variable names bound in this context, The result can be changed together with variables' bind and unbind operation.
        /// </summary>
        /// <returns> List of variable names </returns>
        public IEnumerable<string> GetVariableNames()
        {
            lock (contextLock)
            {
                // Returns a snapshot, so later binds and unbinds do not change the returned array.
                return context.VariableNames.ToArray();
            }
        }

        public string GetVariableName(object obj)
        {
            lock (contextLock)
            {
                foreach (var variableName in context.VariableNames)
                {
                    // Matches by reference, and the first matching name is returned.
                    if (context.GetValue(variableName) == obj)
                    {
                        return variableName;
                    }
                }
            }

            return null;
        }
            
        public static string GetVariableNotExistErrorMessage(string name)
        {
            return "'" + name + "' does not exist.";
        }

        #endregion // Public methods
        public void UnbindAllVariables()
        {
            Clear();
        }

        public IEnumerable<string> GetAllVariables()
        {
            lock (contextLock)
            {
                return context.Variables.Keys.ToArray();
            }
        }
        #endregion // IScriptingService Members

        #region Private members

        private readonly IScriptableQuantityProvider quantityProvider;

        private int suspensionCounter;

        #endregion // Private members

        #region Internal fields

        private readonly object contextLock = new object();

        private readonly IList<object> globalObjects = new List<object>();

        private readonly IList<Type> globalTypes = new List<Type>();

        private readonly IList<Type> knownTypes = new List<Type>();

        private readonly IList<string> namespaces = new List<string>();

        private readonly IList<Func<string, string>> preExecutionConverters = new List<Func<string, string>>();

        private readonly JavaScriptExecutionContext context;

        #endregion // Internal fields
    }
}
