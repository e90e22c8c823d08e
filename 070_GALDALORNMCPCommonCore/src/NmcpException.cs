using System;

namespace GALDALOR.NMCP.Common.Core
{
    /// <summary>
    /// Error raised by NMCP code for a rule broken by the caller or by the model data; the message
    /// is meant for the user.
    /// </summary>
    public class NmcpException : Exception
    {
        public NmcpException(string message) : base(message)
        {
        }

        public NmcpException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Caption for the message when it is shown, e.g. "Script error".
        /// </summary>
        public string Title { get; set; }
    }
}
