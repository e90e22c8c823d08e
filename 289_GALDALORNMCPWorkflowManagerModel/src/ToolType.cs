/*
 * Kinds of tool or item, used by ILightCalculation.ToolType; it includes broad names such as
 * AnyTool and Other.
 */
namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public enum ToolType
    {
        Nauticus, Library, Attachment, Undefined, NonNauticus, Manual, User, EngineeringTool, NauticusCalculationTool, Calculation, NMCPFreeware, MachineVibration, TorsionalVibration, Brix, COM, Excel, FormFlow,
        AnyTool,
        Other
    }
}
