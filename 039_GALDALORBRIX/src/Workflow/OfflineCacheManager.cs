using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Offline;

namespace GALDALOR.BRIX.Workflow
{
	/// <summary>
	/// Work with files in local cache instead of reading from/writing to database.
	/// </summary>
	/// <remarks>
	/// Each offline Job: session/process is saved as file in separate directory. Singleton.
	/// </remarks>
	public class OfflineCacheManager
	{
		#region Documentation
		/// <summary>
		/// Directory Structure:Offline->Username(lowercase)->SessionGuid1->FallingList,ProcessID1.xml->...ProcessIDN.xml->SessionGuidN->FallingList,ProcessID1.xml->...
		/// </summary>
		/// <example>
		/// <code>
		///  <configuration>
		///	  <appSettings>
		///		<add key="OfflineCacheManagerCLRType" value="GALDALOR.BRIX.Workflow.OfflineCacheManager, GALDALOR.BRIX.Components"/>
		///	  </appSettings>
		///  </configuration>
		///  </code>
		/// </example>
		#endregion

		public const string OfflineCacheManagerCLRTypeKey = "OfflineCacheManagerCLRType";
		public const string AutoMigrateOfflineJobsKey = "AutoMigrateOfflineJobs";
		protected const string ProcessCacheFilePrefix = "process-";
		/// <summary>
		/// Matches a directory name shaped like a Guid's default string form: 8-4-4-4-12
		/// characters, 36 in all.
		/// </summary>
		protected const string OfflineSessionSearchPattern = "????????-????-????-????-????????????";
		/// <summary>
		/// Process files are named "process-" plus the root activity Guid plus ".xml", inside the
		/// session directory of the same Guid.
		/// </summary>
		protected const string ProcessFileSearchPattern = ProcessCacheFilePrefix + OfflineSessionSearchPattern + ".xml";

		/// <summary>
		/// Use this property to get a reference to the OfflineCacheManager.
		/// It will be created based on the configured CLR type, using defaultk
		/// constructor.
		/// </summary>
		/// <remarks>
		/// Once an instance is created, it remains in memory for the rest of this
		/// process.
		/// </remarks>
		private static OfflineCacheManager _instance = null;
		public static OfflineCacheManager Instance
		{
			get
			{
				// The check is not locked, so two threads reaching it together can each create an
				// instance; the last assignment wins.
				if (_instance == null)
				{
					// load CLRType from app config
					string clrType = BxContext.GetStringValueFromAppSettings(OfflineCacheManagerCLRTypeKey, string.Empty);

					// A configured type that cannot be created or is not an OfflineCacheManager
					// leaves _instance null, so the default class below is used.
					if (false == string.IsNullOrEmpty(clrType))
						_instance = BasisCommon.CreateObjectFromType(clrType) as OfflineCacheManager;

					if (_instance == null)
						_instance = new OfflineCacheManager();
				}

				return _instance;
			}
		}

		protected virtual string GetOfflineRoot(IUserInfo userInfo)
		{
			// Creates the user's root directory on first use, so every path built from it has an
			// existing parent.
			string rootName = OfflineManager.Instance.GetUserOfflineRoot(userInfo.UserName);
			// create if doesn't exist
			if (false == Directory.Exists(rootName))
				Directory.CreateDirectory(rootName);

			return rootName;
		}

		protected virtual string GetProcessFileName(Guid activityOID, IUserInfo userInfo)
		{
			string sessionName = activityOID.ToString();
			// Builds root\{guid}\process-{guid}.xml; only the root directory is created here, so
			// the session directory must already exist before writing.
			string dirName = Path.Combine(this.GetOfflineRoot(userInfo), sessionName);
			string fileName = ProcessCacheFilePrefix + sessionName + ".xml";
			return Path.Combine(dirName, fileName);
		}

		/// <remarks>
		/// Tries to locate process containing specified activity in the cache.
		/// Returns file name with this process, or null if it was not found.
		/// </remarks>
		protected virtual string GetProcessFileName(Guid activityOID, bool isRootActivityOID, IUserInfo userInfo)
		{
			// A root OID maps straight to its file path, which is returned whether or not the file
			// exists.
			if (isRootActivityOID)
				return this.GetProcessFileName(activityOID, userInfo);
			else
			{
				// quick check first ...
				string fileName = this.GetProcessFileName(activityOID, userInfo);
				if (File.Exists(fileName))
					return fileName;

				// ... long slow enumeration next
				string [] allFileNames = this.GetAllProcessFileNamesFromCache(userInfo, false);
				// Reads every cached process in full until one contains the activity, so the cost
				// grows with the cache size; null means no process holds it.
				for (int i = 0; i < allFileNames.Length; i++)
				{
					bool created;
					DSWorkflow ds = this.ReadProcessFromFile(allFileNames[i], out created);
					if (null != ds.CActivityTable.FindByC_OID(activityOID))
						return allFileNames[i];
				}

				return null;
			}
		}

		protected virtual Guid GetProcessOIDFromOfflineDirectory(string fileName, IUserInfo userInfo, out bool createdOffline)
		{
			createdOffline = false;

			if (null == fileName || fileName.Length == 0) return Guid.Empty;

			// The Guid is expected right after the root path and its separator, so the path must
			// begin with exactly the string GetOfflineRoot returns.
			int startIndex = this.GetOfflineRoot(userInfo).Length + 1; // "\"
			// 36 characters, the length of a Guid's default string; a shorter remainder throws
			// ArgumentOutOfRangeException here, outside the try.
			string activityOIDString = fileName.Substring(startIndex, Guid.Empty.ToString().Length);
			Guid activityOIDGuid;
			try
			{
				activityOIDGuid = new Guid(activityOIDString);
				createdOffline = OfflineManager.Instance.IsCreatedOffline(fileName);
			}
			catch
			{
				activityOIDGuid = Guid.Empty;
			}
			return activityOIDGuid;
		}

		/// <summary>
		/// Returns full file paths for all processes saved in cache.
		/// If createdOfflineOnly is TRUE, will only return created offline processes;
		/// otherwise, will return cashed processes and offline-created processes.
		/// Returns zero-length array if the cache is empty.
		/// </summary>
		protected virtual string[] GetAllProcessFileNamesFromCache(IUserInfo userInfo, bool createdOfflineOnly)
		{
			string[] sessionDirectoryNames = Directory.GetDirectories(GetOfflineRoot(userInfo), OfflineSessionSearchPattern);
			ArrayList processFileNames = new ArrayList(sessionDirectoryNames.Length);

			bool createdOffline;
			Guid rootActivityOID;
			string processFileName;
			foreach (string sessionDirectoryName in sessionDirectoryNames)
			{
				// parse rootActivityOID and "offline" from the directory name
				rootActivityOID = this.GetProcessOIDFromOfflineDirectory(sessionDirectoryName, userInfo, out createdOffline);

				// Directories that matched the pattern but do not parse, or lack a process file,
				// are skipped silently.
				if (Guid.Empty != rootActivityOID &&
					(false == createdOfflineOnly || createdOffline))
				{
					// found a session directory also check if there is a process file
					processFileName = this.GetProcessFileName(rootActivityOID, userInfo);
					if (File.Exists(processFileName))
						processFileNames.Add(processFileName);
				}
			}
			return (string[])processFileNames.ToArray(typeof(string));
		}

		protected virtual DSWorkflow ReadProcessFromFile(string fileName, out bool createdOffline)
		{
			Trace.WriteLineIf(Tracing.Operation.TraceInfo, "OfflineCacheManager.ReadProcessFromFile: calling ds.ReadXml(fileName)");

			DSWorkflow ds = null;
			createdOffline = false;

			bool forceUpgrade = false;

			try
			{
				ds = new DSWorkflow();
				// Any read failure is treated as a possible old-format file and sent to migration
				// below.
				ds.ReadXml(fileName);
			}
			catch
			{
				// cannot read offline file - possibly in the old format
				forceUpgrade = true;
			}

			// Migration is on unless the setting is explicitly false; when migration fails or is
			// disabled, an empty dataset is returned instead of throwing.
			if (forceUpgrade)
			{
				// check if we're allowed to autoMigrate
				bool valueFromConfig = BxContext.GetBoolValueFromAppSettings(AutoMigrateOfflineJobsKey, true);

				if (valueFromConfig)
				{
					// try to upgrade and redeserialise
					string upgradeErrorMessage;
					if (false == Migration.Migrate(fileName, out upgradeErrorMessage))
					{
						// empty dataset hence we cannot serve workitem
						string errorText = "The offline job has an old format and could not be upgraded. Please contact support. Error: " + upgradeErrorMessage;
						Trace.WriteLineIf(Tracing.Operation.TraceError, "OfflineCacheManager.ReadProcessFromFile, cannot read file: " + errorText);

						return new DSWorkflow();
					}

					// upgrade worked, let's make a new attempt to read file
					try
					{
						ds = new DSWorkflow();
						ds.ReadXml(fileName);
					}
					catch (Exception excCantReadAfterUpgrade)
					{
						// A failed second read is only traced, so the partly filled dataset is
						// still returned.
						Trace.WriteLineIf(Tracing.Operation.TraceError, "OfflineCacheManager.ReadProcessFromFile, cannot read file: " + excCantReadAfterUpgrade.Message);
					}
				}
				else
				{
					// we cannot open file and auto-upgrade has been disabled
					string errorText = "The offline job has an old format and auto-upgrade has been disabled. Please contact support";
					Trace.WriteLineIf(Tracing.Operation.TraceError, "OfflineCacheManager.ReadProcessFromFile, cannot read file: " + errorText);

					return new DSWorkflow();
				}
			}

			// Marks loaded rows as unchanged, so the file contents are not seen as pending
			// inserts.
			ds.AcceptChanges();

			createdOffline = OfflineManager.Instance.IsCreatedOffline(fileName);

			return ds;
		}

		protected virtual DSWorkflow.CActivity CopyActivity(DSWorkflow targetDs,
															   DSWorkflow.CActivity sourceActivity)
		{
			// Imports the project and default role before the activity so its parent rows exist in
			// the target; each import happens only once per OID.
			if (null == targetDs.CProjectInfoTable.FindByC_OID(sourceActivity.rCProjectInfo.C_OID))
				targetDs.CProjectInfoTable.ImportRow(sourceActivity.rCProjectInfo);

			if (sourceActivity.IsrDefaultRoleNull() == false)
			{
				if (null == targetDs.CRoleTable.FindByC_OID(sourceActivity.rCDefaultRole.C_OID))
					targetDs.CRoleTable.ImportRow(sourceActivity.rCDefaultRole);
			}

			if (null == targetDs.CActivityTable.FindByC_OID(sourceActivity.C_OID))
				targetDs.CActivityTable.ImportRow(sourceActivity);

			// Returns the row from the target table, not the source row.
			return targetDs.CActivityTable.FindByC_OID(sourceActivity.C_OID);
		}

		/// <summary>
		/// Returns all process OIDs in the offline cache instead of in the DB.
		/// </summary>
		public virtual Guid[] GetAllProcessOIDsFromCache(IUserInfo userInfo, bool createdOfflineOnly)
		{
			string[] allProcessFileNames = this.GetAllProcessFileNamesFromCache(userInfo, createdOfflineOnly);
			ArrayList arrayAllProcessOIDs = new ArrayList();
			for (int i = 0; i < allProcessFileNames.Length; i++)
			{
				bool createdOffline;
				Guid activityOID = this.GetProcessOIDFromOfflineDirectory(allProcessFileNames[i], userInfo, out createdOffline);

				// Repeats the filter already applied by GetAllProcessFileNamesFromCache.
				if (false == createdOfflineOnly || createdOffline)
					arrayAllProcessOIDs.Add(activityOID);
			}

			return (Guid[])arrayAllProcessOIDs.ToArray(typeof(Guid));
		}

		/// <summary>
		/// Returns everything that is in local offline cache: processes.
		/// If createdOfflineOnly is TRUE, will only return created offline processes;
		/// otherwise, will return cashed processes and offline-created processes.
		/// Returns zero-length array if the cache is empty.
		/// </summary>
		public virtual DSWorkflow[] GetProcessesFromCache(IUserInfo userInfo, bool createdOfflineOnly)
		{
			string[] allProcessFileNames = this.GetAllProcessFileNamesFromCache(userInfo, createdOfflineOnly);
			ArrayList arrayAllProcesses = new ArrayList();
			for (int i = 0; i < allProcessFileNames.Length; i++)
			{
				bool createdOffline;
				DSWorkflow processDS = this.ReadProcessFromFile(allProcessFileNames[i], out createdOffline);

				// dataset that we've read can be empty in case of exception
				if (0 < processDS.CProjectInfoTable.Count && (false == createdOfflineOnly || createdOffline))
					arrayAllProcesses.Add(processDS);
			}

			return (DSWorkflow[])arrayAllProcesses.ToArray(typeof(DSWorkflow));
		}

		public virtual bool IsCheckedOut(Guid activityOID, bool isRootActivityOID, IUserInfo userInfo)
		{
			// for each process Guid, search for the requested on in each dataset
			string fileName = this.GetProcessFileName(activityOID, isRootActivityOID, userInfo);
			
			if (string.IsNullOrEmpty(fileName)) return false; // not found
			else return File.Exists(fileName);
		}

		/// <summary>
		/// Obtains process from the offline cache instead of the DB.
		/// </summary>
		public virtual DSWorkflow GetProcessFromCache(Guid activityOID, bool isRootActivityOID,
			IUserInfo userInfo, out bool createdOffline)
		{
			createdOffline = false;
			string fileName = this.GetProcessFileName(activityOID, isRootActivityOID, userInfo);
			if (string.IsNullOrEmpty(fileName))
				return new DSWorkflow();
			else
				return this.ReadProcessFromFile(fileName, out createdOffline);
		}

		/// <summary>
		/// Returns everything that is in local offline cache: projects by ProjectInfo.C_OID.
		/// </summary>
		/// <returns>
		/// null in case a project with the specified ID was not found in the cache.
		/// </returns>
		public virtual DSWorkflow GetProjectInfoFromCache(Guid projectInfoId, IUserInfo userInfo)
		{
			DSWorkflow[] allProcesses = this.GetProcessesFromCache(userInfo, false);

			foreach (DSWorkflow ds in allProcesses)
			{
				// get the DSWorkflow.CProjectInfo and compare it to the argument parameter
				DSWorkflow.CProjectInfo projectInfo = ProjectInfoDSF.GetProjectInfo(ds);
				// Returns the first matching process; later ones with the same project are not
				// checked.
				if (projectInfo.C_OID == projectInfoId)
					return ds;
			}
			// not found
			return null;
		}

		/// <summary>
		/// Creates a worklist with work items for the specified user AND with work items.
		/// This is all done by looking in the offline cache.
		/// </summary>
		public virtual DSWorkflow GetWorklistFromCache(string responsibleId, bool includeWorkItems, IUserInfo userInfo, bool createdOfflineOnly)
		{
			DSWorkflow[] allProcesses = this.GetProcessesFromCache(userInfo, createdOfflineOnly);
			// With no cached processes, an empty dataset is returned without creating a worklist.
			if (0 == allProcesses.Length) return new DSWorkflow();

			DSWorkflow _ds = new DSWorkflow();

			// find or create the worklist: there should be only one in each DS!
			DSWorkflow.CWorkList worklist = null;
			foreach (DSWorkflow ds in allProcesses)
			{
				DSWorkflow.CWorkList _worklist = WorkListDSF.FindByResponsibleId(ds, responsibleId);
				if (null != _worklist)
				{
					// copy the worklist
					_ds.CWorkListTable.ImportRow(_worklist);
					// _ds is new and receives only this one import, so the imported row is always
					// Rows[0].
					worklist = (DSWorkflow.CWorkList)_ds.CWorkListTable.Rows[0];
					break;
				}
			}
			// Falls back to a new worklist using responsibleId as both id and name.
			if (null == worklist) worklist = WorkListDSF.Create(_ds, responsibleId, responsibleId);

			// work items in a worklist are saved in the same DS!
			if (includeWorkItems)
			{
				// One temporary work item is added per process with a root activity, all on the
				// single worklist.
				foreach (DSWorkflow ds in allProcesses)
				{
					// look up the root activity to copy it into the worklist's dataset
					DSWorkflow.CActivity sourceActivity = ActivityDSF.FindRoot(ds);
					if (null != sourceActivity)
					{
						DSWorkflow.CActivity targetActivity = this.CopyActivity(_ds, sourceActivity);
						WorkItemDSF.Create(_ds, "Temporary offline work item", worklist, targetActivity);
					}
				}
			}

			// accept changes to get rid of non-changed data!
			_ds.AcceptChanges();

			return _ds;
		}

		/// <summary>
		/// Adds to the passed DS (with worklist and worklist items) the root activities for
		/// offline jobs created offline.
		/// </summary>
		/// <remarks>
		/// We should do this because they do not have backend processes behind them just
		/// local user processes, so we may not lose them if server is down.
		/// </remarks>
		public virtual void AddOfflineJobsCreatedOfflineToWorklist(DSWorkflow ds, IUserInfo userInfo)
		{
			// guard: we only deal with worklist database with single worklist here
			if (1 != ds.CWorkListTable.Rows.Count) return;

			// The guard above ensures exactly one worklist row.
			DSWorkflow.CWorkList worklist = (DSWorkflow.CWorkList)ds.CWorkListTable.Rows[0];
			DSWorkflow[] allProcesses = this.GetProcessesFromCache(userInfo, true);
			if (0 == allProcesses.Length) return; //nothing to do

			foreach (DSWorkflow sourceDS in allProcesses)
			{
				DSWorkflow.CActivity sourceActivity = ActivityDSF.FindRoot(sourceDS);
				if (null != sourceActivity)
				{
					DSWorkflow.CActivity targetActivity = this.CopyActivity(ds, sourceActivity);
					WorkItemDSF.Create(ds, "Temporary offline work item", worklist, targetActivity);
				}
			}
		}

		/// <summary>
		/// Adds to the passed DS (only project data) the processes that were created offline,
		/// and returns the list of ActivityOIDs of those operations.
		/// </summary>
		/// <remarks>
		/// If rootActivityOIDs is given, only processes whose root activity is in that list
		/// are added.
		/// </remarks>
		public virtual void AddOfflineProcessesCreatedOffline(DSWorkflow ds, IUserInfo userInfo, List<Guid> rootActivityOIDs, out List<Guid> createdOfflineOIDs)
		{
			createdOfflineOIDs = new List<Guid>();

			string[] allProcessFileNames = this.GetAllProcessFileNamesFromCache(userInfo, true);
			ArrayList arrayAllProcesses = new ArrayList();
			for (int i = 0; i < allProcessFileNames.Length; i++)
			{
				bool createdOffline;
				DSWorkflow processDS = this.ReadProcessFromFile(allProcessFileNames[i], out createdOffline);
				// The file list is already limited to offline-created processes; this repeats that
				// check after reading.
				if (false == createdOffline)
					continue;

				DSWorkflow.CActivity rootActivity = ActivityDSF.FindRoot(processDS);
				// filter for root activity OIDs
				if (rootActivityOIDs != null &&
					!rootActivityOIDs.Contains(rootActivity.C_OID)) continue;

				// Project and role rows already in ds are not imported again.
				CopyActivity(ds, rootActivity);
				createdOfflineOIDs.Add(rootActivity.C_OID);
			}
		}

		/// <summary>
		/// Saving in the cache is very similar to saving to the DB, because we save an XML file.
		/// </summary>
		protected virtual void WriteProcessToFile(DSWorkflow ds, string fileName)
		{
			// accept changes to get rid of non-changed data, too!
			ds.AcceptChanges();
			// Overwrites any existing file; WriteXml fails if the session directory does not
			// exist.
			ds.WriteXml(fileName); // expecting that directory was created earlier
		}

		public virtual void SaveProcessToCache(DSWorkflow ds, IUserInfo userInfo)
		{
			// get this activity's root OID
			DSWorkflow.CActivity rootActivity = ActivityDSF.FindRoot(ds);
			// The file is keyed by the root activity OID, so FindRoot must find a root or this
			// throws.
			string fileName = this.GetProcessFileName(rootActivity.C_OID, userInfo);
			this.WriteProcessToFile(ds, fileName);
		}

		public virtual void DeleteProcessFromCache(Guid rootActivityOID, IUserInfo userInfo)
		{
			// expecting the session directory to exist, because we're checked-out
			File.Delete(this.GetProcessFileName(rootActivityOID, userInfo));
		}

		private string GetInUseFileName(Guid activityOID, bool isRootActivityOID, IUserInfo userInfo)
		{
			// With a non-root OID not found in the cache, the base path is null and the name
			// becomes just ".inuse".
			return this.GetProcessFileName(activityOID, isRootActivityOID, userInfo) + ".inuse";
		}

		/// <summary>
		/// Users marked activities as opened (for user lease), but didn't unmark them when shutting down.
		/// This method determines whether an Activity has been marked opened.
		/// </summary>
		public virtual bool IsMarkedOpened(Guid activityOID, bool isRootActivityOID, IUserInfo userInfo, out AccessRecord [] openedBy)
		{
			openedBy = null;

			string inUseFileName = this.GetInUseFileName(activityOID, isRootActivityOID, userInfo);
			if (false == File.Exists(inUseFileName))
				return false;

			openedBy = AccessRecord.GetAllRecords(inUseFileName);
			return true;
		}

		/// <summary>
		/// Users marked activities as opened (for user lease).
		/// </summary>
		public virtual void MarkOpened(Guid activityOID, bool isRootActivityOID, IUserInfo userInfo)
		{
			string inUseFileName = this.GetInUseFileName(activityOID, isRootActivityOID, userInfo);

			// Appends one record per call, so opening twice writes two records for the same user.
			AccessRecord.AppendRecord(userInfo, DateTime.Now, inUseFileName);
		}

		/// <summary>
		/// Users marked activities as opened (for user lease). This method unmarks them.
		/// </summary>
		public virtual void UnmarkOpenedBy(Guid activityOID, bool isRootActivityOID, IUserInfo userInfo)
		{
			string inUseFileName = this.GetInUseFileName(activityOID, isRootActivityOID, userInfo);

			// Removes every record for this user, not just one.
			AccessRecord.RemoveRecord(userInfo, inUseFileName);
		}
	}
}
