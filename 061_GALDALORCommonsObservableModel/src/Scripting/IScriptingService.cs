/*
 * Declares the front end of a script engine. Variables are bound, read and unbound by name, and
 * commands run through Execute or TryExecute. Well-known types, namespaces, global objects, global
 * types and global functions are registered so that scripts can use them. Events report newly
 * created instances and variable assignments, and JournalServices holds the script loggers
 * attached to the service.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.ObservableModel.Scripting
{
    public interface IScriptingService
    {
        event EventHandler<NewInstanceCreatedEventArgs> NewInstanceCreated;
        event EventHandler<VariableAssignedEventArgs> VariableAssigned;
        event EventHandler<ObservableObjectCreatedAndAssignedEventArgs> ObservableObjectCreatedAndAssigned;

        ICollection<Object> GlobalObjects { get; }

        T GetValue<T>(string variableName);
        object GetValue(string variableName);
        bool HasVariable(String variableName);
        bool HasVariable(IScriptableObject scriptableObject);
        void BindVariable(string variableName, object value);

        void UnbindVariable(String variableName);

        void RegisterGlobalFunction(String functionName, Delegate func);

        String SuggestVariableName(String initialVariableName);

        Object Execute(String command);

        /// <summary>
        /// Reports success through the return value and delivers the command's result through
        /// output.
        /// </summary>
        Boolean TryExecute(String command, out Object output);

        ICollection<IScriptLogger> JournalServices { get; }

        void AddWellKnownType(Type type);

        void AddNamespace(String ns);

        void AddGlobalObject(Object obj);

        void AddGlobalType(Type type);

        void Reset();
    }
}
