using System;
using System.Reflection.Emit;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.Scripting;

namespace GALDALOR.BRIX.Rules.CodeGen
{
    /// <summary>
    /// The underlying CodeGen delegates are not guaranteed to remain the same, therefore RuleSets should use the 
    /// provided CLR delegates which will always have the same signatures.
    /// </summary>

    public delegate void BeforeStaticPropertyChanged(Type type, string propertyName, object oldValue, object value);
    /// <summary>
    /// Before and after delegates come in pairs with the same parameters, so a handler written for
    /// one side can be reused for the other. Both receive the old value alongside the new one, so a
    /// handler can compare them or undo the change.
    /// </summary>
    public delegate void StaticPropertyChanged(Type type, string propertyName, object oldValue, object value);

    public delegate void BeforeInstancePropertyChanged(object instance, string propertyName, object oldValue, object value);
    public delegate void InstancePropertyChanged(object instance, string propertyName, object oldValue, object value);

    /// <summary>
    /// indexes holds one entry per array dimension, so assigning into a two-dimensional array
    /// passes two index values.
    /// </summary>
    public delegate void BeforeArrayElementAssigned(object instance, object[] indexes, object oldValue, object value);
    public delegate void OnArrayElementAssigned(object instance, object[] indexes, object oldValue, object value);

    /// <summary>
    /// Variables are identified by name only, without a scope, so two variables with the same name
    /// in different scopes reach the handler as the same string.
    /// </summary>
    public delegate void BeforeVariableAssigned(string varName, object oldValue, object value);
    public delegate void VariableAssigned(string varName, object oldValue, object value);

    /// <summary>
    /// The before form has no return value because the method has not run yet; only the executed
    /// form adds returnValue.
    /// </summary>
    public delegate void BeforeStaticMethodExecute(Type type, string methodName, object[] arguments);
    public delegate void StaticMethodExecuted(Type type, string methodName, object[] arguments, object returnValue);

    public delegate void BeforeInstanceMethodExecute(object instance, string methodName, object[] arguments);
    public delegate void InstanceMethodExecuted(object instance, string methodName, object[] arguments, object returnValue);

    public delegate void NewInstanceCreated(object instance);

    /// <summary>
    /// Unlike the other callbacks these two return bool, so the handler gives an answer for each
    /// statement. lineNumber places the statement within the rule source, and the after form also
    /// receives the exception the statement raised.
    /// </summary>
    public delegate bool BeforeStatementExecute(string statementExpression, int lineNumber);
    public delegate bool OnStatementExecuted(string statementExpression, int lineNumber, Exception exception);

    /// <summary>
    /// Generated expressions reach the host context through these properties, which is why the
    /// delegate signatures above must stay fixed. Each property holds one delegate value, so
    /// several handlers for the same event have to be combined into that one delegate.
    /// </summary>
    public interface IContextCallback
    {
        /// <summary>
        /// You should always check this property inside a callback to see if it is OK to return the appropriate object
        /// or value.  This way instances of objects created by Reflection.Emit can receive a callback to indicate it 
        /// should return a suitable dummy object during a dispatcher analysis run.
        /// </summary>
        bool CallbacksActivated { get; set; }

        /// <summary>
        /// All dispatched expressions should call this method after a new instance of an object 
        /// is created to notify derived contexts about the new instance.
        /// 
        /// </summary>
        NewInstanceCreated OnNewInstanceCreated { get; set; }

        /// <summary>
        /// All dispatched expressions should call this method before an array element is assigned to 
        /// notify the derived context to do any necessary processing
        /// </summary>
        BeforeArrayElementAssigned BeforeArrayElementAssigned { get; set; }
        /// <summary>
        /// All dispatched expressions should call this method after an array element is assigned to 
        /// notify the derived context to do any necessary processing
        /// </summary>
        OnArrayElementAssigned OnArrayElementAssigned { get; set; }

        /// <summary>
        /// All dispatched expressions should call this method before a variable is assigned to 
        /// notify the derived context to do any necessary processing
        /// </summary>
        BeforeVariableAssigned BeforeVariableAssign { get; set; }
        /// <summary>
        /// All dispatched expressions should call this method after a variable is assigned to 
        /// notify the derived context to do any necessary processing
        /// </summary>
        VariableAssigned OnVariableAssigned { get; set; }

        /// <summary>
        /// All dispatched expressions should call this method before an instance property is changed
        /// notify the derived context to do any necessary processing
        /// </summary>
        BeforeInstancePropertyChanged BeforeInstancePropertyChanged { get; set; }
        /// <summary>
        /// All dispatched expressions should call this method after an instance property is changed
        /// notify the derived context to do any necessary processing
        /// </summary>
        InstancePropertyChanged OnInstancePropertyChanged { get; set; }

        /// <summary>
        /// All dispatched expressions should call this method before a static property is changed
        /// notify the derived context to do any necessary processing
        /// </summary>
        BeforeStaticPropertyChanged BeforeStaticPropertyChanged { get; set; }
        /// <summary>
        /// All dispatched expressions should call this method after a static property is changed
        /// notify the derived context to do any necessary processing
        /// </summary>
        StaticPropertyChanged OnStaticPropertyChanged { get; set; }

        /// <summary>
        /// All dispatched expressions should call this method before an instanced method is executed
        /// notify the derived context to do any necessary processing
        /// </summary>
        BeforeInstanceMethodExecute BeforeInstanceMethodInvoke { get; set; }
        /// <summary>
        /// All dispatched expressions should call this method after an instanced method is executed
        /// notify the derived context to do any necessary processing
        /// </summary>
        InstanceMethodExecuted OnInstanceMethodExecuted { get; set; }

        /// <summary>
        /// All dispatched expressions should call this method before a static method is executed
        /// notify the derived context to do any necessary processing
        /// </summary>
        BeforeStaticMethodExecute BeforeStaticMethodInvoke { get; set; }
        /// <summary>
        /// All dispatched expressions should call this method after a static method is executed
        /// notify the derived context to do any necessary processing
        /// </summary>
        StaticMethodExecuted OnStaticMethodExecuted { get; set; }

        /// <summary>
        /// All dispatched expressions should call this method before any statements are executed
        /// notify the derived context of the current statements to do any necessary processing
        /// </summary>
        BeforeStatementExecute BeforeStatementExecute { get; set; }
        /// <summary>
        /// All dispatched expressions should call this method after any statements are executed
        /// notify the derived context to do any necessary processing
        /// </summary>
        OnStatementExecuted OnStatementExecuted { get; set; }
    }
}
