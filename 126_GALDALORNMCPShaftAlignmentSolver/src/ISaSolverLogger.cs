/*
 * Declares a logger that records categorized text, returns messages as a list, and flushes.
 */
using System.Collections.Generic;

namespace GALDALOR.NMCP.ShaftAlignment.SolverCommon
{
    public interface ISaSolverLogger
    {
        List<LogMessage> LogList();
        void Log(string log, LogCategory category);
        void Flush();
    }
}
