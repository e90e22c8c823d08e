namespace GALDALOR.Sesam.Commons.PresentationCore
{
    using System;

    /// <summary>
    /// This exception type is used to throw dialog service exceptions
    /// </summary>
    public class DialogServiceException : Exception
    {
        #region Constructors/Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DialogServiceException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public DialogServiceException(string message, Exception innerException = null) : base(message, innerException)
        {
        }

        #endregion Constructors/Destructors
    }
}
