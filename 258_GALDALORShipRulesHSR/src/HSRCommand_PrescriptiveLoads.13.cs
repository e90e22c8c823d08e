using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
    {

    }
}
