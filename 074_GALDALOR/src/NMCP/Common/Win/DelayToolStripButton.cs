/*
 * Wraps a toolbar button around a DelayButtonBehavior that handles its clicks, enabled changes and
 * disposal, and whose delay setting it exposes. The behavior's enabled-change event is written
 * back to the button's Enabled.
 */
using System;
using System.Windows.Forms;
using GALDALOR.Brix.Common;
namespace GALDALOR.NMCP.Common.Win
{
    /// <summary>
    /// 延时按钮
    /// </summary>
    public class DelayToolStripButton : System.Windows.Forms.ToolStripButton
    {
        /// <summary>
        /// Chains to the parameterless constructor first so _behavior exists before the delay is
        /// set.
        /// </summary>
        public DelayToolStripButton(int delayMillisecond): this()
        {
            this._behavior.DelayMillisecond = delayMillisecond;
        }
        public DelayToolStripButton()
        {
            this._behavior = new DelayButtonBehavior();
            this._behavior.BehaviorEnabledChanged += () => {
                this.Enabled = this._behavior.Enabled;
            }; 
            // The handler is attached first, so any change event raised here already updates
            // this.Enabled.
            this._behavior.Enabled = base.Enabled;
        }
        private DelayButtonBehavior _behavior;
        public int DelayMillisecond 
        {
            get { return this._behavior.DelayMillisecond; }
            set { this._behavior.DelayMillisecond = value; }
        }
        protected override void OnClick(EventArgs e)
        {
            // The Click event is raised only when the behavior invokes this callback.
            this._behavior.OnClick(() => { base.OnClick(e); });
        }
        protected override void OnEnabledChanged(EventArgs e) {
            this._behavior.OnBehaviorEnabledChanged(e);
            base.OnEnabledChanged(e);
        }
        protected override void Dispose(bool disposing) {
            this._behavior.Dispose(disposing);
            base.Dispose(disposing);
        }
    }
}
