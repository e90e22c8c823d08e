namespace GALDALOR.Commons.ModelCore
{
    /// <summary>
    ///   Defines a method used to obtain an reference-able instance. Used by a IRelationalObject variant.
    /// </summary>
    /// <typeparam name = "T"></typeparam>
    public interface IReferencable<out T>
    {
        #region Methods

        /// <summary>
        ///   Gets a instance of <typeparamref name = "T" />.
        /// </summary>
        /// <returns></returns>
        T GetReference();

        #endregion Methods
    }
}
