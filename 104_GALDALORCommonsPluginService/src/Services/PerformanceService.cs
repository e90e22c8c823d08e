/*
 * Times named operations and adds each finished timing as one line to a CSV blob named after the
 * operation. The static Start and End methods resolve the registered instance through the service
 * container. They do nothing when no instance is registered or when LogPerformanceData is false.
 * Start records an entry keyed by function name and the current CaseName. End finds the matching
 * entry, stamps its end time and removes it, then reads the existing blob, appends the new line
 * and writes the whole text back. Errors inside End are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Storage;

namespace GALDALOR.Commons.Plugin.Service.Services
{
    public class PerformanceService : IPerformanceService
    {

        /// <summary>
        /// Both Start and End read this value, so changing it between the two calls makes End fail
        /// to find the entry.
        /// </summary>
        public static string CaseName { get; set; }
        public static bool LogPerformanceData { get; set; } = false;

        static string sasToken = "https://storage.example/testdata?<SAS_TOKEN>";
        
        /// <summary>
        /// Holds open timings; an entry stays here until an End with the same function and case
        /// removes it.
        /// </summary>
        List<PerformanceEntry> _entries = new List<PerformanceEntry>();

        public static PerformanceService Current
        {
            // This is null when nothing is registered or when the registered service is another
            // implementation of the interface.
            get { return ServiceContainer.Current.TryResolve<IPerformanceService>() as PerformanceService; }
        }

        public static void Start(string functionName)
        {
            if (Current != null)
            {
                Current.StartInternal(functionName);
            }
        }
        private void StartInternal(string functionName)
        {
            if (LogPerformanceData == false)
                return;

            var entry = new PerformanceEntry
            {
                FunctionName = functionName,
                CaseName = CaseName,
                StartTime = DateTime.Now,
            };
            _entries.Add(entry);
        }

        public static void End(string functionName)
        {
            if (Current != null)
            {
                Current.EndInternal(functionName);
            }
        }
        private void EndInternal(string functionName)
        {
            if (LogPerformanceData == false)
                return;
            try
            {
                if (_entries.Count <= 0)
                {
                    LogService.ErrorMessage("Scripting", "Error PerformanceService End, PerformanceEntry List is empty!"+ functionName + " " + CaseName, true);
                    return;
                }
                // Find returns the earliest match, so repeated starts of the same function and
                // case are closed in the order they started.
                var entry = _entries.Find(x => x.FunctionName == functionName && x.CaseName == CaseName);
                if (entry == null)
                {
                    LogService.ErrorMessage("Scripting", $"Performance entry not found: {functionName} {CaseName}", true); 
                    return;
                }

                entry.EndTime = DateTime.Now;
                var result = entry.Log();
                _entries.Remove(entry);
                                
                StringBuilder sb = new StringBuilder();

                var sasBlobContent = AzureService.SASReadTextFromBlob(sasToken, functionName + ".csv"); //Read the existing CSV
                if (!string.IsNullOrEmpty(sasBlobContent)) //Append the data to the existing CSV, if there are data
                {
                    // Newlines are not trimmed, so the line break left by the previous AppendLine
                    // stays and the new row starts on its own line.
                    sasBlobContent = sasBlobContent.TrimEnd('\0', ' ', '\t'); // Trim any nulls, spaces or tabs at the end
                    sb.Append(sasBlobContent);
                }
                if (!string.IsNullOrEmpty(result))
                {
                    sb.AppendLine(result);
                }
                // This overwrites the blob with the old text plus the new row, so two concurrent
                // End calls can lose one row.
                AzureService.SASWriteTextToBlob(sasToken, functionName + ".csv", sb.ToString()); //Write the performance entry to azure
                
            }
            catch (Exception ex)
            {

                LogService.ErrorMessage("Scripting", ex, true);
            }
        }
    }

    internal class PerformanceEntry
    {
        public string FunctionName { get; set; }
        public string CaseName { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        /// <summary>
        /// Truncates toward zero, so a run of 2.9 seconds is logged as 2.
        /// </summary>
        public int EllapsedTimeInSeconds { get { return (int)(EndTime - StartTime).TotalSeconds; } }

        public string Log()
        {
            // Converts the start time to UTC and formats it with the invariant culture's general
            // pattern, so the output does not depend on machine locale.
            string s = this.StartTime.ToUniversalTime().ToString(CultureInfo.InvariantCulture);
            StringBuilder sb = new StringBuilder();
            // The fields are joined with " ; " in this order: start time, function, case, seconds.
            sb.Append(s + " ; ");
            sb.Append(this.FunctionName + " ; ");
            sb.Append(this.CaseName + " ; ");
            sb.Append(this.EllapsedTimeInSeconds);
            return sb.ToString();
        }

    }
}
