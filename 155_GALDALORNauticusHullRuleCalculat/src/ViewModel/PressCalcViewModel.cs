using GALDALOR.Nauticus.Hull.RuleCalculator.Model;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.ViewModel
{
    /// <summary>The pressures and stresses at the load points of the PressCalc table, by the RV5, CSR-H or HSLC rules.</summary>
    public class PressCalcViewModel : CalculationsViewModel
    {
        public PressCalcViewModel(MainViewModel mainViewModel)
            : base(mainViewModel, mainViewModel.IsHSLC ? new HSLCPressCalc(mainViewModel.RuleClient) { Ship = mainViewModel.Ship }
                : mainViewModel.IsRV5 ? new RV5PressCalc(mainViewModel.RuleClient) { Ship = mainViewModel.Ship }
                : new CSRHPressCalc(mainViewModel.RuleClient) { Ship = mainViewModel.Ship })
        {
        }
    }
}
