using System;
using System.Windows.Threading;

namespace GALDALOR.Commons.Graphics.Wpf
{
    /// <summary>
    /// Base for renderer objects; renderer objects belong to the dispatcher's thread, so changes go
    /// through Invoke.
    /// </summary>
    public abstract class Implementor
    {
        private readonly Dispatcher dispatcher;

        protected Implementor(Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher;
        }

        protected void Invoke(Action action)
        {
            // Dispatcher.CheckAccess returns true if you are on the correct thread.
            if (dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                // Blocks the caller until the action has run on the interface thread.
                dispatcher.Invoke(DispatcherPriority.Render, new Action(action)); // execute the action on the UI thread
            }
        }
    }
}
