namespace GALDALOR.Commons.ModelCore
{
    /// <summary>
    ///   Provides the ability to merge instances of the specified type.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IMergeable<T>
    {
        #region Methods

        /// <summary>
        ///   Merges this instance with another instance.
        /// </summary>
        /// <param name="other">The other instance.</param>
        void Merge(T other);

        #endregion Methods
    }
}
