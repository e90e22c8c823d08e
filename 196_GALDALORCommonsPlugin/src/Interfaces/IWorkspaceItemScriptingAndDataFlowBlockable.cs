/*
 * Declares a workspace item with a switch that blocks its registration with scripting and data
 * flow.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IWorkspaceItemScriptingAndDataFlowBlockable : IWorkspaceItem
    {
        bool BlockRegistrationToScriptingAndDataFlow { get; set; }
    }
}
