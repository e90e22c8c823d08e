using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Core;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.CsisModel.SectionProperties;
using GALDALOR.Nauticus.Hull.CrossSectionComponent;
using GALDALOR.Nauticus.Hull.HullModel;
using GALDALOR.Nauticus.Hull.Structure.Primitive;
using GALDALOR.Nauticus.Hull.CsisModel.Structure;
using GALDALOR.ShipRules.Common.Commands;

namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
    {

    }
}
