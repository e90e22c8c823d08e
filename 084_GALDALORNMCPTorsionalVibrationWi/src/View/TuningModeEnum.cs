using System.ComponentModel;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    /// <summary>The fuel mode an engine runs in over a speed band of a mixed-fuel calculation.</summary>
    public enum TuningModeEnum
    {
        [Description("Gas mode")]
        GasMode,
        [Description("Fuel oil mode")]
        FuelOilMode
    }
}
