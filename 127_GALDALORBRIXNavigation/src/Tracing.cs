// Uses the BxLog class as a tracing library
namespace GALDALOR.BRIX.Navigation
{
	using System;
    using System.Diagnostics;

	using GALDALOR.BRIX.Basis;

	/// <summary>
	/// Tracing facilities.
	/// </summary>
	internal class Tracing
	{
		/// <summary>
		/// Uses the same switch name as NavigationBF._traceSwitch, so both follow one configuration
		/// entry.
		/// </summary>
		public static readonly TraceSwitch TraceSwitch = new TraceSwitch("GALDALOR.BRIX.Navigation", "GALDALOR.BRIX.Navigation assembly");

		/// <summary>
		/// Returns a string to log the method's time.
		/// </summary>
		/// <param name="startTime">The start time.</param>
		/// <returns>A string to log the method's time.</returns>
        private static string GetTimeSpanToNow(DateTime startTime)
        {
            // F8 prints seconds with eight decimals, e.g. 1.5 s gives "MethodTime=1.50000000".
            return string.Format("MethodTime={0:F8}", (DateTime.Now - startTime).TotalSeconds);
        }

		/// <summary>
		/// Logs an exception.
		/// </summary>
		/// <param name="businessFacade">the calling business facade.</param>
		/// <param name="e">the exception.</param>
        public static void LogException(BusinessFacadeBase businessFacade, Exception e)
        {
            string className = businessFacade.GetType().FullName;
            // Frame 1 is the direct caller, so this must be called straight from the facade method
            // to record its name; inlining by the JIT can change which method is found.
            string methodName = new StackFrame(1).GetMethod().Name;
            BxLog.LogException(className + "." + methodName, string.Empty, e, businessFacade.UserInfo.UserName, TraceSwitch, true);
        }

		/// <summary>
		/// Logs a warning.
		/// </summary>
		/// <param name="businessFacade">the calling business facade.</param>
		/// <param name="message">the warning message.</param>
        public static void LogWarning(BusinessFacadeBase businessFacade, string message)
        {
            string className = businessFacade.GetType().FullName;
            string methodName = new StackFrame(1).GetMethod().Name;
            BxLog.LogWarning(className + "." + methodName, message, businessFacade.UserInfo.UserName, TraceSwitch, false);
        }

		/// <summary>
        /// Logs an information event.
		/// </summary>
		/// <param name="message">The logged message.</param>
		/// <param name="skipFrames">Nr of frames to skip.</param>
		private static void LogInfo(BusinessFacadeBase businessFacade, string message, int skipFrames)
		{
			// Retrieve information about the method that called this...
            string className = businessFacade.GetType().FullName;
            // skipFrames counts from this private method: 2 skips it and the public LogInfo
            // overload, naming the facade method that called that overload.
            string methodName = new StackFrame(skipFrames).GetMethod().Name;

			// Log...
            BxLog.LogInfo(className + "." + methodName, message, businessFacade.UserInfo.UserName, TraceSwitch, false);
		}

		/// <summary>
		/// Logs an information event.
		/// </summary>
		/// <param name="message">The logged message.</param>
        public static void LogInfo(BusinessFacadeBase businessFacade, string message)
		{
			if (!TraceSwitch.TraceInfo) return;

			LogInfo(businessFacade, message, 2);
		}

		/// <summary>
		/// Logs an information event.
		/// </summary>
		/// <param name="startTime">The start time.</param>
        public static void LogInfo(BusinessFacadeBase businessFacade, DateTime startTime)
		{
			if (!TraceSwitch.TraceInfo) return;
			
			LogInfo(businessFacade, GetTimeSpanToNow(startTime), 2);
		}

		/// <summary>
		/// Logs an information event.
		/// </summary>
		/// <param name="startTime">The start time.</param>
		/// <param name="message">The logged message.</param>
        public static void LogInfo(BusinessFacadeBase businessFacade, DateTime startTime, string message)
		{
			if (!TraceSwitch.TraceInfo) return;
			
			// An empty message logs only the time, avoiding a trailing space.
			if (message == null || message.Length == 0) LogInfo(businessFacade, GetTimeSpanToNow(startTime), 2);
			else LogInfo(businessFacade, string.Format("{0} {1}", GetTimeSpanToNow(startTime), message), 2);
		}

		/// <summary>
		/// Logs an information event.
		/// </summary>
		/// <param name="className">The calling class name.</param>
		/// <param name="startTime">The start time.</param>
		/// <param name="message">The logged message.</param>
		/// <param name="userInfo">The user information.</param>
		public static void LogInfo(string className, DateTime startTime, string message, IUserInfo userInfo)
		{
			if (!TraceSwitch.TraceInfo) return;

			string methodName = new StackFrame(1).GetMethod().Name;
            // Unlike the other overloads, this one takes the class name and user directly, so it
            // can be used without a business facade.
            BxLog.LogInfo(className + "." + methodName, string.Format("{0} {1}", GetTimeSpanToNow(startTime), message), userInfo.UserName, TraceSwitch, false);
		}
	}
}
