using System;


namespace GALDALOR.BRIX.Explorer
{

    /// <summary>
    /// Defines how the service matches the name/group of an item being requested to search criteria.
    /// </summary>
    public enum MatchType
    {
        /// <summary>
        /// Zero means the criterion is ignored, so a default-initialised MatchType leaves that
        /// field out of the search.
        /// </summary>
        NotUsed = 0,
        StartsWith,
        Contains,
        Exact
    }


    /// <summary>
    /// An interface to explorer that defines a set of profile methods
    /// </summary>
    public interface IExplorer
    {
        /// <summary>
        /// Returns an ExplorerDataSet filled with the profile details for a given profile OID.
        /// </summary>
        /// <param name="profileOID">The profile identifier</param>
        /// <returns>An ExplorerDataSet containing the profile and its resources</returns>
        ExplorerDataSet GetProfile(Guid profileOID);


        /// <summary>
        /// Returns an ExplorerDataSet filled with the profile details for a given name and version (case-insensitive).
        /// </summary>
        /// <param name="name">The profile name</param>
        /// <param name="version">The profile version</param>
        /// <returns>An ExplorerDataSet containing any matching profiles and their resources</returns>
        ExplorerDataSet GetProfileByName(string name, string version);


        /// <summary>
        /// Returns an ExplorerDataSet containing all profiles and their resources.
        /// </summary>
        /// <returns>An ExplorerDataSet containing all profiles and their resources</returns>
        ExplorerDataSet GetAllProfiles();

        /// <summary>
        /// Returns an ExplorerDataSet containing all matching profiles and their resources.
        /// </summary>
        /// <param name="name">The profile name</param>
        /// <param name="nameMatch">Match type to the given name</param>
        /// <param name="version">The profile version</param>
        /// <param name="versionMatch">Match type to the given version</param>
        /// <param name="group">The profile group</param>
        /// <param name="groupMatch">Match type to the given group</param>
        /// <param name="active">Is the profile active?</param>
        /// <param name="activeMatch">Match type to the given active value</param>
        /// <returns>An ExplorerDataSet containing all matching profiles and their resources</returns>
        ExplorerDataSet SearchProfiles(string name, MatchType nameMatch,
                                       string version, MatchType versionMatch,
                                       string group, MatchType groupMatch,
                                       bool active, MatchType activeMatch);


        /// <summary>
        /// Creates an Explorer Profile.
        /// </summary>
        /// <param name="ds">An ExplorerDataSet containing the Explorer Profile and resources to create</param>
        /// <returns>The OID of the new Explorer Profile</returns>
        Guid CreateProfile(ExplorerDataSet ds);



        /// <summary>
        /// Deletes an Explorer Profile.
        /// </summary>
        /// <param name="profileOID">The OID of the Explorer Profile to delete</param>
        void DeleteProfile(Guid profileOID);


        /// <summary>
        /// Updates an Explorer Profiles name, version, status, group, and comment.
        /// </summary>
        /// <param name="profileOID">The OID of the profile to update</param>
        /// <param name="name">The new name</param>
        /// <param name="version">The new version</param>
        /// <param name="active">The new active status</param>
        /// <param name="group">The new CSV of groups</param>
        /// <param name="serviceId">The Service Id</param>
        void UpdateProfile(Guid profileOID, string name, string version, bool active, string group, string serviceId);
	}



    /// <summary>
    /// Defines the currently supported resource type.  Note - modification of the order or value of
    /// the existing resource tool types could result in serious problems with the Explorer UI!  
    /// Add new entries at the bottom of the list.
    /// </summary>
    public enum ResourceToolTypeEnum
    {
        /// <summary>
        /// The values are positional and read by the Explorer UI, so new entries must go at the end
        /// and existing ones must keep their numbers.
        /// </summary>
        Unknown = 0,
        EmbeddedControl,
        ModelessControl,
        ModelessForm,
        ModalForm,
        ModalControl,
        ShellInvoke
    }

}
