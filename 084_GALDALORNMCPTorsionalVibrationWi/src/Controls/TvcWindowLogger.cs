namespace GALDALOR.NMCP.TorsionalVibration.Win.Controls
{
    using System.Windows.Forms;

    using GALDALOR.NMCP.TorsionalVibration.Model.Logging;

    /// <summary>
    /// Class for handling progress log
    /// </summary>
    public class TvcWindowLogger : ILoggingService
    {
        #region Fields
        /// <summary>
        /// Progress log representation
        /// </summary>
        private RichTextBox _rtbProgressLog;
        #endregion

        #region Fields

        /// <summary>
        /// Sets log text
        /// </summary>
        /// <param name="text">New log</param>
        private delegate void SetTextCallback(string text);

        /// <summary>
        /// Log accumulation
        /// </summary>
        private string _log;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the TvcWindowLogger class
        /// </summary>
        /// <param name="rtbProgressLog">Progress log representation</param>
        public TvcWindowLogger(RichTextBox rtbProgressLog)
        {
            _rtbProgressLog = rtbProgressLog;
            // Also pushes an empty string into the box, so it must already be created when the
            // logger is constructed.
            ClearWarning();
        }
        #endregion

        #region ILoggingService Members
        /// <summary>
        /// Logs text in progress log,  method from interface ILoggingService
        /// </summary>
        /// <param name="strLog">Text for progress log</param>
        public void Log(string strLog)
        {
            // Each call appends to the whole log and the full text is pushed again, so the box
            // always shows everything since the last ClearWarning.
            _log = _log + strLog;
            RePaint();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Sets new log text in special thread
        /// </summary>
        /// <param name="log">New log text</param>
        private void SetLogSafe(string log)
        {
            // Called from a worker thread, the text box cannot be touched directly and the update
            // must be marshalled to its UI thread.
            if (_rtbProgressLog.InvokeRequired)
            {
                SetTextCallback d = new SetTextCallback(SetText);
                // Invoke blocks the caller until the UI thread has set the text; it goes through
                // the parent, so the box must have one.
                _rtbProgressLog.Parent.Invoke(d, new object[] { log });
            }
            else
            {
                _rtbProgressLog.Text = log;
            }
        }

        /// <summary>
        /// Sets text in special thread
        /// </summary>
        /// <param name="text">Text</param>
        private void SetText(string text)
        {
            _rtbProgressLog.Text = text;
        }

        /// <summary>
        /// Repaints form
        /// </summary>
        private void RePaint()
        {
            // A local copy is taken so the value handed to the UI is the one just built.
            string log = this._log;
            SetLogSafe(log);
        }

        /// <summary>
        /// Clears log text
        /// </summary>
        public void ClearWarning()
        {
            _log = string.Empty;
            SetLogSafe(_log);
        }
        #endregion
    }
}
