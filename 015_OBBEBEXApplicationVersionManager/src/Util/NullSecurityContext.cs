using System;

namespace OBBEBEX.ApplicationVersionManager.Core.Log.Util
{
    /// <summary>
    /// No-op context
    /// </summary>
    /// <remarks>
    /// <para>
    /// The <see cref="NullSecurityContext" /> is a no-op implementation
    /// of the <see cref="SecurityContext"/>.
    /// </para>
    /// </remarks>
    public sealed class NullSecurityContext : SecurityContext
    {
        //
        // It doesn't matter to share a common instance
        //
        /// <summary>
        /// The singleton instance of the null security context.
        /// </summary>
        public static readonly NullSecurityContext Instance = new NullSecurityContext();
        
        /// <summary>
        /// Private constuctor for singleton pattern
        /// </summary>
        /// <remarks>
        /// Private constuctor for singleton pattern.
        /// </remarks>
        private NullSecurityContext()
        {
        }

        #region Implementation of SecurityContext
        /// <summary>
        /// Impersonate this security context
        /// </summary>
        /// <param name="state">State supplied by the caller</param>
        /// <returns>A <c>IDisposable</c> instance that will 
        /// revoke the impersonation of this SecurityContext</returns>
        /// <remarks>
        /// <para>
        /// This implementation returns <c>null</c>.
        /// </para>
        /// </remarks>
        override public IDisposable Impersonate(object state)
        {
            // Callers get null rather than a disposable, so any using block or Dispose call on the
            // result must tolerate null; nothing is impersonated and nothing needs revoking.
            return null;
        }

        #endregion Implementation of SecurityContext
	
    }
}
