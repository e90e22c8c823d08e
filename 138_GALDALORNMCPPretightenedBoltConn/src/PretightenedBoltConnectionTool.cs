/*
 * Supplies the pretightened bolt connection view model to the shared MVVM calculation tool base
 * when it asks for one.
 */
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.PretightenedBoltConnection
{
    public class PretightenedBoltConnectionTool : MvvmCalculationToolBase
    {
        protected override NotifyPropertyChangedBase CreateViewModel()
        {
            return new PretightenedBoltConnectionViewModel();
        }
    }
}
