/*
 * Declares registering components under a category, choosing the current category, and exposing
 * the workspace.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IPluginService
    {
        void Register(string category, IPluginComponent component);
        void SetCurrentCategory(string category);
        IWorkspace Workspace { get; }
    }
}
