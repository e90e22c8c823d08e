namespace GALDALOR.Nauticus.Hull.FileHandler
{
    /// <summary>
    /// File status
    /// </summary>
    public enum FileStatus
    {
        /// <summary>
        /// Values are explicit, so any code that stores or compares them as numbers stays valid.
        /// </summary>
        Unknown = 0,					// Unknown state.
        DummyFile = 1,				// Used when user wants double-click launch.

        Missing = 2,					// Working file missing.
        LocalOnly = 3,				// Exists locally but not in vault.
        NoHave = 4,					// the versionned file exists in the Vault and not on disk
        HaveLatest = 5,				// Latest version on disk.
        HaveOld = 6,					// Working file is present, but not the latest.
        HaveOffline = 7,				// Working file is offline at the moment (NAS disconection).
        HaveUnknown = 8,				// Working file status cannot be tested right now.

        /// <summary>
        /// Edit states follow the same order as Have states 5 to 8, each 4 higher: Latest, Old,
        /// Offline, Unknown.
        /// </summary>
        EditLatest = 9,				// User has checked out file and it is the latest.
        EditOld = 10,				// User has checked out but a later version exists.
        EditOffline = 11,			// User has checked out but is working offline.
        EditUnknown = 12,			// User has checked out but can't test version right now.

        /// <summary>
        /// The _E states have no fixed offset from their plain forms. NoHave 4 maps to 13, but
        /// HaveUnknown 8 maps to 16, so map them by name. Offline, Missing and LocalOnly have no _E
        /// form.
        /// </summary>
        NoHave_E = 13,				// Same as above but current user can't check out the file at this time.
        HaveLatest_E = 14,			// Same as above but current user can't check out the file at this time.
        HaveOld_E = 15,				// Same as above but current user can't check out the file at this time.
        HaveUnknown_E = 16,			// Same as above but current user can't check out the file at this time.

        EditLatest_E = 17,			// Same as above but current user can't check out the file at this time.
        EditOld_E = 18,				// Same as above but current user can't check out the file at this time.
        EditUnknown_E = 19,			// Same as above but current user can't check out the file at this time.

        /// <summary>
        /// EditNew comes after the _E group rather than beside the other Edit states.
        /// </summary>
        EditNew = 20,				// State when a checked out file is created locally.
    }
}
