/*
 * View model that, on Estimate or on its Calculate command, builds a new EstimateMt solver over
 * the shared DataModel and commits the Mt estimate into it.
 */
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.ControllablePitchMechanism.Model;
using GALDALOR.NMCP.ControllablePitchMechanism.Model.Solver;
using System;

namespace GALDALOR.NMCP.ControllablePitchMechanism.ViewModel
{
    public class EstimateMtViewModel : ViewModelBase<DataModel>, IEstimateViewModel
    {
        public EstimateMtViewModel(DataModel model)
        {
            this.Model = model;
        }

        public void Estimate()
        {
            this.CalculateMt();
        }

        /// <summary>
        /// Any exception from building or committing the estimate is caught and its details are not
        /// used, so callers never see a failure.
        /// </summary>
        [CommandDescription("Calculate")]
        public void CalculateMt()
        {
            try
            {
                EstimateMt estimateMt = new EstimateMt(this.Model);
                estimateMt.CommitMtEstimated();
            }
            catch(Exception ex)
            {
            }
        }
    }
}
