/*
 * View model that, on Estimate or on its Calculate command, builds an IceLoadNumber over the
 * shared DataModel and commits the ice load number estimate into it.
 */
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.ControllablePitchMechanism.Model;
using System;

namespace GALDALOR.NMCP.ControllablePitchMechanism.ViewModel
{
    public class EstimateNiceViewModel : ViewModelBase<DataModel>, IEstimateViewModel
    {
        public EstimateNiceViewModel(DataModel model)
        {
            this.Model = model;
        }

        public void Estimate()
        {
            this.CalculateNice();
        }

        /// <summary>
        /// Any exception from building or committing the estimate is caught with no further action,
        /// so callers never see a failure.
        /// </summary>
        [CommandDescription("Calculate")]
        public void CalculateNice()
        {
            try
            {
                IceLoadNumber iceLoadNumber = new IceLoadNumber(this.Model);
                iceLoadNumber.CommitNiceEstimated();
            }
            catch (Exception ex)
            {
            }
        }
    }
}
