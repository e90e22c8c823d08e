using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Helpers
{
    /// <summary>
    /// Joins a stiffener's profile properties to the profiles selected in the workspace's profile library.
    /// </summary>
    public static class StiffenerProfileUtils
    {
        /// <summary>
        /// The selected library profile named by the stiffener's first profile entry, as a copy of its own (the callers place
        /// and turn it); null when the stiffener has no entry or the name is not among the selected library profiles.
        /// </summary>
        public static StiffenerProfile GetStiffenerProfile(Stiffener stiffener)
        {
            var libraryProfile = StiffenerProfileUtilities.GetStiffenerProfileFromString(stiffener?.ProfilePropertyEntries.FirstOrDefault()?.Properties.ProfileName);
            if (libraryProfile == null)
            {
                return null;
            }

            var profile = new StiffenerProfile();
            profile.CopyFrom(libraryProfile);
            return profile;
        }

        /// <summary>
        /// Returns the names of the profiles selected in the workspace's profile library. The given entry (else the stiffener's
        /// first entry) is joined to the library: with adjust it takes the first selected profile, otherwise it takes the name
        /// of the selected profile of its own type and dimensions. matchingProfile is the name the entry was joined to, or null.
        /// </summary>
        public static List<string> RetrieveStiffenerProfileSelection(out string matchingProfile, ProfilePropertiesEntry entry, Stiffener stiffener, bool adjust)
        {
            matchingProfile = null;
            var names = new List<string>();
            var workspace = ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace as PluginWorkspace;
            var profiles = workspace?.Children.OfType<Libraries.Plugin.Model.Libraries>().FirstOrDefault()?.GetAllProfiles();
            if (profiles == null)
            {
                return names;
            }

            entry ??= stiffener?.ProfilePropertyEntries.FirstOrDefault();
            foreach (var profile in profiles.Where(p => p.Selection))
            {
                var name = StiffenerProfileUtilities.CreateProfileName(profile);
                names.Add(name);
                if (entry == null || matchingProfile != null || !(adjust || HasTypeAndDimensions(entry.Properties, profile)))
                {
                    continue;
                }

                StiffenerProfileUtilities.UpdateStiffenerProfile(entry, profile, name);
                matchingProfile = name;
            }

            return names;
        }

        /// <summary>
        /// Fills the profile short list with the profiles selected in the workspace's profile library, sorted, with the
        /// library picker entry last; the entry (else the stiffener's first entry) keeps its profile.
        /// </summary>
        public static void LoadProfiles(ProfilePropertiesEntry entry, Stiffener stiffener, ref ObservableCollection<string> profileShortList)
        {
            var names = RetrieveStiffenerProfileSelection(out _, entry, stiffener, false);
            profileShortList = new ObservableCollection<string>(names.Distinct().OrderBy(i => i)) { GetMoreProfiles };
        }

        /// <summary>
        /// Resolves the chosen short-list name to its library profile. The picker entry opens the profile library: the
        /// picked profile is added to the selected profiles and to the short list and becomes the chosen name. False
        /// (nothing to change) when the picker was cancelled or the name names no library profile.
        /// </summary>
        public static bool ChangeProfile(ProfilePropertiesEntry entry, ref ObservableCollection<string> profileShortList, ref string selectedProfile, out StiffenerProfile profile)
        {
            profile = null;
            if (selectedProfile == GetMoreProfiles)
            {
                var library = new StiffenerLibrary();
                library.SelectNewStiffenerFromLibrary();
                if (library.SelectedStiffener == null)
                {
                    return false;
                }

                if (!StiffenerLibrary.CheckSelectionProfile(library.SelectedStiffener))
                {
                    library.SelectedStiffener.Selection = true;
                    StiffenerLibrary.AddNewProfile(library.SelectedStiffener);
                }

                selectedProfile = StiffenerProfileUtilities.CreateProfileName(library.SelectedStiffener);
                LoadProfiles(entry, null, ref profileShortList);
            }

            profile = StiffenerProfileUtilities.GetStiffenerProfileFromString(selectedProfile);
            return profile != null;
        }

        private const string GetMoreProfiles = "Get more profiles...";

        private static bool HasTypeAndDimensions(ProfileProperties properties, StiffenerProfile profile)
        {
            const double toleranceInMillimeter = 1e-6;
            return profile.Dimension != null && properties.ProfileType == (int)profile.ProfileType
                && Math.Abs(properties.WebHeight.ValueInMillimeter - profile.Dimension.ProfileHeightInMillimeter) < toleranceInMillimeter
                && Math.Abs(properties.WebThickness.ValueInMillimeter - profile.Dimension.WebThicknessInMillimeter) < toleranceInMillimeter
                && Math.Abs(properties.FlangeBreadth.ValueInMillimeter - profile.Dimension.FlangeWidthInMillimeter) < toleranceInMillimeter
                && Math.Abs(properties.FlangeThickness.ValueInMillimeter - profile.Dimension.FlangeThicknessInMillimeter) < toleranceInMillimeter;
        }

        /// <summary>Lets the user pick a profile in the stiffener library: the picked profile's name, "_Cancel_" when none was picked.</summary>
        public static string GetNewProfile()
        {
            var library = new StiffenerLibrary();
            library.SelectNewStiffenerFromLibrary();
            return library.SelectedStiffener == null ? "_Cancel_" : StiffenerProfileUtilities.CreateProfileName(library.SelectedStiffener);
        }
    }
}
