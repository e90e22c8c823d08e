/*
 * View model that, on Estimate or on its Calculate command, builds a new EstimateFfFbFex solver
 * over the shared DataModel and commits the RSFf and RSFb estimates into it.
 */
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.ControllablePitchMechanism.Model;
using GALDALOR.NMCP.ControllablePitchMechanism.Model.Solver;

namespace GALDALOR.NMCP.ControllablePitchMechanism.ViewModel
{
    public class EstimateRSFfRSFbViewModel : ViewModelBase<DataModel>, IEstimateViewModel
    {
        public EstimateRSFfRSFbViewModel(DataModel model)
        {
            this.Model = model;
        }

        public void Estimate()
        {
            this.CalculateRSFfRSFb();
        }

        /// <summary>
        /// Any exception from building or committing the estimate is caught with no further action,
        /// so callers never see a failure.
        /// </summary>
        [CommandDescription("Calculate")]
        public void CalculateRSFfRSFb()
        {
            try
            {
                EstimateFfFbFex estimate = new EstimateFfFbFex(this.Model);
                estimate.CommitRsFfRSFbEstimated();
            }
            catch
            {
            }
        }
    }
}
