/*
 * Static helpers that route log and error messages to the ILogging service held by the rule
 * service manager's runtime services. The shorter overloads pass a null event source and
 * LogEventTypes.OtherEvent to the full Log or Error overload. When no runtime services or logger
 * are registered, calls return without logging anything.
 */
using System;
using System.Diagnostics;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules
{
    /// <summary>
    /// Provides a log utility. It uses a log writer provider,
    /// which maintains a thread aware TraceSource object for logging
    /// traces and information...
    /// </summary>
    /// 
    public abstract class LogUtility
    {
        public static void Log(string message, TraceLevel traceLevel)
        {
            LogUtility.Log(message, traceLevel, null, LogEventTypes.OtherEvent);
        }

        /// <summary>
        /// RuntimeServices is looked up in the service registry on every call, so a logger
        /// registered later is picked up by the next message.
        /// </summary>
        public static void Log(string message, TraceLevel traceLevel, Object eventSource, LogEventTypes eventType)
        {
            if (RuleServiceManager.Services.RuntimeServices != null)
            {
                ILogging logger = RuleServiceManager.Services.RuntimeServices.Logging;
                if (logger != null)
                {
                    logger.LogAtTraceLevel(message, eventSource, eventType, traceLevel);
                }
            }
        }

        public static void Log(string message, TraceLevel traceLevel, Object eventSource)
        {
            LogUtility.Log(message, traceLevel, eventSource, LogEventTypes.OtherEvent);
        }

        public static void Error(string message, Object eventSource)
        {
            LogUtility.Error(message, eventSource, LogEventTypes.OtherEvent);
        }

        public static void Error(string message)
        {
            LogUtility.Error(message, null, LogEventTypes.OtherEvent);
        }

        public static void Error(string message, Object eventSource, LogEventTypes eventType)
        {
            if (RuleServiceManager.Services.RuntimeServices != null)
            {
                ILogging logger = RuleServiceManager.Services.RuntimeServices.Logging;
                if (logger != null)
                {
                    // Adds the ERROR: prefix unless the message already starts with it in any
                    // letter case, so "error: x" is left as is and "x" becomes "ERROR: x".
                    if (!message.StartsWith("ERROR:", StringComparison.CurrentCultureIgnoreCase)) message = "ERROR: " + message;
                    logger.Error(message, eventSource, eventType);
                }
            }
            
        }
    }
}
