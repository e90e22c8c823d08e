/*
 * Shows a wait cursor until the UI thread next goes idle. SetBusyState sets Mouse.OverrideCursor
 * and schedules a zero-interval DispatcherTimer at ApplicationIdle priority. The timer's tick
 * clears the override and stops the timer. The static IsBusy flag keeps repeated calls from
 * stacking timers while busy, and calls from non-STA threads are ignored.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils
{
    public static class MouseCursor
    {
        private static bool IsBusy;

        public static void SetBusyState()
        {
            SetBusyState(true);
        }

        private static void SetBusyState(bool busy)
        {
            if (Thread.CurrentThread.GetApartmentState() != ApartmentState.STA)
            {
                return;
            }
            if (busy != IsBusy)
            {
                IsBusy = busy;
                Mouse.OverrideCursor = busy ? Cursors.Wait : null;

                if (IsBusy && Application.Current != null)
                {
                    // This DispatcherTimer constructor starts the timer at once. ApplicationIdle
                    // priority holds the tick back until the dispatcher has finished
                    // higher-priority work, such as the current layout and rendering.
                    new DispatcherTimer(TimeSpan.FromSeconds(0), DispatcherPriority.ApplicationIdle, dispatcherTimer_Tick, Application.Current.Dispatcher);
                }
            }
        }

        private static void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            if (sender is not DispatcherTimer dispatcherTimer)
            {
                return;
            }
            SetBusyState(false);
            dispatcherTimer.Stop();
        }
    }
}
