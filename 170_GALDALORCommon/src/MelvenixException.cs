using System;

namespace GALDALOR.Common
{
	// Class MelvenixException ist so geschrieben, dass eine Standard Exception daraus gemacht wird, aber noch den Punkt Log besitzt oder einen Type. 

	public class MelvenixException : Exception
    {
        /// <param name="message"> Exceptionnachricht</param>
        /// <param name="innerException">enthaelt ursprüngliche Exception falls inner exception</param>
        /// <param name="assosiatedLog"> Log wenn MelvenixException Log enthält / MessageHandler</param>
        public MelvenixException(string message = "", Exception innerException = null, MessageLog assosiatedLog = null, MessageType type = MessageType.Error)
            : base(message, innerException)
        {
            // Both are optional, so Log may be null and Type defaults to Error; callers must check
            // Log before reading messages from it.
            Log = assosiatedLog;
            Type = type;
        }

        /// <summary>
        /// Settable after construction, so a handler can attach or replace the log while the
        /// exception propagates.
        /// </summary>
        public MessageLog Log { get; set; }

        public MessageType Type { get; set; }
    }
}
