namespace GALDALOR.BRIX.Rules
{
    #region Support for direct user searches

    /// <summary>
    /// Defines a search
    /// </summary>
    public abstract class SearchPredicate
    {
        #region Properties

        /// <summary>
        /// Gets/Sets the name of the search
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets/Sets the description of the search
        /// </summary>
        public string Description { get; set; }
        #endregion
    }

    /// <summary>
    /// Provides an implementation of ISearchPredicate
    /// </summary>
    public abstract class SearchPredicate<T> : SearchPredicate, ISearchPredicate<T>
    {
        #region ISearchPredicate<T> Members

        /// <summary>
        /// Returns a value indicating whether the supplied object is matched by this predicate
        /// </summary>
        public abstract bool Matches(T o);

        #endregion
    }

    #endregion
}
