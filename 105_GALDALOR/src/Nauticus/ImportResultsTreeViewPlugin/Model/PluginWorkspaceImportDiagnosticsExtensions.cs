using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model
{
    public static class PluginWorkspaceImportDiagnosticsExtensions
    {
        /// <summary>
        /// True when the workspace's current item is a geometry part that holds import diagnostics; item is that item, or
        /// null.
        /// </summary>
        public static bool CurrentItemIsImportDiagnostics(this PluginWorkspace workspace, out IWorkspaceItem item)
        {
            item = workspace?.CurrentItem is IGeometryPart part && part.HasImportDiagnostics() ? workspace.CurrentItem : null;
            return item != null;
        }
    }
}
