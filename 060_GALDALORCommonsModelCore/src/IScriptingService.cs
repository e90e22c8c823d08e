namespace GALDALOR.Commons.ModelCore
{
    using System;

    /// <summary>
    ///   A generic parser/executor for script commands.
    /// </summary>
    public interface IScriptingService
    {
        #region Methods

        /// <summary>
        /// Adds the global object.
        /// </summary>
        /// <param name="globalObject">The global object.</param>
        void AddGlobalObject(object globalObject);

        /// <summary>
        /// Makes the type available to scripts as a global.
        /// </summary>
        void AddGlobalType(Type type);

        /// <summary>
        ///   Registers a known type (available to scripting engine).
        /// </summary>
        /// <param name = "type" />
        void AddKnownType(Type type);

        /// <summary>
        /// Makes the types in the namespace available to scripts.
        /// </summary>
        void AddNamespace(string name);

        /// <summary>
        ///   Binds a variable.
        /// </summary>
        /// <param name = "variableName">Name of the variable.</param>
        /// <param name = "value">The value.</param>
        void BindVariable(string variableName, object value);

        /// <summary>
        /// Releases a name bound by BindVariable, such as the name bound in the ScriptableObject
        /// constructor.
        /// </summary>
        void UnbindVariable(string variableName);


        /// <summary>
        ///   Executes the specified command.
        /// </summary>
        /// <param name = "command">The command.</param>
        /// <returns></returns>
        object Execute(string command);

        /// <summary>
        /// Reads the value bound to a script variable, untyped or as T.
        /// </summary>
        object GetValue(string variableName);

        T GetValue<T>(string variableName);

        /// <summary>
        /// Tests whether a script variable with this name exists.
        /// </summary>
        bool HasVariable(string variableName);

        /// <summary>
        /// Execute's non-throwing counterpart: a false return signals failure, with output giving
        /// the result.
        /// </summary>
        bool TryExecute(string command, out object output);

        #endregion Methods
    }
}
