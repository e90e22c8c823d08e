namespace GALDALOR.Sesam.Commons.PresentationCore
{
    using System;

    /// <summary>
    /// This exception type is used to throw general PresentationCore application exceptions
    /// </summary>
    public class PresentationCoreException : Exception
    {
        #region Constructors/Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PresentationCoreException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public PresentationCoreException(string message, Exception innerException = null) : base(message, innerException)
        {
        }

        #endregion Constructors/Destructors
    }
}
