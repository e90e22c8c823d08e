namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Writes exceptions to the system event log under the application's name; where the log
    /// cannot be written (no source, no rights, no event log), to the debug output instead.
    /// </summary>
    public static class EventLogFacade
    {
        public static void WriteException(Exception exception)
        {
            try
            {
                EventLog.WriteEntry(ApplicationUtilities.GetApplicationName(), exception.ToString(), EventLogEntryType.Error);
            }
            catch (Exception)
            {
                Debug.WriteLine(exception);
            }
        }
    }
}
