using System;

namespace GALDALOR.NMCP.ShaftAlignment.SolverCommon
{

    /// <summary>
    ///     Interface for handling of exceptions.
    /// </summary>
    public interface ISaExceptionHandler
    {
        /// <summary>
        ///     Processes the exception.
        /// </summary>
        /// <param name="ex">The exception.</param>
        void Handle(Exception ex);
    }
}
