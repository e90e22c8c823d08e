/*
 * View model that, on Estimate or on its Calculate command, builds a new EstimateServoPressure
 * solver over the shared DataModel and commits the servo pressure estimate into it.
 */
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.ControllablePitchMechanism.Model;
using GALDALOR.NMCP.ControllablePitchMechanism.Model.Solver;

namespace GALDALOR.NMCP.ControllablePitchMechanism.ViewModel
{
    public class EstimateServoPressureViewModel : ViewModelBase<DataModel>, IEstimateViewModel
    {
        public EstimateServoPressureViewModel(DataModel model)
        {
            this.Model = model;
        }

        public void Estimate()
        {
            this.CalculateServoPressure();
        }

        /// <summary>
        /// Any exception from building or committing the estimate is caught with no further action,
        /// so callers never see a failure.
        /// </summary>
        [CommandDescription("Calculate")]
        public void CalculateServoPressure()
        {
            try
            {
                EstimateServoPressure estimate = new EstimateServoPressure(this.Model);
                estimate.CommitServoPressureEstimated();
            }
            catch
            {
            }
        }
    }
}
