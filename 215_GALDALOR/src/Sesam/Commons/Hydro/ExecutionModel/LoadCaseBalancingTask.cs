#region Using Directives


using GALDALOR.BRIX.TaskExecution.ExecutionModel;

using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.IO;

#endregion

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// Task used to balance a load case
    /// </summary>
    public class LoadCaseBalancingTask : ExecutableTaskBase<LoadCaseBalancingContext>
    {
        #region Execute

        /// <summary>
        /// Executes the task.
        /// </summary>
        /// <param name="scope">The scope of the task.</param>
        /// <param name="context">The context.</param>
        protected override void ExecuteTask(IScope scope, LoadCaseBalancingContext context)
        {
        }

        #endregion
    }
}
