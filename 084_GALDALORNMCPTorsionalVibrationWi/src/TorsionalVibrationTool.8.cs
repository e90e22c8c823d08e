#region using directives

using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.TorsionalVibration.Model;

#endregion

namespace GALDALOR.NMCP.TorsionalVibration.Win
{
    public partial class TorsionalVibrationTool : NMCPCalculationToolBase, ITvcView
    {
    }
}
