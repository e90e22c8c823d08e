using System;

namespace OBBEBEX.Sigma.ApplicationCore
{
    /// <summary>
    /// Interface for exception handling of services in the Sigma architecture
    /// </summary>
    public interface IExceptionService
    {
        /// <summary>
        /// Records information about <paramref name="ex"/>
        /// </summary>
        /// <param name="ex">Exception object.</param>
        void Trace(Exception ex);
    }
}
