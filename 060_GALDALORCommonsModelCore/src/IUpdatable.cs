namespace GALDALOR.Commons.ModelCore
{
    using System.Collections.Generic;
    using System.Threading;

    /// <summary>
    ///   Describes the methods used to manage an object's updating of its data/state when a dependency is changed.
    /// </summary>
    public interface IUpdatable
    {
        #region Methods

        /// <summary>
        ///   Invalidates this instance.
        /// </summary>
        void Invalidate();

        /// <summary>
        ///   Instructs an object to update itself based on the specified source that has changed (and been flagged as a dependency).
        /// </summary>
        /// <param name="sources"> The sources that were registered as dependencies and invalidated. </param>
        void Update(IEnumerable<IChangeable> sources, CancellationToken cancellationToken);

        #endregion Methods
    }
}
