/*
 * Static helpers that read identity and path details from the current workspace through the
 * service container. Each getter returns an empty string when no workspace service is registered.
 * InitializeSpecialVesselFolder uses AbsolutePath to create the workspace's TempVessel folder,
 * register it for a vessel id and create that vessel's sub-directories.
 */
using System.IO;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.Basis;

namespace GALDALOR.Nauticus.ShipData.Plugin.Utils
{
    public class WorkspaceInfo
    {
        public static string VesselId()
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if (workspaceService != null)
            {
                return workspaceService.CurrentWorkspace.VesselId;
            }
            return string.Empty;
        }

        public static string WorkspaceName()
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if (workspaceService != null)
            {
                string path = workspaceService.CurrentWorkspace.FileName;
                // A blank or whitespace file name gives an empty name without calling Path.
                if (string.IsNullOrWhiteSpace(path))
                {
                    return string.Empty;
                }
                // Drops both the directory and the extension; for example, Hull\Alpha.ws gives
                // Alpha.
                return Path.GetFileNameWithoutExtension(path);
            }
            return string.Empty;
        }

        public static string RelativePath()
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if (workspaceService != null)
            {
                return workspaceService.CurrentWorkspace.RelativePath;
            }
            return string.Empty;
        }

        public static string AbsolutePath(string path)
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if (workspaceService != null)
            {
                return workspaceService.CurrentWorkspace.GetAbsolutePath(path);
            }
            return string.Empty;
        }

        public static string GetSpecialVesselFolder()
        {
            // Resolves "TempVessel" against the current workspace, and gives an empty string when
            // no workspace service exists.
            return AbsolutePath("TempVessel");
        }

        public static void InitializeSpecialVesselFolder(string vesselId)
        {
            var folderForTempVessel = GetSpecialVesselFolder();
            if (!Directory.Exists(folderForTempVessel))
            {
                Directory.CreateDirectory(folderForTempVessel);
            }

            // The folder is created before it is registered, and registration comes before
            // CreateSubDirectoriesForVessel, which receives only the vessel id.
            HullPath.SpecialVesselFolder_Add(vesselId, folderForTempVessel);
            HullPath.CreateSubDirectoriesForVessel(vesselId);
        }
    }
}
