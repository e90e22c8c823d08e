using System;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace OBBEBEX.Sigma.ApplicationCore
{
    /// <summary>
    /// Records the exceptions the views catch (a failed command in the Command window, a failed wizard or browser action):
    /// each message of the exception and its inner exceptions goes to the trace, and so to the output view.
    /// </summary>
    public class ExceptionService : IExceptionService, ILocalizable
    {
        public ExceptionService(ILocalizationService localizationService)
        {
            LocalizationService = localizationService;
        }

        public ILocalizationService LocalizationService { get; private set; }

        public void Trace(Exception ex)
        {
            this.TraceException(ex);
        }
    }
}
