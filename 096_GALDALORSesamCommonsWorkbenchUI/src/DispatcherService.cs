/*
 * Wraps a WPF Dispatcher so callers can check thread access and run actions on its thread. When no
 * dispatcher is passed in, the dispatcher of the constructing thread is used.
 */
using System;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    using System.Windows.Threading;

    public class DispatcherService : IDispatcherService
    {
        public DispatcherService(Dispatcher dispatcher = null)
        {
            this.Dispatcher = dispatcher ?? Dispatcher.CurrentDispatcher;
        }

        public Dispatcher Dispatcher { get; private set; }

        public bool CheckAccess()
        {
            return this.Dispatcher.CheckAccess();
        }

        public void BeginInvoke(Action action)
        {
            this.Dispatcher.BeginInvoke(action);
        }

        public void Invoke(Action action)
        {
            // Runs the action directly when already on the dispatcher thread; otherwise blocks
            // until the dispatcher has run it.
            if (this.Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                this.Dispatcher.Invoke(action);
            }
        }
    }
}
