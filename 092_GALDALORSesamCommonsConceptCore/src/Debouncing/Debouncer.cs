using System;
using System.Threading;

namespace GALDALOR.Sesam.Commons.ConceptCore.Debouncing
{
    /// <summary>
    /// Runs an action once after a burst of triggers: each trigger restarts the delay, and the action runs when no
    /// trigger has come for the whole delay.
    /// </summary>
    public class Debouncer
    {
        private readonly Action action;
        private readonly int delay;
        private readonly object gate = new object();
        private Timer timer;

        public Debouncer(Action action, int delayMilliseconds)
        {
            this.action = action;
            this.delay = delayMilliseconds;
        }

        public void Trigger()
        {
            lock (this.gate)
            {
                this.timer?.Dispose();
                this.timer = new Timer(_ => this.Run(), null, this.delay, Timeout.Infinite);
            }
        }

        public void Cancel()
        {
            lock (this.gate)
            {
                this.timer?.Dispose();
                this.timer = null;
            }
        }

        private void Run()
        {
            lock (this.gate)
            {
                this.timer?.Dispose();
                this.timer = null;
            }

            this.action();
        }
    }
}
