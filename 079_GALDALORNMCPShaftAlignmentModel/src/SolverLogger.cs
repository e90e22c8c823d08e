/*
 * Gathers solver log messages in an in-memory list, which callers read through LogList and empty
 * with Flush.
 */
using System.Collections.Generic;
using GALDALOR.NMCP.ShaftAlignment.SolverCommon;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public class SolverLogger : ISaSolverLogger
    {
        private readonly List<LogMessage> _logList = new List<LogMessage>();

        /// <summary>
        /// Returns the live list, so a later Flush also empties what the caller holds.
        /// </summary>
        public List<LogMessage> LogList()
        {
            return _logList;
        }
        /// <summary>
        /// Messages logged without a category are recorded as errors.
        /// </summary>
        public void Log(string log, LogCategory category = LogCategory.Error)
        {
            _logList.Add(new LogMessage(log, category));
        }

        public void Flush()
        {
            _logList.Clear();
        }
    }
}
