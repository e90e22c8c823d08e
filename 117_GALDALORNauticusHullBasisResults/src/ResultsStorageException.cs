using System;

namespace GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces
{
    /// <summary>
    /// Exception for ResultsStorage class.
    /// </summary>
    public class ResultsStorageException : Exception
    {
        /// <summary>
        /// Exception for ResultsStorage class.
        /// </summary>
        /// <param name="message">Message for exception</param>
        public ResultsStorageException(string message) : base(message) { }
        /// <summary>
        /// Exception for ResultsStorage class.
        /// </summary>
        /// <param name="message">Message for exception</param>
        /// <param name="innecException">Inner exception</param>
        public ResultsStorageException(string message, Exception innecException) : base(message, innecException) { }
    }
}
