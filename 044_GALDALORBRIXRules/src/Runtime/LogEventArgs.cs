using System;
using System.Diagnostics;

using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.BRIX.Rules.Runtime
{
    /// <summary>
    /// Container for event arguments of log events.
    /// </summary>
    public class LogEventArgs : EventArgs
    {
        #region Private memmbers

        /// <summary>
        /// Every field is set once in the internal constructor and only read afterwards.
        /// </summary>
        private object _eventSource;
        private LogEventTypes _eventType;
        private string _eventMessage;
        /// <summary>
        /// The severity is kept apart from the event type, so a warning and an error can share a
        /// type.
        /// </summary>
        private TraceLevel _traceLevel;

        #endregion

        #region Construction

        internal LogEventArgs(object eventSource, LogEventTypes eventType, string eventMessage, TraceLevel traceLevel)
        {
            _eventSource = eventSource;
            _eventType = eventType;
            _eventMessage = eventMessage;
            _traceLevel = traceLevel;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The source of the event (may not not be the same as the error or warning source.)
        /// </summary>
        public object EventSource
        {
            get
            {
                return _eventSource;
            }
        }

        /// <summary>
        /// Type of the event.
        /// </summary>
        public LogEventTypes EventType
        {
            get
            {
                return _eventType;
            }
        }

        /// <summary>
        /// Event message.
        /// </summary>
        public string Message
        {
            get
            {
                return _eventMessage;
            }
        }

        /// <summary>
        /// Event severity.
        /// </summary>
        public TraceLevel TraceLevel
        {
            get
            {
                return _traceLevel;
            }
        }


        #endregion
    }
}
