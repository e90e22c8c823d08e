/*
 * View model that, on Estimate or on its Calculate command, builds a new EstimateFfFbFex solver
 * over the shared DataModel and commits the Fb and Ff estimates into it.
 */
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.ControllablePitchMechanism.Model;
using GALDALOR.NMCP.ControllablePitchMechanism.Model.Solver;

namespace GALDALOR.NMCP.ControllablePitchMechanism.ViewModel
{
    public class EstimateFfFbViewModel : ViewModelBase<DataModel>, IEstimateViewModel
    {
        public EstimateFfFbViewModel(DataModel model)
        {
            this.Model = model;
        }

        public void Estimate()
        {
            this.CalculateFbFf();
        }

        /// <summary>
        /// Any exception from building or committing the estimate is caught with no further action,
        /// so callers never see a failure.
        /// </summary>
        [CommandDescription("Calculate")]
        public void CalculateFbFf()
        {
            try
            {
                EstimateFfFbFex estimate = new EstimateFfFbFex(this.Model);
                estimate.CommitFbFfEstimated();
            }
            catch
            {
            }
        }
    }
}
