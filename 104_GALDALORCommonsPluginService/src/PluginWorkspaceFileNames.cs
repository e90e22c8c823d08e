using System.IO;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.Plugin.Model
{
    /// <summary>
    /// File names for new workspace items.
    /// </summary>
    public static class PluginWorkspaceFileNames
    {
        /// <summary>
        /// The item's name made a file name (characters a file name cannot hold become '_'), with "_2", "_3"... added
        /// while another item of the workspace already has that file name; without extension.
        /// </summary>
        public static string SuggestFileName(this PluginWorkspace workspace, string name)
        {
            var baseName = string.Concat((name ?? "").Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c));
            var taken = workspace.Children.OfType<IWorkspaceItem>()
                .Select(i => Path.GetFileNameWithoutExtension(i.FileName ?? "")).ToList();
            var fileName = baseName;
            for (var n = 2; taken.Contains(fileName, StringComparer.OrdinalIgnoreCase); n++)
                fileName = baseName + "_" + n;
            return fileName;
        }
    }
}
