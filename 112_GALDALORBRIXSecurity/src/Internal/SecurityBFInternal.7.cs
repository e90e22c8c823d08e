/*
 * Sets up and tears down security data. The Create methods and AddNewUserToGroup look an entity up
 * by alias or signature. If it is found, they change its row in the loaded DSSecurity dataset and
 * save it; if the lookup returns Guid.Empty, they create it. Either way they return the id. The
 * DeleteAll methods load every row of one kind, detach its links first and then delete it, writing
 * progress to the console. Audit log writes run inside Start/Commit/RollbackTransaction, while
 * audit log reads go straight to SecurityDataFacade. Small static helpers get or set the alias and
 * signature fields of dataset rows.
 */
namespace GALDALOR.BRIX.Security.Internal
{
using System;

	/// <summary>
	/// This class is only for internal usage.
	/// It's public so that BRIX2Security v12.2+ still can ref. BRIXSecurity v.12.1 (stil used in Initialiser etc.).
	/// </summary>
	public partial class SecurityBFInternal : BusinessFacadeBase, ISecurity
	{
		/// <summary>
		/// Returns the id of a user that ends up in the given group: the user is updated, deleted
		/// and recreated, or created from scratch, and is then added to the group.
		/// </summary>
		public Guid AddNewUserToGroup(string groupAlias, string domainAlias, string lastName, string firstName, string description, string signature, string password, string externalSource, string externalId, string eMail, VisibilityEnum visibility, bool sysUser)
		{
			Guid userId = Guid.Empty;
			DSSecurity ds;
			// The lower bound is the larger of 8 and MinRequiredPasswordLength, and the upper
			// bound is two more. For example, a minimum of 6 gives 8 to 10, and a minimum of 12
			// gives 12 to 14.
			int minPasswordLength = 8 >= MinRequiredPasswordLength?8:MinRequiredPasswordLength;
			int maxPasswordLength = minPasswordLength + 2;

			// A random password is generated even when a password is passed in, and is then
			// replaced by it; the resulting value is handed to CreateUser but not to UpdateUser.
			string newPassword = CreatePassword(minPasswordLength, maxPasswordLength);
			if (password != null) 
			 newPassword = password;

			// The group must exist, because row 0 of CGroupTable is read without a check. Its OU
			// is where the user has to live, and its id is used for the membership at the end.
			DSSecurity grdsGroup = GetGroupByAlias(groupAlias, domainAlias, false);
			DSSecurity.CGroup cGroup = grdsGroup.CGroupTable[0];
			Guid ouId = cGroup.rInOU;
			Guid groupId = cGroup.C_OID;

			userId = GetUserId(signature, domainAlias);

			if (userId != Guid.Empty)
			{
				ds = GetUser(userId, false);
				DSSecurity.CUser cUser = ds.CUserTable.FindByC_OID(userId);

				if (cUser.rInOU != ouId)
				{
					// If user is in another ou then delete the user and create it again.
					DeleteUser(userId, null, null);

					// The recreated user gets the Guid returned by CreateUser, so the id returned
					// differs from the one found by signature.
					userId = CreateUser(ouId, lastName, firstName, description, signature, newPassword, externalSource, externalId, eMail, System.DateTime.Now.AddYears(5), false, true, string.Empty, string.Empty, true, sysUser, visibility);
				}
				else
				{
					cUser.mFirstName = firstName;
					cUser.mLastName = lastName;
					cUser.mDescription = description;
                    // The supplied password is written as given, even when null; the generated
                    // password is used only when a user is created.
                    cUser.mPassword = password;
                    cUser.mExternalSource = externalSource;
                    cUser.mExternalId = externalId;
                    cUser.mEMail = eMail;
                    cUser.mSystem = sysUser;
					// The expiry is moved five years ahead on every update, the same span that
					// CreateUser receives on creation.
					cUser.mPasswordExpires = DateTime.Now.AddYears(5);

					UpdateUser(ds, userId);
				}                
			}
			else
				userId = CreateUser(ouId, lastName, firstName, description, signature, newPassword, externalSource, externalId, eMail, System.DateTime.Now.AddYears(5), false, true, string.Empty, string.Empty, true, sysUser, visibility);
			
			// Membership is added on every path: update, recreate and create.
			AddUserToGroup(userId, groupId);
			return userId;
		}
		
		/// <summary>
		/// Both ids are passed on without an empty check, whereas AddRoleToCategory below skips the
		/// call when either alias is unknown.
		/// </summary>
		public void AddUserToGroup(string userSignature, string groupAlias, string domainAlias)
		{
			Guid userId = GetUserId(userSignature, domainAlias);
			Guid groupId = GetGroupId(groupAlias, domainAlias);
			
			AddUserToGroup(userId, groupId);
		}
		
		public Guid CreateOrgUnitCategory(string name, string description, string alias)
		{
			Console.WriteLine ("Creating OrgUnit Category: "+name+" ...");
			Guid categoryId = Guid.Empty;
			DSSecurity ds;
			
			// The alias is the lookup key, so only the name and description change on update, and
			// the alias stays as stored.
			categoryId = GetOrgUnitCategoryId(alias);			
			if (categoryId != System.Guid.Empty)
			{
				ds = GetOrgUnitCategory(categoryId);
				DSSecurity.COrgUnitCategory category = ds.COrgUnitCategoryTable.FindByC_OID(categoryId);
				category.mDescription = description;
				category.mName = name;
				UpdateCategory(ds, categoryId);
			}
			else 
			{
				categoryId = CreateCategory (name, description, alias);
			}
			return categoryId;
		}
		
		public void AddRoleToCategory(string roleAlias, string categoryAlias)
		{
			Console.WriteLine("Adding Role " + roleAlias + " to Category " + categoryAlias);
			Guid roleId = GetRoleId(roleAlias);
			Guid categoryId = GetOrgUnitCategoryId(categoryAlias);
			
			// An unknown role or category alias makes this a silent no-op, apart from the console
			// line.
			if(roleId!= System.Guid.Empty && categoryId != System.Guid.Empty)
				AddRoleToCategory(roleId, null, categoryId, null);
		}
		
		public Guid CreateRoleInit(string name, string description, string alias, bool system)
		{
			Console.WriteLine ("Creating Role: "+name+" ...");
			Guid roleId = Guid.Empty;
			DSSecurity ds;
			
			// Name, description and the system flag are overwritten when a role with this alias
			// already exists.
			roleId = GetRoleId(alias);
			if (roleId != System.Guid.Empty)
			{
				ds = GetRole(roleId);
				DSSecurity.CRole role = ds.CRoleTable.FindByC_OID(roleId);
				role.mName = name;
				role.mDescription = description;
				role.mSystem = system;
				UpdateRole(ds, roleId);
			}
			else 
			{
				// The Guid returned by CreateRole is returned for a new role.
				roleId = CreateRole (name, description, alias, system);
			}
			return roleId;
		}
		
		public Guid CreateGroup(string ouAlias, string domainAlias, string name, string description, string alias, string responsible, bool administrator, bool inheritRoles, bool inheritDataAccess)
		{
			Guid groupId = Guid.Empty;
			DSSecurity ds;

			// The OU is resolved first because both the create and the move paths need its id.
			Guid ouId = GetOrgUnitId(ouAlias, domainAlias);
			
			Console.WriteLine ("Creating Group: "+name+" ...");
			
			groupId = GetGroupId(alias, domainAlias);			
			if (groupId == System.Guid.Empty)
			{
				groupId = CreateGroup(ouId, name, description, alias, responsible, administrator, inheritRoles, true);
			}
			else 
			{
				ds =  GetGroup(groupId, false);
				DSSecurity.CGroup group = ds.CGroupTable.FindByC_OID(groupId);
				
				if (group.rInOU != ouId)
				{
					// group with same name exists inside @different/new OU => delete group and re-create at the new destination:
					DeleteGroup(groupId, null, null);				
					groupId = CreateGroup(ouId, name, description, alias, responsible, administrator, inheritRoles, true);
				}
				else
				{
					// group with same name exists inside @same OU => just update:
					group.mName = name;
					group.mDescription = description;
					group.mResponsible = responsible;
					group.mAdministrator = administrator;
					UpdateGroup(ds, groupId);	
				}
			}
			
			// The group receives every data domain that GetDataDomainsForOrgUnit returns for its
			// OU. This is skipped when no group id was obtained.
			if (inheritDataAccess && !groupId.Equals(System.Guid.Empty))
			{
				ds = GetDataDomainsForOrgUnit(ouId, true);
				if (ds != null)
				{
					Guid dataDomainId;
					foreach (DSSecurity.CDataDomain cDataDomain in ds.CDataDomainTable)
					{
						dataDomainId = cDataDomain.C_OID;
						if(!dataDomainId.Equals(System.Guid.Empty) && !groupId.Equals(System.Guid.Empty))
							AddDataDomainToGroup(dataDomainId, null, groupId, null, null, true);
					}
				}
			}

			return groupId;
		}	
		
		public Guid CreateDataDomain(string name, string description, string alias, string conceptName, string conceptLocation)
		{
			Console.WriteLine ("Creating Domain: "+name+" ...");
			Guid dataDomainId = Guid.Empty;
			DSSecurity ds;
			
			// Same upsert pattern as the other Create methods: the alias finds the row, and the
			// name, description and concept fields are overwritten.
			dataDomainId = GetDataDomainId(alias);			
			if (dataDomainId != System.Guid.Empty)
			{
				ds = GetDataDomain(dataDomainId, false, false);
				DSSecurity.CDataDomain dataDomain = ds.CDataDomainTable.FindByC_OID(dataDomainId);
				dataDomain.mName = name;
				dataDomain.mDescription = description;
				dataDomain.mConceptLocation = conceptLocation;
				dataDomain.mConceptName = conceptName;
				UpdateDataDomain(ds, dataDomainId);
			}
			else 
			{
				dataDomainId = CreateDataDomain(name, description, alias, conceptName, conceptLocation, true);
			}
			return dataDomainId;
		}
		
		public void DeleteAllOrgUnits()
		{
			// One dataset holds users, groups and org units. Users and groups, which refer to
			// their OU through rInOU, are deleted before the OUs.
			DSSecurity ds = GetAllOrgUnits(true, true);
			
			foreach(DSSecurity.CUser cUser in ds.CUserTable)
			{
				Console.WriteLine ("Deleting User: "+cUser.mLastName+", "+cUser.mFirstName);
				DeleteUser(cUser.C_OID, null, null);
			}
			
			foreach(DSSecurity.CGroup cGroup in ds.CGroupTable)
			{
				Console.WriteLine ("Deleting Group: "+cGroup.mName);
				DeleteGroup(cGroup.C_OID, null, null);
			}
			
			foreach(DSSecurity.COrgUnit cOrgUnit in ds.COrgUnitTable)
			{
				Console.WriteLine ("Deleting OrgUnit: "+cOrgUnit.mName);
				DeleteOrgUnit(cOrgUnit.C_OID, null, null);
			}
		}
		
		public void DeleteAllDataDomains()
		{
			DSSecurity ds = GetAllDataDomains();
			DSSecurity dsTemp;
			Guid dataDomainId;
			
			foreach(DSSecurity.CDataDomain cDataDomain in ds.CDataDomainTable)
			{
				dataDomainId = cDataDomain.C_OID;
				Console.WriteLine ("Deleting Data Domain: "+cDataDomain.mAlias);
				
				// Every role link of the domain is removed before DeleteDataDomain is called for
				// it.
				dsTemp = GetRolesForDataDomain(dataDomainId, true);
				foreach(DSSecurity.CRole cRole in dsTemp.CRoleTable)
				{
					Console.WriteLine ("Removing Role "+cRole.mAlias +" from Domain: "+cDataDomain.mAlias);
					RemoveDataDomainFromRole(dataDomainId, cRole.C_OID);
				}
				
				DeleteDataDomain(dataDomainId, null);
			}
		}

		/// <summary>
		/// The truncate runs in a transaction. On failure it is rolled back and the exception is
		/// logged before it is thrown again.
		/// </summary>
		private void TruncateDatabase()
		{
			string trace = "SecurityBF.TruncateDatabase";
			StartTransaction();
			try
			{
				SecurityDataFacade.TruncateDatabase();
				CommitTransaction();
			}
			catch (Exception ex)
			{
				RollbackTransaction();
				LogException(trace, ex.Message, ex, _traceSwitch, true);
				throw ex;
			}
		}

		public void DeleteAllOUCategories()
		{
			DSSecurity ds = GetAllOrgUnitCategories ();
			DSSecurity dsTemp;
			foreach (DSSecurity.COrgUnitCategory cOrgUnitCategory in ds.COrgUnitCategoryTable)
			{
				Console.WriteLine ("Deleting OrgUnit Category: "+cOrgUnitCategory.mName);
				// For each category, its org unit, role and data domain links are removed in turn,
				// and only then is the category itself deleted.
				dsTemp = GetOrgUnitsForOrgUnitCategory(cOrgUnitCategory.C_OID, true);
				foreach(DSSecurity.COrgUnit cOrgUnit in dsTemp.COrgUnitTable)
				{
					RemoveOrgUnitFromCategory(cOrgUnit.C_OID, null,null, cOrgUnitCategory.C_OID, null);
				}

				dsTemp = GetRolesForOrgUnitCategory(cOrgUnitCategory.C_OID, true);
				foreach(DSSecurity.CRole cRole in dsTemp.CRoleTable)
				{
					RemoveRoleFromCategory(cRole.C_OID, null, cOrgUnitCategory.C_OID, null);
				}

				dsTemp = GetDataDomainsForCategory(cOrgUnitCategory.C_OID, true);
				foreach(DSSecurity.CDataDomain cDataDomain in dsTemp.CDataDomainTable)
				{
					RemoveDataDomainFromCategory(cDataDomain.C_OID, null, cOrgUnitCategory.C_OID, null);
				}
				DeleteCategory (cOrgUnitCategory.C_OID, null);
			}
		}
		
		public void DeleteAllRoles()
		{
			// Roles are deleted first, then the dataset is reloaded with all services, which are
			// deleted as well.
			DSSecurity ds = GetAllRoles();
			
			foreach(DSSecurity.CRole cRole in ds.CRoleTable)
			{
				Console.WriteLine ("Deleting Role: "+cRole.mName);
				DeleteRole(cRole.C_OID, null);
			}
			
			ds = GetAllServices();
			foreach(DSSecurity.CService cService in ds.CServiceTable)
			{
				Console.WriteLine ("Deleting Service: "+cService.mName);
				DeleteService(cService.C_OID, null);
			}
		}
		
		public void DeleteAllDomains()
		{
			DSSecurity ds = GetAllDomains();
			
			foreach(DSSecurity.CDomain cDomain in ds.CDomainTable)
			{
				Console.WriteLine ("Deleting Domain: "+cDomain.mName);
				DeleteDomain(cDomain.C_OID);
			}
		}
		
		
		/// <summary>
		/// Add audit log entry.
		/// </summary>
		public void AddAuditLogEntry(AuditOperationEnum operation, 
									 AuditedObjectEnum auditedObject, 
									 string objectName, 
									 System.Guid guid1, 
									 System.Guid guid2, 
									 string value,
									 string application)
		{ 
			// The write is wrapped so that a failing insert is rolled back. The bare throw passes
			// the original exception on unchanged.
			StartTransaction();
			try
			{
				SecurityDataFacade.AddAuditLogEntry(operation, auditedObject, objectName, guid1, guid2, value, application); 
				CommitTransaction();
			}
			catch (Exception)
			{
				RollbackTransaction();
				throw;
			}
		}

		/// <summary>
		/// Get all audit log entries.
		/// </summary>
		public DSSecurity GetAllAuditLogEntries()
		{
			// The calls below differ only in their first two arguments and the last one. This one
			// starts from DataObjectUtility.MinimumTimeStamp and DateTime.MinValue with
			// andCondition false.
			return SecurityDataFacade.GetAuditLogEntries(DataObjectUtility.MinimumTimeStamp, DateTime.MinValue, -1, -1, null, Guid.Empty, Guid.Empty, null, null, false);
		}	
		
		/// <summary>
		/// Get audit log entries logged after the given time.
		/// </summary>
		public DSSecurity GetAuditLogEntriesFromDateTime(DateTime fromDateTime)
		{
			// Same as GetAllAuditLogEntries, except that the log time is fromDateTime and
			// andCondition is true.
			return SecurityDataFacade.GetAuditLogEntries(DataObjectUtility.MinimumTimeStamp, fromDateTime, -1, -1, null, Guid.Empty, Guid.Empty, null, null, true);
		}	

		/// <summary>
		/// Get audit log entries newer than the given timestamp.
		/// </summary>
		public DSSecurity GetAuditLogEntriesFromTstamp(byte[] fromTstamp)
		{
			// The timestamp replaces the minimum timestamp, and the log time stays at
			// DateTime.MinValue, with andCondition true.
			return SecurityDataFacade.GetAuditLogEntries(fromTstamp, DateTime.MinValue, -1, -1, null, Guid.Empty, Guid.Empty, null, null, true);
		}	
		
		/// <summary>
		/// Get newest log entry.
		/// </summary>
		public DSSecurity GetNewestAuditLogEntry(AuditOperationEnum operation)
		{
			return SecurityDataFacade.GetNewestAuditLogEntry(operation);
		}

		/// <summary>
		/// Get audit log entries according to criteria.
		/// TstampGT, logTimeGT, guid1Equal, guid2Equal, objectNameLike, 
		/// and of the two conditions should be fulfilled (andCondition = true).
		/// </summary>
		public DSSecurity GetAuditLogEntries(byte[] TstampGT, 
											 DateTime logTimeGT, 
											 int operationEqual,
											 int auditedObjectEqual,
											 string objectNameLike, 
											 Guid guid1Equal,
											 Guid guid2Equal,
											 string valueLike,
											 string applicationLike,
											 bool andCondition
											 )
		{
			// All criteria are passed through unchanged, and the data facade interprets them.
			return SecurityDataFacade.GetAuditLogEntries(TstampGT, 
														 logTimeGT, 
														 operationEqual,
														 auditedObjectEqual,
														 objectNameLike, 
														 guid1Equal, 
														 guid2Equal, 
														 valueLike,
														 applicationLike,
														 andCondition
														 );
		}	
		
		/// <summary>
		/// Get single audit log entry.
		/// </summary>
		public DSSecurity GetAuditLogEntry(System.Guid OID)
		{ 			
			return SecurityDataFacade.GetAuditLogEntry(OID);
		}
		
		public static string GetSignature(DSSecurity.CUser user)
		{
			return user.mSignature;
		}
		
		public static string GetOUAlias(DSSecurity.COrgUnit ou)
		{
			return ou.mAlias;
		}
		
		public static string GetGroupAlias(DSSecurity.CGroup group)
		{
			return group.mAlias;
		}

		/// <summary>
		/// The setters return the value they assigned, so a call can be used inside an expression.
		/// </summary>
		public static string SetSignature(DSSecurity.CUser user, string signature)
		{
			user.mSignature = signature;
			return signature;
		}

		public static string SetOUAlias(DSSecurity.COrgUnit ou, string alias)
		{
			ou.mAlias = alias;
			return alias;
		}
		
		public static string SetGroupAlias(DSSecurity.CGroup group, string alias)
		{
			group.mAlias = alias;
			return alias;
		}

		private static string NormalizeString(string s)
		{
			// Null and empty strings are returned as they are; anything else is upper-cased with
			// the current culture, so "abc" becomes "ABC".
			if (string.IsNullOrEmpty(s))
				return s;
			else 
				return s.ToUpper();
		}
	}
}
