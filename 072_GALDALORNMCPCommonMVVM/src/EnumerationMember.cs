namespace GALDALOR.NMCP.Common.MVVM
{
    /// <summary>
    /// Enumeration member entity.
    /// </summary>
    public class EnumerationMember
    {
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public object Value { get; set; }
    }
}
