/*
 * Runs work on the WPF dispatcher passed to the constructor. Invoke runs the delegate inline when
 * the caller already has dispatcher access. Otherwise it blocks on a synchronous dispatcher call
 * at Render priority, so callers always get the result back, and exceptions from the delegate
 * surface in the caller.
 */
using System;
using System.Windows.Threading;

namespace OBBEBEX.One.Graphics.Desktop.Wpf
{
    public abstract class Implementor
    {
        private readonly Dispatcher dispatcher;

        protected Implementor(Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher;
        }

        protected void Invoke(Action action)
        {
            if( dispatcher.CheckAccess() )
            {
                action.Invoke();
                return;
            }

            dispatcher.Invoke(DispatcherPriority.Render, action);
        }

        protected T Invoke<T>(Func<T> function)
        {
            if ( dispatcher.CheckAccess() )
            {
                return function.Invoke();
            }

            // Dispatcher.Invoke returns object, so the result is cast back to T.
            return (T)dispatcher.Invoke(DispatcherPriority.Render, function);
        }
    }
}
