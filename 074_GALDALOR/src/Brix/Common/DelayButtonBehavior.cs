using System;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.Brix.Common
{
    /// <summary>
    /// Click delay shared by the delay tool strip items: a click switches the behaviour off, runs
    /// the item's click and switches it back on after DelayMillisecond.
    /// </summary>
    internal class DelayButtonBehavior
    {
        private const int DefaultDelayMillisecond = 2000;
        private readonly Timer _timer = new Timer();
        private bool _enabled = true;
        private bool _delaying;

        public DelayButtonBehavior()
        {
            _timer.Tick += (s, e) =>
            {
                _timer.Stop();
                _delaying = false;
                Enabled = true;
            };
        }

        public event BehaviorEnabledChangedEventHandler BehaviorEnabledChanged;

        public int DelayMillisecond { get; set; } = DefaultDelayMillisecond;

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                BehaviorEnabledChanged?.Invoke();
            }
        }

        public void OnClick(Action click)
        {
            if (!_enabled || _delaying) return;
            _delaying = true;
            Enabled = false;
            _timer.Interval = DelayMillisecond > 0 ? DelayMillisecond : DefaultDelayMillisecond;
            click();
            _timer.Start();
        }

        /// <summary>
        /// While a delay runs, the item is switched back off when something else enables it.
        /// </summary>
        public void OnBehaviorEnabledChanged(EventArgs e)
        {
            if (_delaying) BehaviorEnabledChanged?.Invoke();
        }

        public void Dispose(bool disposing)
        {
            if (disposing) _timer.Dispose();
        }
    }
}
