namespace GALDALOR.Nauticus.CrossSection.Plugin.Annotations
{
    /// <summary>
    /// Defines the condition types to be returned as contract.
    /// </summary>
    public enum AssertionConditionType
    {
        /// <summary>
        /// Indicated when returned condition is true.
        /// </summary>
        IS_TRUE = 0,
        /// <summary>
        /// Indicated when returned condition is false.
        /// </summary>
        IS_FALSE = 1,
        /// <summary>
        /// Indicated when returned condition is null.
        /// </summary>
        IS_NULL = 2,
        /// <summary>
        /// Indicated when returned condition is not null.
        /// </summary>
        IS_NOT_NULL = 3
    }
}
