/*
 * Disables the button for a set delay after each click so the same action cannot run twice in
 * quick succession. OnClick turns the button off, raises the normal click and then starts a
 * dispatcher timer. OnIsEnabledChanged undoes any outside re-enable while the lockout lasts. The
 * timer tick ends the lockout by stopping itself and enabling the button, after which both flags
 * reset.
 */
namespace GALDALOR.NMCP.Common.MVVM
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

    public class DelayButton : Button
    {
        /// <summary>
        /// Registered as attached but read through the instance property below, with a default of
        /// 2000 ms.
        /// </summary>
        public static readonly DependencyProperty DelayMillisecondProperty = DependencyProperty.RegisterAttached(
            "DelayMillisecond", typeof(int), typeof(DelayButton), new PropertyMetadata(DefaultDelayMillisecond));

        private const int DefaultDelayMillisecond = 2000;

        private readonly DispatcherTimer _timer;

        /// <summary>
        /// clickover marks a lockout started by a click, and tickover marks that the timer has
        /// ended it; both return to false together.
        /// </summary>
        private bool clickover;
        private bool tickover;

        public DelayButton()
        {
            this._timer = new DispatcherTimer();
            this._timer.Tick += this.TimerElapsed;

            this.clickover = this.tickover = false;
            this.IsEnabledChanged += this.OnIsEnabledChanged;
        }

        public int DelayMillisecond
        {
            get { return (int)this.GetValue(DelayMillisecondProperty); }
            set { this.SetValue(DelayMillisecondProperty, value); }
        }

        protected override void OnClick()
        {
            if (!this.IsEnabled)
            {
                return;
            }

            this.IsEnabled = false;
            // A zero or negative delay falls back to the default, so DelayMillisecond 0 gives a
            // 2000 ms lockout while 500 gives 500 ms.
            this._timer.Interval = TimeSpan.FromMilliseconds(this.DelayMillisecond > 0 ? this.DelayMillisecond : DefaultDelayMillisecond);
            // Set before base.OnClick so a handler that re-enables the button during the click is
            // still turned back off by OnIsEnabledChanged.
            this.clickover = true;
            base.OnClick();

            this._timer.Start();
        }

        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Re-enabling from outside after the click but before the timer tick has happened is
            // undone, so only the timer can end the lockout.
            if (!this.tickover && this.clickover && (bool)e.NewValue)
            {
                this.IsEnabled = false;
                return;
            }

            // Reached when the tick's own re-enable raises this handler; clearing both flags lets
            // the next click start a fresh lockout.
            if (this.tickover && this.clickover)
            {
                this.tickover = this.clickover = false;
            }
        }

        private void TimerElapsed(object sender, EventArgs e)
        {
            this.Dispatcher.InvokeAsync(
                () =>
                    {
                        // Stopping first makes the timer fire once per click, and tickover must be
                        // set before IsEnabled so the handler lets this re-enable stand.
                        this._timer.Stop();
                        this.tickover = true;
                        this.IsEnabled = true;
                    });
        }
    }
}
