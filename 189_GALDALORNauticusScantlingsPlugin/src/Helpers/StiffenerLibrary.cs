using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Hull.ProfileWindows;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Helpers
{
    /// <summary>
    /// The stiffener profiles of the workspace libraries as the profile short lists use them: picking a profile from the
    /// profile library, and the profiles flagged as selected.
    /// </summary>
    public class StiffenerLibrary
    {
        /// <summary>The profile the picker starts from; after a pick, the picked profile.</summary>
        public StiffenerProfile SelectedStiffenerProfile { get; set; }

        /// <summary>The profile picked in the last SelectNewStiffenerFromLibrary; null when it was cancelled.</summary>
        public StiffenerProfile SelectedStiffener { get; private set; }

        public void SelectNewStiffenerFromLibrary()
        {
            var form = new ProfileSelectionForm { SelectedStiffener = SelectedStiffenerProfile };
            SelectedStiffener = form.ShowDialog() == true ? form.SelectedStiffener : null;
            if (SelectedStiffener != null)
                SelectedStiffenerProfile = SelectedStiffener;
        }

        /// <summary>
        /// Flags the library profile of the same name as selected; false when the workspace libraries hold no such profile.
        /// </summary>
        public static bool CheckSelectionProfile(StiffenerProfile profile)
        {
            var name = StiffenerProfileUtilities.CreateProfileName(profile);
            var match = WorkspaceLibraries()?.GetAllProfiles()?.FirstOrDefault(p => StiffenerProfileUtilities.CreateProfileName(p) == name);
            if (match == null)
                return false;
            match.Selection = true;
            return true;
        }

        public static void AddNewProfile(StiffenerProfile profile)
        {
            WorkspaceLibraries()?.AddNewProfile(profile);
        }

        /// <summary>
        /// Whether the workspace libraries hold a profile list to select from (the short lists fall back to a flat bar
        /// when none of its profiles is flagged).
        /// </summary>
        public static bool WorkspaceHasActiveProfileSelection()
        {
            return WorkspaceLibraries()?.GetAllProfiles() != null;
        }

        private static GALDALOR.Nauticus.Libraries.Plugin.Model.Libraries WorkspaceLibraries()
        {
            var workspace = ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace as PluginWorkspace;
            return workspace?.Children.OfType<GALDALOR.Nauticus.Libraries.Plugin.Model.Libraries>().FirstOrDefault();
        }
    }
}
