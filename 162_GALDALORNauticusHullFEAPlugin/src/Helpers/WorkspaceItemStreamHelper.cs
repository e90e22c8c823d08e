using System.IO;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Helpers
{
    /// <summary>
    /// The output file of a workspace item: its FileName in its RelativePath below the workspace folder
    /// (the exporters' script and geometry files under FEAnalyses).
    /// </summary>
    public static class WorkspaceItemStreamHelper
    {
        public static Stream GetOutputStream(this PluginWorkspace workspace, WorkspaceItemXml item)
        {
            var folder = Path.Combine(workspace.WorkspaceRoot ?? "", workspace.RelativePath ?? "", (item.RelativePath ?? "").TrimStart('\\', '/'));
            Directory.CreateDirectory(folder);
            return File.Create(Path.Combine(folder, item.FileName));
        }
    }
}
