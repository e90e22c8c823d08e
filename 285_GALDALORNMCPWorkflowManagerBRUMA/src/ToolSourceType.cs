/*
 * Two sources for tools: from Nauticus (0) or from the library (1).
 */
namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
    public enum ToolSourceType
    {
        ToolsFromNauticus = 0,
        ToolsFromLibrary = 1,
    }
}
