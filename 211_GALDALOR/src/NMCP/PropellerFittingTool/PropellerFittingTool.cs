/*
 * Calculation tool whose only job is to supply a new PropellerFittingViewModel as its view model.
 */
namespace GALDALOR.NMCP.PropellerFittingTool
{
    using GALDALOR.NMCP.Common.MVVM;

    public class PropellerFittingTool : MvvmCalculationToolBase
    {
        protected override NotifyPropertyChangedBase CreateViewModel()
        {
            return new PropellerFittingViewModel();
        }
    }
}
