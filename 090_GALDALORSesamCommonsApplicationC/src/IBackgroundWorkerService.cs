using System;
using System.Threading;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Runs work off the calling thread and reports its end to the given callbacks.
    /// </summary>
    public interface IBackgroundWorkerService
    {
        CancellationTokenSource Enqueue(Func<CancellationToken, object> work, Action<object> completed, Action canceled, Action<Exception> faulted);

        void Terminate(bool waitForCompletion);
    }
}
