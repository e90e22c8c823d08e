/*
 * View model that, on Estimate or on its Calculate command, builds an EstimatePitchMcr solver over
 * the shared DataModel and commits its pitch estimate into it.
 */
using System.Windows;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.ControllablePitchMechanism.Model;
using GALDALOR.NMCP.ControllablePitchMechanism.Model.Solver;

namespace GALDALOR.NMCP.ControllablePitchMechanism.ViewModel
{
    public class EstimatePitchMcrViewModel : ViewModelBase<DataModel>, IEstimateViewModel
    {
        public EstimatePitchMcrViewModel(DataModel model)
        {
            this.Model = model;
        }

        public void Estimate()
        {
            this.CalculatePitchHcr();
        }

        /// <summary>
        /// Unlike the other estimate commands, a failure here is reported to the user by showing
        /// the exception's message in a message box, and it is not rethrown.
        /// </summary>
        [CommandDescription("Calculate")]
        public void CalculatePitchHcr()
        {

            try
            {
                EstimatePitchMcr estimate = new EstimatePitchMcr(this.Model);
                estimate.CommitPmcrEstimated();
            }
            catch (System.Exception ex)
            {
                new BRIX.Explorer.MessageBox.MessageBox().Show(ex.Message);
            }
        }
    }
}
