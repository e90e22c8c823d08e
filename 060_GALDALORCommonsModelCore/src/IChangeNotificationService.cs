namespace GALDALOR.Commons.ModelCore
{
    using System;

    /// <summary>
    ///   Provides methods for controlling the dependency tracking mechanism.
    /// </summary>
    public interface IChangeNotificationService
    {
        #region Methods

        /// <summary>
        ///   Registers a dependency.
        /// </summary>
        /// <param name="dependent"> The dependent. </param>
        /// <param name="dependency"> The type of the dependency on the dependent instance. </param>
        /// <param name="evaluation"> The evaluation function that determines if the dependent really wants to be notified; receives the instance that changed as a parameter. </param>
        void RegisterDependency(IUpdatable dependent, Type dependency, Func<IChangeable, bool> evaluation);

        /// <summary>
        ///   Unregisters the dependencies.
        /// </summary>
        /// <param name="dependent"> The dependent. </param>
        void UnregisterDependencies(IUpdatable dependent);

        /// <summary>
        /// Flags an object as changed so the dependents registered on its type can be updated.
        /// </summary>
        void RequestUpdate(IChangeable changedObject);

        /// <summary>
        /// The default of -1 waits without a timeout, as with the standard wait methods.
        /// </summary>
        bool WaitOnUpdate(int timeoutMilliseconds = -1);

        #endregion Methods
    }
}
