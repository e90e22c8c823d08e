/*
 * Puts a menu item's clicks and enabled state under a DelayButtonBehavior that is tied to a
 * DelayToolStripSplitButton. Clicks go to the behavior, with the base click passed in as a
 * callback. When the behavior reports an enabled change, the handler copies its Enabled onto this
 * item and onto the linked button.
 */
using System;
using System.Windows.Forms;
using GALDALOR.Brix.Common;

namespace GALDALOR.ZALRELIO.Common.Win
{
    public class DelayToolStripMenuItem : ToolStripMenuItem
    {
        private DelayButtonBehavior _behavior;
        private DelayToolStripSplitButton _button;

        public DelayToolStripMenuItem(DelayToolStripSplitButton button)
        {
            _button = button;
            _behavior = new DelayButtonBehavior();
            // The handler is attached before the next line seeds the behavior from Enabled, so any
            // change the behavior reports from that point also reaches the button.
            _behavior.BehaviorEnabledChanged += () =>
            {
                Enabled = _behavior.Enabled;
                _button.Enabled = _behavior.Enabled;
            };
            _behavior.Enabled = Enabled;
        }

        public int DelayMillisecond
        {
            get { return _behavior.DelayMillisecond; }
            set { _behavior.DelayMillisecond = value; }
        }

        protected override void OnClick(EventArgs e)
        {
            // Click is raised only when the behavior invokes this callback.
            _behavior.OnClick(() => base.OnClick(e));
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            _behavior.OnBehaviorEnabledChanged(e);
            base.OnEnabledChanged(e);
        }

        protected override void Dispose(bool disposing)
        {
            _behavior.Dispose(disposing);
            base.Dispose(disposing);
        }
    }
}
