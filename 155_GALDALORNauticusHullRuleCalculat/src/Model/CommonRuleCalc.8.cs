using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using log4net;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CommonRuleCalc
    {
    }
}
