/*
 * Wraps a WPF Dispatcher, by default the dispatcher of the thread that constructs the service.
 * Callers can test thread access, queue work asynchronously, or run work synchronously on the
 * dispatcher thread.
 */
using System;
using System.Windows.Threading;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class DispatcherService : IDispatcherService
    {
        public DispatcherService(Dispatcher dispatcher = null)
        {
            Dispatcher = dispatcher ?? Dispatcher.CurrentDispatcher;
        }

        public Dispatcher Dispatcher { get; private set; }

        public bool CheckAccess()
        {
            return Dispatcher.CheckAccess();
        }

        public void BeginInvoke(Action action)
        {
            Dispatcher.BeginInvoke(action);
        }

        public void Invoke(Action action)
        {
            // On the dispatcher thread the action runs inline, without a dispatcher round trip.
            if (Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                Dispatcher.Invoke(action);
            }
        }
    }
}
