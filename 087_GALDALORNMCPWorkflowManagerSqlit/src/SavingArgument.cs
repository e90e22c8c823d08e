/*
 * Carries one SQL batch and its named parameter values through RunWorkerAsync to the DoWork
 * handler that executes them.
 */
using System.Collections.Generic;
using System.Data.SQLite;
namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    /// <summary>
    /// For argument of backgroundworker
    /// </summary>
    public class SavingArgument
    {
        public string Statement { get; set; }
        public IDictionary<string, object> Parameters { get; set; }
    }
}
