using GALDALOR.Nauticus.Hull.RuleCalculator.Model;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.ViewModel
{
    /// <summary>The LSM requirements tab of an HSLC craft: the same table, calculated by the HSLC rules.</summary>
    public class HSLC_ReqCalcLSMViewModel : ReqCalcLSMViewModel
    {
        public HSLC_ReqCalcLSMViewModel(MainViewModel mainViewModel)
            : base(mainViewModel, new HSLC_LsmReqCalc(mainViewModel.RuleClient) { Ship = mainViewModel.Ship })
        {
        }
    }
}
