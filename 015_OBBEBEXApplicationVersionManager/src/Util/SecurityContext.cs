using System;

namespace OBBEBEX.ApplicationVersionManager.Core.Log.Util
{
    /// <summary>
    /// A security context that a log can impersonate while it writes.
    /// </summary>
    public abstract class SecurityContext
    {
        public abstract IDisposable Impersonate(object state);
    }
}
