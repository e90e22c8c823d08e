/*
 * Counts progress steps and reports each new count, together with the total, to an optional
 * callback.
 */
using GALDALOR.BRIX.BRUM;

namespace GALDALOR.BRIX.BRUM {
    public class LogWriter : ILogWriter {
        #region Attributes

        private LogProgressHandler progressMessenger;
        public int progress;
        private int maxProgress;

        #endregion

        #region Properties

        public LogProgressHandler ProgressMessenger {
            get { return progressMessenger; }
            set { progressMessenger = value; }
        }

        #endregion

        #region Constructors

        public LogWriter() {

        }

        #endregion
        #region ILogWriter Members

        /// <summary>
        /// Sets the total and zeroes the counter; until this runs the total reported is 0.
        /// </summary>
        public void InitProgress(int max) {
            this.maxProgress = max;
            this.progress = 0;
        }

        public void IncrementProgress() {
            progress++;
            // After InitProgress(10), the first increment reports (1, 10).
            if (progressMessenger != null)
                progressMessenger(progress, maxProgress);

        }

        #endregion

    }

}
