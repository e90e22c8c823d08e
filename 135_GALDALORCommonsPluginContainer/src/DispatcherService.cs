/*
 * Wraps a WPF Dispatcher, by default the one of the constructing thread, so callers can run
 * actions on that thread.
 */
using System;
using System.Windows.Threading;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Commons.Plugin.Container
{
    public class DispatcherService : IDispatcherService
    {
		public DispatcherService(Dispatcher dispatcher = null)
		{
			Dispatcher = dispatcher ?? Dispatcher.CurrentDispatcher;
		}

		public Dispatcher Dispatcher { get; private set; }

		public void BeginInvoke(Action action)
		{
			Dispatcher.BeginInvoke(action);
		}

		public bool CheckAccess()
		{
			return Dispatcher.CheckAccess();
		}

		/// <summary>
		/// On the dispatcher's own thread the action runs directly; from any other thread the call
		/// blocks until the dispatcher has run it.
		/// </summary>
		public void Invoke(Action action)
		{
			if (Dispatcher.CheckAccess())
			{
				action.Invoke();
			}
			else
			{
				Dispatcher.Invoke(action);
			}
		}
	}
}
