using Weldetec.TaskExecution;
using System.Linq;

namespace GALDALOR.ShipRules.Common.Model
{
    /// <summary>
    /// This LoadCrossSection is a task activity for the current Rule Service that reads
    /// the root context and the ship from the execution context.
    /// </summary>
    public class LoadCrossSection : AtomicTaskActivity
    {
        #region Inherited methods
        /// <summary>
        /// The task pipeline calls this with the spawning task and the shared execution context.
        /// </summary>
        protected override void ExecuteActivity(ITask spawningTask, IExecutionContext context)
        {
            var rootCx = context.RootContext;
            // The "Ship" key must match the name under which an earlier task in the pipeline
            // stored the ship in the shared execution context.
            var ship = context["Ship"];

        }
        #endregion

    }

}
