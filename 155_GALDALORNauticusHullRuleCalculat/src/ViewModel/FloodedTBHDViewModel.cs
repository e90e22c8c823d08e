using GALDALOR.Nauticus.Hull.RuleCalculator.Model;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.ViewModel
{
    /// <summary>The pressures on transverse bulkheads from flooded compartments (PressCalcFloodedTBHD), by the RV5 or CSR-H rules.</summary>
    public class FloodedTBHDViewModel : CalculationsViewModel
    {
        public FloodedTBHDViewModel(MainViewModel mainViewModel)
            : base(mainViewModel, mainViewModel.IsRV5
                ? new RV5PressCalcFloodedTBHD(mainViewModel.RuleClient) { Ship = mainViewModel.Ship }
                : new CSRHPressCalcFloodedTBHD(mainViewModel.RuleClient) { Ship = mainViewModel.Ship })
        {
        }
    }
}
