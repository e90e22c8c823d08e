using System;
using System.Windows;
using System.Windows.Threading;

namespace GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.Model
{
    //
    // Summary:
    //     Provides services for managing the invocation of actions on the associated Dispatcher.
    public static class DispatchService
    {
        //
        // Summary:
        //     Synchronously invokes the provided action on the dispatcher thread.
        public static void Invoke(Action action)
        {
            // Application.Current is read on every call, so the dispatcher of the running
            // application is always used.
            Dispatcher dispatcher = Application.Current?.Dispatcher;

            // Runs inline when there is no dispatcher or the caller is already on its thread;
            // otherwise blocks until the dispatcher thread has run the action.
            if (dispatcher == null || dispatcher.CheckAccess())
                action();
            else
                dispatcher.Invoke(action);
        }
    }
}
