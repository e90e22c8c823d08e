/*
 * Shows a progress window whose bound ProgressBarData carries a header, counts and detail texts.
 * Callers on any thread push updates through UpdateProgress, which hands them to the window's
 * dispatcher and waits until they are applied. Closing asks the user to confirm unless Completed
 * or Cancelled was set first, and the Cancel button sets Cancelled and closes directly. A timer
 * tick lowers RemainingCount by one until it reaches zero and then stops the timer.
 */
using System.Windows;
using System.ComponentModel;
using ActiproSoftware.Windows.Controls;
using System.Windows.Threading;

namespace GALDALOR.Nauticus.Commons.PresentationCore.UserControls
{
    public partial class ProgressBarControl : Window
    {
        private delegate void ProgressUpdate(int total, int current, string header2, string messageCurrent, string detailed1, string detailed2, string detailed3);

        public static readonly DependencyProperty ProgressBarDataProperty =
            DependencyProperty.Register("ProgressBarData", typeof(ProgressBarData), typeof(ProgressBarControl), new FrameworkPropertyMetadata(null));

        public bool Completed { get; set; }

        public bool Cancelled { get; set; }

        public ProgressBarData ProgressBarData
        {
            get { return (ProgressBarData)GetValue(ProgressBarDataProperty); }
            set { SetValue(ProgressBarDataProperty, value); }
        }

        public string CancelMessage { get; set; } = "Do you really want to cancel?";

        private DispatcherTimer progressTimer = null;

        public ProgressBarControl()
        {
            InitializeComponent();

            // Starts at 100 total and 0 remaining until the first update arrives.
            this.ProgressBarData = new ProgressBarData();
            this.ProgressBarData.TotalCount = 100;
            this.ProgressBarData.RemainingCount = 0;
        }

        public void UpdateProgress(int total, int current, string header2, string messageCurrent, string detailed1, string detailed2, string detailed3)
        {
            // Dispatcher.Invoke runs the update on the UI thread, blocking a worker caller until
            // it is done and running inline when already on the UI thread, so ProgressBarData is
            // only changed there.
            Dispatcher.Invoke(new ProgressUpdate(UpdateOpenWorkspaceProgressDispatch), total, current, header2, messageCurrent, detailed1, detailed2, detailed3);
        }

        private void UpdateOpenWorkspaceProgressDispatch(int total, int current, string header2, string messageCurrent, string detailed1, string detailed2, string detailed3)
        {
            this.ProgressBarData.Header2 = header2;
            this.ProgressBarData.TotalCount = total;
            // The current argument is stored as RemainingCount.
            ProgressBarData.RemainingCount = current;
            this.ProgressBarData.MessageCurrent = messageCurrent;
            this.ProgressBarData.Detailed1 = detailed1;
            this.ProgressBarData.Detailed2 = detailed2;
            this.ProgressBarData.Detailed3 = detailed3;
        }

        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            if (progressTimer != null)
            {
                // Stopping and detaching the timer keeps it from ticking against a closed window.
                progressTimer.Stop();
                progressTimer.Tick -= OnProgressBarTimerTick;
                progressTimer = null;
            }
            // Set before Close so that OnClosing sees it and skips the confirmation prompt.
            Cancelled = true;
            base.Close();
        }

        private void OnProgressBarTimerTick(object sender, System.EventArgs e)
        {
            if (progressTimer != null && ProgressBarData.RemainingCount == 0)
            {
                progressTimer.Stop();
                progressTimer.Tick -= OnProgressBarTimerTick;
                progressTimer = null;
                return;
            }
            UpdateProgress();
        }

        private void UpdateProgress()
        {
            ProgressBarData progressBarData = this.ProgressBarData;
            // Guarded so the count never drops below zero.
            if (progressBarData.RemainingCount != 0) progressBarData.RemainingCount--;
            ProgressBarData = progressBarData;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (Completed || Cancelled)
            {
                base.OnClosing(e);
                return;
            }

            // Answering No cancels the close and keeps the window open; Yes marks the run as
            // cancelled so the caller can tell it apart from completion.
            if (MessageBox.Show(Owner, CancelMessage, "Message", MessageBoxButton.YesNo) == MessageBoxResult.No)
                e.Cancel = true;
            else
                Cancelled = true;
            base.OnClosing(e);
        }
    }
}
