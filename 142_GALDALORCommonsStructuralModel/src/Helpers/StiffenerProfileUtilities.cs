using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Libraries.Plugin.Model;

namespace GALDALOR.Commons.StructuralModel.Helpers;

public static class StiffenerProfileUtilities
{
    private static string StiffenerProfileToDimString(StiffenerProfile iStiffenerProfile)
    {
        if (iStiffenerProfile.Dimension == null)
        {
            // Every profile without dimensions formats the same way, so names of the same type
            // collide.
            return "<unknown>";
        }
        
        // This sets isNeo on the caller's profile before formatting, so the passed profile is
        // modified as a side effect.
        iStiffenerProfile.isNeo = true;
        return iStiffenerProfile.ToString();
    }

    /// <summary>
    /// Create a current hulllibrary stiffener profile name
    /// </summary>
    /// <param name="iSelectedProfile">selected profile</param>
    /// <returns>profilename</returns>
    public static string CreateProfileName(StiffenerProfile iSelectedProfile)
    {
        if (iSelectedProfile == null)
        {
            return null;
        }

        // A name is the type text, a space, then the dimension text. Lookups compare this exact
        // string, so changing the format stops stored names from matching.
        return ProfileTypeDescription.ProfileTypeToString(iSelectedProfile.ProfileType) + " " + StiffenerProfileToDimString(iSelectedProfile);
    }

    /// <summary>
    /// Create a hulllibrary stiffener profile that fit the ProfileName and exist in the current Hullibrary
    /// </summary>
    /// <param name="iProfileString">string that hold a profilename</param>
    /// <returns>stiffenerprofile</returns>
    public static StiffenerProfile GetStiffenerProfileFromString(string iProfileString)
    {
        // Null, empty or whitespace names return null without touching the workspace.
        if (string.IsNullOrWhiteSpace(iProfileString))
        {
            return null;
        }
        StiffenerProfile profile = null;

        // Returns null when there is no service, the workspace is not a PluginWorkspace, there is
        // no Libraries child, or the profile list is empty.
        var pluginWorkspace = ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace as PluginWorkspace;
        if (pluginWorkspace != null)
        {
            var libraries = pluginWorkspace.Children.OfType<Libraries>().FirstOrDefault();
            var profileList = libraries?.GetAllProfiles();
            
            if (profileList != null && profileList.Count > 0)
            {
                foreach (var subProfile in profileList)
                {
                    // Only selected profiles are candidates, and the first one wins. String == is
                    // an ordinal, case-sensitive comparison.
                    if (subProfile.Selection && StiffenerProfileUtilities.CreateProfileName(subProfile)==iProfileString)
                    {
                        profile = subProfile;
                        break;
                    }
                }
            }
        }

        return profile;

    }

    /// <summary>
    /// Selects the library profile whose generated name equals this profile's name, otherwise adds
    /// this profile. A null profile does nothing.
    /// </summary>
    public static void AddIfMissingAndSetStiffenerProfileSelected(StiffenerProfile iStiffenerProfile) 
    {
        string profileName = CreateProfileName(iStiffenerProfile); 
        if (string.IsNullOrWhiteSpace(profileName))
        {
            return;
        }

        var pluginWorkspace = ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace as PluginWorkspace;
        if (pluginWorkspace != null)
        {
            var libraries = pluginWorkspace.Children.OfType<Libraries>().FirstOrDefault();
            var profileList = libraries?.GetAllProfiles();

            if (profileList != null && profileList.Count > 0)
            {
                foreach (var subProfile in profileList)
                {
                    // Selection is ignored here, unlike in the lookup, so an unselected match is
                    // selected instead of being added again.
                    if (StiffenerProfileUtilities.CreateProfileName(subProfile) == profileName)
                    {
                        subProfile.Selection=true;
                        return;
                    }
                }
            }
            
            // This is also reached when the list is empty. Nothing is added when the workspace has
            // no Libraries child.
            libraries?.AddNewProfile(iStiffenerProfile);
        }
    }


    /// <summary>
    /// Update the profile properties of a stiffener from a profile name
    /// </summary>
    /// <param name="stiffener">stiffener</param>
    /// <param name="xProfileName">the profile name</param>
    public static void UpdateStiffenerProfileFromString(Stiffener stiffener, string xProfileName)
    { 
        // When the name is not found, the null profile makes the update a no-op and the stiffener
        // keeps its previous values.
        StiffenerProfile curSiffenerProfile = GetStiffenerProfileFromString(xProfileName);
        UpdateStiffenerProfile(stiffener, curSiffenerProfile, xProfileName);
    }

    /// <summary>
    /// Update the profile properties of a pillar from a profile name
    /// </summary>
    /// <param name="pillar">pillar</param>
    /// <param name="xProfileName">the profile name</param>
    public static void UpdatePillarProfileFromString(Pillar pillar, string xProfileName)
    { 
        StiffenerProfile curSiffenerProfile = GetStiffenerProfileFromString(xProfileName);
        UpdatePillarProfile(pillar, curSiffenerProfile, xProfileName);
    }

    /// <summary>
    /// Update the profile properties of a stiffener
    /// </summary>
    /// <param name="stiffener">stiffener</param>
    /// <param name="xSelProfile">the profile to use</param>
    /// <param name="xProfileName">the profile name</param>
    public static void UpdateStiffenerProfile(Stiffener stiffener, StiffenerProfile xSelProfile, string xProfileName)
    {
        if (stiffener.ProfilePropertyEntries.Count > 0 && xSelProfile != null)
        {
            // Only the first property entry is updated; any further entries are left unchanged.
            UpdateStiffenerProfile(stiffener.ProfilePropertyEntries[0], xSelProfile, xProfileName);
        }
    }

    /// <summary>
    /// Update the profile properties of a pillar
    /// </summary>
    /// <param name="pillar">pillar</param>
    /// <param name="xSelProfile">the profile to use</param>
    /// <param name="xProfileName">the profile name</param>
    public static void UpdatePillarProfile(Pillar pillar, StiffenerProfile xSelProfile, string xProfileName)
    {
        if (pillar.PillarProperties != null && xSelProfile != null)
        {
            UpdateStiffenerProfile(pillar.PillarProperties, xSelProfile, xProfileName);
        }
    }

    /// <summary>
    /// Update the profile properties of a profile properties entry
    /// </summary>
    /// <param name="profilePropertiesEntry">profile properties entry</param>
    /// <param name="xSelProfile">the profile to use</param>
    /// <param name="xProfileName">the profile name</param>
    public static void UpdateStiffenerProfile(ProfilePropertiesEntry profilePropertiesEntry, StiffenerProfile xSelProfile, string xProfileName)
    { 
        // Dimension must be non-null here; the callers only check the profile itself.
        profilePropertiesEntry.Properties.FlangeBreadth.ValueInMillimeter = xSelProfile.Dimension.FlangeWidthInMillimeter;
        profilePropertiesEntry.Properties.WebHeight.ValueInMillimeter = xSelProfile.Dimension.ProfileHeightInMillimeter;
        profilePropertiesEntry.Properties.WebThickness.ValueInMillimeter = xSelProfile.Dimension.WebThicknessInMillimeter;
        profilePropertiesEntry.Properties.FlangeThickness.ValueInMillimeter = xSelProfile.Dimension.FlangeThicknessInMillimeter;
        // The stored name is the caller's string, not one regenerated from the profile.
        profilePropertiesEntry.Properties.ProfileName = xProfileName;
        profilePropertiesEntry.Properties.ProfileType = (int)xSelProfile.ProfileType;
        profilePropertiesEntry.Properties.IsTBar = xSelProfile.Category == ProfileCategory.TprofilesCategory;
    }

}
