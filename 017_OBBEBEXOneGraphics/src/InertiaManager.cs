using System;
using System.Diagnostics;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Follows one value during a gesture and keeps it moving after the gesture ended, at a
    /// speed that falls off by <see cref="Damping"/>.
    /// </summary>
    public class InertiaManager
    {
        private readonly Stopwatch stopwatch = new Stopwatch();
        private double value = double.NaN;
        private double speed;
        private double startSpeed;
        private double lastUpdate;

        /// <summary>
        /// Fraction of the speed left after one unit of the GetValue step (a second).
        /// </summary>
        public double Damping { get; set; } = 0.01;

        public bool IsActive { get; private set; }

        /// <summary>
        /// Begins following a gesture; any running inertia ends.
        /// </summary>
        public void Start()
        {
            this.IsActive = false;
            this.value = double.NaN;
            this.speed = 0;
            this.lastUpdate = 0;
            this.stopwatch.Restart();
        }

        /// <summary>
        /// Records the value now; the speed is the change per second since the last update.
        /// </summary>
        public void Update(double newValue)
        {
            double now = this.stopwatch.Elapsed.TotalSeconds;
            if (!double.IsNaN(this.value) && now > this.lastUpdate)
            {
                this.speed = (newValue - this.value) / (now - this.lastUpdate);
            }

            this.value = newValue;
            this.lastUpdate = now;
        }

        /// <summary>
        /// Ends the gesture: inertia starts if the value was updated within
        /// <paramref name="maximumIdleMilliseconds"/> and moved faster than <paramref name="minimumSpeed"/>.
        /// </summary>
        public void Complete(int maximumIdleMilliseconds, double minimumSpeed)
        {
            double idle = (this.stopwatch.Elapsed.TotalSeconds - this.lastUpdate) * 1000;
            if (!double.IsNaN(this.value) && idle <= maximumIdleMilliseconds && Math.Abs(this.speed) > minimumSpeed)
            {
                this.Activate(this.value, this.speed);
            }
        }

        /// <summary>
        /// Starts moving from <paramref name="startValue"/> at <paramref name="startSpeed"/> per second.
        /// </summary>
        public void Activate(double startValue, double startSpeed)
        {
            this.value = startValue;
            this.speed = this.startSpeed = startSpeed;
            this.IsActive = startSpeed != 0;
        }

        /// <summary>
        /// Moves on by <paramref name="step"/> seconds and returns the value; inertia ends once
        /// the speed has fallen below a thousandth of its start.
        /// </summary>
        public double GetValue(double step)
        {
            this.value += this.speed * step;
            this.speed *= Math.Pow(this.Damping, step);
            if (Math.Abs(this.speed) < Math.Abs(this.startSpeed) / 1000)
            {
                this.IsActive = false;
            }

            return this.value;
        }

        public void Stop()
        {
            this.IsActive = false;
        }
    }
}
