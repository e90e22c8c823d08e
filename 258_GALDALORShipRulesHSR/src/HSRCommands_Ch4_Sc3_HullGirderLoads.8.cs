using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRCommands_Ch4_Sc3_HullGirderLoads : CommonCommand_HullGirderLoads
    {
    }
}
