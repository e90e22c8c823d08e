using System;

namespace GALDALOR.BRIX.BRUM {
    /// <summary>
    /// Measures with DateTime.Now, so changes to the system clock or daylight saving shift the
    /// intervals it reports.
    /// </summary>
    public class Timer {
        #region Attributes

        DateTime start;
        #endregion

        /// <summary>
        /// Creates a new Stopwatch and starts it
        /// </summary>
        public static Timer Start() {
            Timer t = new Timer();
            t.start = System.DateTime.Now;
            return t;

        }
        /// <summary>
        /// Checks the Stopwatch
        /// </summary>
        /// <returns>Time elapsed since the stopwatch was started</returns>
        public TimeSpan Interval() {

            TimeSpan TS = System.DateTime.Now.Subtract(this.start);
            return TS;

        }
        /// <summary>
        /// Stopps the Stopwatch
        /// </summary>
        /// <returns>Time elapsed since the stopwatch was started</returns>
        public TimeSpan End() {

            // Nothing is stopped. This returns the same value as Interval and keeps growing on
            // later calls.
            return System.DateTime.Now.Subtract(this.start);

        }
    }
}
