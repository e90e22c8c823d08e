namespace GALDALOR.Commons.ModelCore
{
    /// <summary>
    /// Wrapper for the <see cref="string"/> type.
    /// </summary>
    /// <remarks>
    /// Used mainly to customize default debug view in Visual Studio.
    /// </remarks>
    public struct StringWrapper
    {
        /// <summary>
        /// Calling this() first makes sure the auto-property's backing field is assigned before the
        /// struct constructor sets Value.
        /// </summary>
        public StringWrapper(string value) : this()
        {
            this.Value = value;
        }

        /// <summary>
        /// Gets the string value.
        /// </summary>
        public string Value { get; private set; }
    }
}
