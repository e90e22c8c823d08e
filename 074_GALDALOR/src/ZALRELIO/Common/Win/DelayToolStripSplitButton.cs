/*
 * Split button whose button-part clicks and enabled state go through a DelayButtonBehavior. The
 * delay value can be set in the constructor or later through DelayMillisecond. When the behavior
 * reports an enabled change, the button copies the behavior's Enabled onto itself.
 */
using System;
using System.Windows.Forms;
using GALDALOR.Brix.Common;

namespace GALDALOR.ZALRELIO.Common.Win
{
    public class DelayToolStripSplitButton : ToolStripSplitButton
    {
        private DelayButtonBehavior _behavior;

        public DelayToolStripSplitButton()
        {
            _behavior = new DelayButtonBehavior();
            _behavior.BehaviorEnabledChanged += () => { Enabled = _behavior.Enabled; };
            _behavior.Enabled = Enabled;
        }

        public DelayToolStripSplitButton(int delayMilliseconds) : this()
        {
            // This runs after the parameterless constructor, so the behavior already exists here.
            _behavior.DelayMillisecond = delayMilliseconds;
        }

        public int DelayMillisecond
        {
            get { return _behavior.DelayMillisecond; }
            set { _behavior.DelayMillisecond = value; }
        }

        protected override void OnButtonClick(EventArgs e)
        {
            // Only the button part goes through the behavior; the dropdown arrow keeps its normal
            // handling.
            _behavior.OnClick(() => base.OnButtonClick(e));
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
