using System;
using System.Data;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Explorer.Win
{
	/// <summary>
	/// Imports, migrates, exports, deletes and (de)activates explorer profiles through the
	/// explorer facade of the desktop's connection; offline there is no facade and it is disabled.
	/// </summary>
	public class ProfileListController : ControllerBase
	{
		private IExplorer _facade;

		/// <summary>
		/// A controller without a desktop controller, used where a tool stands alone.
		/// </summary>
		public ProfileListController()
		{
		}

		public ProfileListController(IDesktopController desktopController)
		{
			Initialise(Guid.Empty, ToolStateEnum.ReadWrite, new ContextPropertyCollection(), desktopController);
		}

		protected virtual IExplorer Facade
		{
			get
			{
				if (_facade == null && DesktopController != null && DesktopController.ConnectionType != BFConnectionType.Offline)
					_facade = new ExplorerCF(DesktopController.ConnectionType, DesktopController.UserInfo);
				return _facade;
			}
		}

		public bool IsEnabled
		{
			get { return Facade != null; }
		}

		/// <summary>
		/// The profiles whose name starts with the given text (all when it is empty).
		/// </summary>
		public ExplorerDataSet SearchProfiles(string name, bool activeOnly)
		{
			if (Facade == null)
				return new ExplorerDataSet();
			return Facade.SearchProfiles(name, string.IsNullOrEmpty(name) ? MatchType.NotUsed : MatchType.StartsWith,
				string.Empty, MatchType.NotUsed, string.Empty, MatchType.NotUsed,
				true, activeOnly ? MatchType.Exact : MatchType.NotUsed);
		}

		/// <summary>
		/// Stores the profile of the file in the database; a file of an older version is refused.
		/// </summary>
		public Guid ImportProfileFromFile(string fileName)
		{
			ExplorerDataSet ds = new ExplorerDataSet();
			ds.ReadXml(fileName, XmlReadMode.InferSchema);
			if (Migration.NeedsMigration(ds))
				throw new ApplicationException("The profile must be migrated first.");
			if (ProfileDSF.GetProfile(ds) == null)
				throw new ApplicationException("The file holds no profile.");
			return Facade.CreateProfile(ds);
		}

		public bool MigrateProfileFile(string fileName, out string message)
		{
			return Migration.Migrate(fileName, out message);
		}

		public void ExportProfileToFile(Guid profileOID, string fileName)
		{
			ExplorerDataSet ds = Facade.GetProfile(profileOID);
			ds.WriteXml(fileName);
		}

		public void DeleteProfile(ExplorerDataSet.CProfile profile)
		{
			Facade.DeleteProfile(profile.C_OID);
			profile.Delete();
			profile.Table.AcceptChanges();
		}

		public void UpdateProfileActiveState(ExplorerDataSet.CProfile profile, bool active)
		{
			Facade.UpdateProfile(profile.C_OID, profile.mName, profile.mVersion, active, profile.mGroup, profile.mServiceId);
			profile.mActive = active;
			profile.AcceptChanges();
		}
	}
}
