/*
 * Shows a progress dialog owned by the application's main window, which the user cannot close
 * until its view model reports completion or the OK button has been pressed. The constructor looks
 * up the main window's handle on the dispatcher and sets it as the native owner. OnClosing then
 * reads the OK flag and the view model's IsCompleted to decide whether to cancel.
 */
using GALDALOR.NMCP.Explorer.ViewModel;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;

namespace GALDALOR.NMCP.Explorer.View
{
    public partial class CalculationActivationProgressView : Window
    {
        /// <summary>
        /// Set only by the OK button, so OnClosing lets that close through even while the work is
        /// unfinished.
        /// </summary>
        private bool _okButtonClicked = false;
        public CalculationActivationProgressView()
        {
            InitializeComponent();
            if (Application.Current != null)
            {
                // Dispatcher.Invoke runs the lookup on the UI thread and returns the result
                // synchronously; the result is IntPtr.Zero when there is no main window.
                var mainWindowHandle = Application.Current.Dispatcher.Invoke(() =>
                {
                    Window? mainWindow = Application.Current.MainWindow;
                    return mainWindow != null ? new WindowInteropHelper(mainWindow).Handle : IntPtr.Zero;
                });

                if (mainWindowHandle != IntPtr.Zero)
                {
                    // Sets the owner through the native handle, so the dialog stays tied to the
                    // main window while Topmost stays off.
                    new WindowInteropHelper(this).Owner = mainWindowHandle;
                }
                Topmost = false;
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (DataContext is CalculationActivationProgressViewModel viewModel &&
                !viewModel.IsCompleted && !_okButtonClicked)
            {
                // Cancels closing from the title bar or Alt+F4 while work runs; with any other
                // DataContext type, the window closes normally.
                e.Cancel = true;
            }

            base.OnClosing(e);
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // The flag must be set before Close, because Close raises OnClosing.
            _okButtonClicked = true;
            this.Close();
        }
    }
}
