#region Using Directives

using System;

using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using OBBEBEX.One.Geometry;

using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Sesam.Commons.IO;

using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;

using QuantityTypes;

#endregion

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// A task to compute the balanced load case corresponding to a compartment's balancing requirements.
    /// </summary>
    public class CompartmentBalancingTask : ExecutableTaskBase<CompartmentBalancingContext>
    {
        #region Public Properties

        /// <summary>
        /// String shown when balance is not found or balance procedure could not correct the error
        /// </summary>
        public string BalanceNotFoundMessage { get; set; }

        /// <summary>
        /// Message to be shown when a flooded compartment can not be adjusted to the required filling.
        /// </summary>
        public string CannotAdjustFloodedCompartmentMessage { get; set; }

        /// <summary>
        /// Message to be shown when a compartment without a free surface can not be adjusted to the required filling.
        /// </summary>
        public string CannotAdjustCompartmentWithoutFreeSurfaceMessage { get; set; }

        #endregion

        #region Execute

        /// <summary>
        /// Executes the task.
        /// </summary>
        /// <param name="scope">The scope of the task.</param>
        /// <param name="data">The context.</param>
        protected override void ExecuteTask(IScope scope, CompartmentBalancingContext data)
        {

        }

        #endregion
    }
}
