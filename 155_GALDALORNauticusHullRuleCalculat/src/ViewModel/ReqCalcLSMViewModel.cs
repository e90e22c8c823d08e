using GALDALOR.Nauticus.Hull.RuleCalculator.Model;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.ViewModel
{
    /// <summary>The LSM (longitudinal stiffener members) requirements tab over the ReqCalcLSM table.</summary>
    public class ReqCalcLSMViewModel : CalculationsViewModel
    {
        public ReqCalcLSMViewModel(MainViewModel mainViewModel)
            : this(mainViewModel, new LsmReqCalc(mainViewModel.RuleClient) { Ship = mainViewModel.Ship })
        {
        }

        protected ReqCalcLSMViewModel(MainViewModel mainViewModel, PressCalcBase calcBase) : base(mainViewModel, calcBase)
        {
        }

        /// <summary>Toggled by Ctrl+Shift+Alt+D in the tab.</summary>
        public bool DebugMode { get; set; }
    }
}
