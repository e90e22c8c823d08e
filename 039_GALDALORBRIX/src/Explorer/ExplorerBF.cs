namespace GALDALOR.BRIX.Explorer
{
    using System;
    using System.IO;
    using System.Security.Policy;
    using GALDALOR.BRIX.Basis;
    using GALDALOR.BRIX.Explorer.DA;

    /// <summary>
    /// Business facade for Explorer.
    /// </summary>
    public class ExplorerBF : BusinessFacadeBase, IExplorer
    {
        /// <summary>
        /// The data facade is created lazily by the DataFacade getter and then reused for the
        /// lifetime of this instance.
        /// </summary>
        private ExplorerDF _explorerDF = null;

        /// <summary>
        /// Creates a new instance of ExplorerBF with the specified user info.
        /// </summary>
        /// <param name="userInfo">Current user info.</param>
        public ExplorerBF(IUserInfo userInfo) : base(userInfo)
        {
        }

        /// <summary>
        /// Creates a new instance of ExplorerBF with the specified transaction wrapper.
        /// </summary>
        /// <param name="txw">Transaction wrapper.</param>
        public ExplorerBF(TransactionWrapper txw) : base(txw)
        {
        }

        /// <summary>
        /// Gets the explorer data facade
        /// </summary>
        public override DataFacadeBase DataFacade
        {
            get
            {
                if (null == this._explorerDF)
                {
                    // The connection string is looked up under the "Explorer" key only on first
                    // access.
                    string connstr = DataObjectUtility.GetConnectionString("Explorer");
                    this._explorerDF = new ExplorerDF(connstr);
                }
                return this._explorerDF;
            }
        }

        /// <summary>
        /// Gets the explorer data facade (typed)
        /// </summary>
        private ExplorerDF ExplorerDataFacade
        {
            // This is null only if DataFacade is overridden to return something other than an
            // ExplorerDF.
            get { return this.DataFacade as ExplorerDF; }
        }

        /// <summary>
        /// Returns the specified profile.
        /// </summary>
        /// <param name="profileOID">Profile identifier</param>
        /// <returns></returns>
        public ExplorerDataSet GetProfile(Guid profileOID)
        {
            return this.ExplorerDataFacade.GetProfile(profileOID);
        }

        /// <summary>
        /// Returns the specified profile.
        /// </summary>
        /// <param name="name">Profile name</param>
        /// <param name="version">Profile version</param>
        /// <returns></returns>
        public ExplorerDataSet GetProfileByName(string name, string version)
        {
            return this.ExplorerDataFacade.GetProfileByName(name, version);
        }

        /// <summary>
        /// Returns all profiles.
        /// </summary>
        /// <returns></returns>
        public ExplorerDataSet GetAllProfiles()
        {
            return this.ExplorerDataFacade.GetAllProfiles();
        }

        /// <summary>
        /// Searches for profiles matching the specified conditions.
        /// </summary>
        /// <remarks>
        /// The name, version and group search parameters are wildcard like search, that is
        /// for example "brix" matches "brix", "brix*" matches "brix" and "brix2", and "*test*"
        /// matches "test", "brix_test", "test_v2.3", "v2.3_test_group" and "test_group".
        /// </remarks>
        /// <param name="name">Name to match, empty string or null to ignore.</param>
        /// <param name="nameMatch">How to match name.</param>
        /// <param name="version">Version to match, empty string or null to ignore.</param>
        /// <param name="versionMatch">How to match version.</param>
        /// <param name="group">Group to match, empty string or null to ignore.</param>
        /// <param name="groupMatch">How to match group.</param>
        /// <param name="active">Active or not? False to ignore.</param>
        /// <param name="activeMatch">Ignore or active (false == inactive)</param>
        /// <returns>An explorer data set containing the matching profiles.</returns>
        public ExplorerDataSet SearchProfiles(string name, MatchType nameMatch, string version, MatchType versionMatch, string group, MatchType groupMatch, bool active, MatchType activeMatch)
        {
            return this.ExplorerDataFacade.SearchProfiles(name, nameMatch, version, versionMatch, group, groupMatch, active, activeMatch);
        }

        /// <summary>
        /// Creates a new profile. Atomically creates all children (resource tools, users, roles
        /// and tokens).
        /// </summary>
        /// <param name="ds">Data set containing the profile to create.</param>
        /// <returns>The created profile's identifier.</returns>
        public Guid CreateProfile(ExplorerDataSet ds)
        {
            // The profile check happens before the transaction starts, so a data set without a
            // profile never opens a transaction.
            ExplorerDataSet.CProfile profile = ProfileDSF.GetProfile(ds);
            if (profile == null) throw new InvalidOperationException("A profile must exist in the data set.");
            Guid ret = Guid.Empty;

            this.StartTransaction();
            try
            {
                // Validation runs inside the try block, so a validation failure also rolls back
                // the transaction that was just started.
                ExplorerDSF.Validate(ds);
                // The incoming data set is not committed directly. The profile is copied into a
                // fresh data set stamped with the current user name, and only that copy is
                // committed. The caller's rows are therefore left unchanged.
                ExplorerDataSet tempDs = new ExplorerDataSet();
                ExplorerDataSet.CProfile newprofile = CopyDSF.CopyProfile(profile, tempDs, this.UserInfo.UserName);
                this.ExplorerDataFacade.CommitChanges(tempDs);
                this.CommitTransaction();
                // The returned identifier is the copy's C_OID, which may differ from the
                // identifier in the caller's data set.
                ret = newprofile.C_OID;
            }
            catch (Exception)
            {
                this.RollbackTransaction();
                // This assignment has no effect on the caller, because the exception is rethrown
                // on the next line.
                ret = Guid.Empty;
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Deletes the specified profile.
        /// </summary>
        /// <param name="profileOID">Profile identifier</param>
        public void DeleteProfile(Guid profileOID)
        {
            // The profile is read before the transaction starts. A missing profile raises
            // ArgumentException without touching the transaction.
            ExplorerDataSet ds = this.ExplorerDataFacade.GetProfile(profileOID);
            ExplorerDataSet.CProfile profile = ProfileDSF.GetProfile(ds);
            if (profile == null) throw new ArgumentException("Invalid profile identifier, the profile does not exist.", "profileOID");

            this.StartTransaction();
            try
            {
                // The rows are only marked as deleted here. CommitChanges then applies those
                // deletions to the database under the open transaction.
                ProfileDSF.DeleteProfile(ds);
                this.ExplorerDataFacade.CommitChanges(ds);
                this.CommitTransaction();
            }
            catch
            {
                this.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Updates the specified profile. Does not affect any children of the profile.
        /// </summary>
        /// <param name="profileOID">Profile to update</param>
        /// <param name="name">New name</param>
        /// <param name="version">New version</param>
        /// <param name="active">New active state</param>
        /// <param name="group">New group</param>
        /// <param name="serviceId">New service identifier</param>
        public void UpdateProfile(Guid profileOID, string name, string version, bool active, string group, string serviceId)
        {
            ExplorerDataSet ds = this.ExplorerDataFacade.GetProfile(profileOID);
            ExplorerDataSet.CProfile profile = ProfileDSF.GetProfile(ds);
            if (profile == null) throw new ArgumentException("Invalid profile identifier, the profile does not exist.", "profileOID");

            this.StartTransaction();
            try
            {
                // Each field is assigned only when it differs, so unchanged columns are not marked
                // as modified. This lets the commit skip rows with no real change.
                if (name != profile.mName) profile.mName = name;
                if (version != profile.mVersion) profile.mVersion = version;
                if (active != profile.mActive) profile.mActive = active;
                if (group != profile.mGroup) profile.mGroup = group;
                if (serviceId != profile.mServiceId) profile.mServiceId = serviceId;
                this.ExplorerDataFacade.CommitChanges(ds);
                this.CommitTransaction();
            }
            catch
            {
                this.RollbackTransaction();
                throw;
            }
        }
    }
}
