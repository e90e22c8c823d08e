namespace GALDALOR.Commons.ModelCore
{
    using System.Collections.Generic;

    /// <summary>
    ///   Provides methods for determining what objects are dependent on a given object.
    /// </summary>
    public interface IChangeable
    {
        #region Methods

        /// <summary>
        ///   Gets an enumerable to enumerate all the dependencies of this instance.
        /// </summary>
        /// <returns> </returns>
        IEnumerable<IUpdatable> GetDependents();

        #endregion Methods
    }
}
