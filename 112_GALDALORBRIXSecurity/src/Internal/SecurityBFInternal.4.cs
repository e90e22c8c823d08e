using System;
using System.Reflection;
using System.Data;
using System.IO;
using GALDALOR.BRIX.Security;
using GALDALOR.BRIX.Security.Internal;
using GALDALOR.BRIX.Security.Internal.DA;

namespace GALDALOR.BRIX.Security.Internal
{
	/// <summary>
	/// InternalSecurityManager.
	/// <para>
	/// This class is only for internal usage.
	/// BRIX Security SecurityManager class must always be used for external
	/// applications.
	/// </para>
	/// </summary>
	public partial class SecurityBFInternal : BusinessFacadeBase, ISecurity
	{
		/// <summary>
		/// Update a user's attributes.
		/// </summary>
		/// <param name="ds">The DataSet that contain the user</param>
		/// <param name="userId">The id of the user to update</param>
		public void UpdateUser(DSSecurity ds, Guid userId)
		{
			// Method name for the log entry, built by reflection so it follows renames of the
			// method or class.
			string stringToBeLogged = MethodBase.GetCurrentMethod().DeclaringType +"." + MethodBase.GetCurrentMethod().Name;
			DSSecurity.CUser user = ds.CUserTable.FindByC_OID(userId);
			
			// The caller's DataSet must already hold the user row for userId; the assertion stops
			// here before any transaction is opened.
			BSAssert.Assert(user != null, "UpdateUser, user is null");
			DSSecurity.COrgUnit orgUnitNew = user.rCInOU;

			// Everything from here to CommitTransaction is one unit: the reload, the audit entry
			// and the write either all persist or all roll back.
			StartTransaction();
			try
			{
				
				// The current row is reloaded from the database rather than trusting the caller's
				// copy, so the audit entry compares against what is actually stored.
				DSSecurity dsOld = SecurityDataFacade.GetUser(userId, null,null, null, null, true);
				DSSecurity.CUser userOld = dsOld.CUserTable.FindByC_OID(userId);

				// A user present in the caller's DataSet but gone from the database is an error,
				// not an insert; the throw lands in the catch below and rolls back.
				if (userOld == null)
                    throw new InvalidOperationException(
                        "User not found in the database: " + user.C_OID.ToString());

				DSSecurity.COrgUnit orgUnitOld = userOld.rCInOU;

				string oldFirstName = userOld.mFirstName;
				string oldLastName = userOld.mLastName;
				string oldSignature = userOld.mSignature;

				// The audit entry is written before UpdateAttributes, while userOld still holds
				// the stored values; after the copy, old and new would match and the diff would be
				// empty.
				SecurityDataFacade.AddAuditLogEntryForUpdateObject(userOld, user);

				// Changes are copied onto the freshly loaded row, so only the attributes
				// UpdateAttributes copies reach the database; other columns in the caller's row
				// are ignored.
				UserDSF.UpdateAttributes( userOld, user);

				// Only dsOld is committed; the caller's DataSet is never written back.
				SecurityDataFacade.CommitChanges(dsOld);
				CommitTransaction();
			}
			catch(Exception e)
			{
				// Rollback comes before logging and rethrow, so a failed audit entry or write
				// leaves no partial change behind.
				RollbackTransaction();
				LogException(stringToBeLogged, e.Message, e, _traceSwitch, true);
				throw;
			}
		}

		/// <summary>
		/// Update a Group's attributes.
		/// </summary>
		/// <param name="ds">The DataSet that contain the group</param>
		/// <param name="groupId">The id of the group to update</param>
		public void UpdateGroup(DSSecurity ds, Guid groupId)
		{
			string stringToBeLogged = MethodBase.GetCurrentMethod().DeclaringType +"." + MethodBase.GetCurrentMethod().Name;
			// FindByC_OID returns null when the id is not in the caller's DataSet; the next line
			// then throws a NullReferenceException before a transaction is started.
			DSSecurity.CGroup newGroup = ds.CGroupTable.FindByC_OID(groupId);
			DSSecurity.COrgUnit orgUnitNew = newGroup.rCInOU;

			string oldName = string.Empty;
			string newAlias = string.Empty;
			string oldDescription = string.Empty;
			string oldGroupType = string.Empty;
			
			StartTransaction();
			try
			{
				DSSecurity dsOld = SecurityDataFacade.GetGroup(groupId, null, null, true);
				DSSecurity.CGroup oldGroup = dsOld.CGroupTable.FindByC_OID(groupId);
				
				if (oldGroup == null)
                    throw new InvalidOperationException(
                        "Group not found in the database: " + newGroup.C_OID.ToString());

				DSSecurity.COrgUnit orgUnitOld = oldGroup.rCInOU;

				// Audit first, while oldGroup still carries the stored values.
				SecurityDataFacade.AddAuditLogEntryForUpdateObject(oldGroup, newGroup);
				// The old flag must be read before UpdateAttributes, because that call overwrites
				// oldGroup with the new values.
				bool oldInheritRoles = oldGroup.mInheritRoles;
				GroupDSF.UpdateAttributes(oldGroup, newGroup);
				// Roles are copied from the org unit only when inheritance is switched on (false
				// to true); switching it off, or leaving it on, copies nothing and removes
				// nothing.
				if (newGroup.mInheritRoles && !oldInheritRoles)
				{
					// This runs inside the same transaction, so a failure here also undoes the
					// attribute update.
					CopyOURolesToGroup(newGroup.rInOU, groupId);
				}
				SecurityDataFacade.CommitChanges(dsOld);
				CommitTransaction();
			}
			catch(Exception e)
			{
				RollbackTransaction();
				LogException(stringToBeLogged, e.Message, e, _traceSwitch, true);
				throw;
			}
		}

		/// <summary>
		/// Update a Role's attributes.
		/// </summary>
		/// <param name="ds">The DataSet that contain the role</param>
		/// <param name="roleId">The id of the role to update</param>
		public void UpdateRole(DSSecurity ds, Guid roleId)
		{
			string stringToBeLogged = MethodBase.GetCurrentMethod().DeclaringType +"." + MethodBase.GetCurrentMethod().Name;
			DSSecurity.CRole newRole = ds.CRoleTable.FindByC_OID(roleId);
			string oldName = string.Empty;

			StartTransaction();
			try
			{
				// The stored role is reloaded so the audit diff and the write use database values.
				DSSecurity dsOld = SecurityDataFacade.GetRole(roleId, null);
				DSSecurity.CRole oldRole = dsOld.CRoleTable.FindByC_OID(roleId);
				if (oldRole == null)
                    throw new InvalidOperationException(
                        "Role not found in the database: " + newRole.C_OID.ToString());

				// Audit before the copy, for the same reason as in UpdateUser.
				SecurityDataFacade.AddAuditLogEntryForUpdateObject(oldRole, newRole);
				oldName = oldRole.mName;

				RoleDSF.UpdateAttributes(oldRole, newRole);
				
				SecurityDataFacade.CommitChanges(dsOld);
				CommitTransaction();
			}
			catch(Exception e)
			{
				RollbackTransaction();
				LogException(stringToBeLogged, e.Message, e, _traceSwitch, true);
				throw;
			}	
		}

		/// <summary>
		/// Update a Domain's attributes.
		/// </summary>
		/// <param name="ds">The DataSet that contain the domain</param>
		/// <param name="domId">The id of the domain to update</param>
		public void UpdateDomain(DSSecurity ds, Guid domId)
		{
			string stringToBeLogged = MethodBase.GetCurrentMethod().DeclaringType +"." + MethodBase.GetCurrentMethod().Name;
			DSSecurity.CDomain newDomain = ds.CDomainTable.FindByC_OID(domId);

			StartTransaction();
			try
			{
				// Reload the stored domain; the caller's row only supplies the new values.
				DSSecurity dsOld = SecurityDataFacade.GetDomain(domId, null);
				DSSecurity.CDomain oldDomain = dsOld.CDomainTable.FindByC_OID(domId);
				if (oldDomain == null)
                    throw new InvalidOperationException(
                        "Domain not found in the database: " + newDomain.C_OID.ToString());

				// Audit before DomainDSF.UpdateAttributes overwrites oldDomain.
				SecurityDataFacade.AddAuditLogEntryForUpdateObject(oldDomain, newDomain);

				DomainDSF.UpdateAttributes(oldDomain, newDomain);
				
				SecurityDataFacade.CommitChanges(dsOld);
				CommitTransaction();
			}
			catch(Exception e)
			{
				RollbackTransaction();
				LogException(stringToBeLogged, e.Message, e, _traceSwitch, true);
				throw;
			}		
		}

		/// <summary>
		/// Update a category's attributes.
		/// </summary>
		/// <param name="ds">The DataSet that contain the category</param>
		/// <param name="catId">The id of the category to update</param>
		public void UpdateCategory(DSSecurity ds, Guid catId)
		{
			string stringToBeLogged = MethodBase.GetCurrentMethod().DeclaringType +"." + MethodBase.GetCurrentMethod().Name;
			DSSecurity.COrgUnitCategory newCategory = ds.COrgUnitCategoryTable.FindByC_OID(catId);

			StartTransaction();
			try
			{
				// Reload the stored category so the audit entry compares stored and new values.
				DSSecurity dsOld = SecurityDataFacade.GetOrgUnitCategory(catId, null);
				DSSecurity.COrgUnitCategory oldCategory = dsOld.COrgUnitCategoryTable.FindByC_OID(catId);

				if (oldCategory == null)
                    throw new InvalidOperationException(
                        "OrgUnit Category not found in the database: " + newCategory.C_OID.ToString());

				// Audit before the copy overwrites oldCategory.
				SecurityDataFacade.AddAuditLogEntryForUpdateObject(oldCategory, newCategory);

				OrgUnitCategoryDSF.UpdateAttributes(oldCategory, newCategory);
				
				SecurityDataFacade.CommitChanges(dsOld);
				CommitTransaction();
			}
			catch(Exception e)
			{
				RollbackTransaction();
				LogException(stringToBeLogged, e.Message, e, _traceSwitch, true);
				throw;
			}		
		}

		/// <summary>
		/// Update a service's attributes.
		/// </summary>
		/// <param name="ds">The DataSet that contain the service</param>
		/// <param name="serviceId">The id of the service to update</param>
		public void UpdateService(DSSecurity ds, Guid serviceId)
		{
			string stringToBeLogged = MethodBase.GetCurrentMethod().DeclaringType +"." + MethodBase.GetCurrentMethod().Name;

			string oldName = string.Empty;
			
			// A service id missing from the caller's DataSet gives null here, which fails at the
			// first use below inside the transaction.
			DSSecurity.CService newService = ds.CServiceTable.FindByC_OID(serviceId);

			StartTransaction();
			try
			{
				DSSecurity dsOld = SecurityDataFacade.GetService(serviceId, null);
				DSSecurity.CService oldService = dsOld.CServiceTable.FindByC_OID(serviceId);
				
				if (oldService == null)
                    throw new InvalidOperationException(
                        "Service not found in the database: " + newService.C_OID.ToString());

				// Audit before ServiceDSF.UpdateAttributes overwrites oldService.
				SecurityDataFacade.AddAuditLogEntryForUpdateObject(oldService, newService);
				oldName = oldService.mName;

				ServiceDSF.UpdateAttributes(oldService, newService);
				
				SecurityDataFacade.CommitChanges(dsOld);
				CommitTransaction();
			}
			catch(Exception e)
			{
				RollbackTransaction();
				LogException(stringToBeLogged, e.Message, e, _traceSwitch, true);
				throw;
			}		
		}

		/// <summary>
		/// Delete domain.
		/// </summary>
		/// <param name="domainId">ID of the domain to delete.</param>
		/// <returns>True if successfull. False if not.</returns>
		public bool DeleteDomain(Guid domainId)
		{
			// A domain that does not exist is not an error: nothing is deleted, the empty
			// transaction is committed and true is returned.
			StartTransaction();
			try
			{
				DSSecurity dsDomain = SecurityDataFacade.GetDomain(domainId, null);
				DSSecurity.CDomain domainRow = dsDomain.CDomainTable.FindByC_OID(domainId);

				if(domainRow != null)
				{
					// The audit entry is taken from the loaded table before the delete marks its
					// rows as removed.
					SecurityDataFacade.AddAuditLogEntryForDeleteObject(dsDomain.CDomainTable, Principal.Identity.Name);	
					DomainDSF.Delete(dsDomain, domainId);
					SecurityDataFacade.CommitChanges(dsDomain);	
				}
	
				CommitTransaction();
			}
			catch (Exception e)
			{
				// Unlike the other methods, this one rolls back and rethrows without writing to
				// the exception log.
				string error = e.Message;
				RollbackTransaction();
				throw;
			}
			return true;
		}

		/// <summary>
		/// Delete org unit.
		/// </summary>
		/// <param name="orgUnitId">ID of the org unit to delete.</param>
		/// <param name="alias">Alias of the org unit to delete.</param>
		/// <param name="domainAlias">DomainAlias for the org unit to delete.</param>
		/// <returns>True if successfull. False if not.</returns>
		public bool DeleteOrgUnit(Guid orgUnitId, string alias, string domainAlias)
		{
			string stringToBeLogged = "SecurityManager.DeleteOrgUnit";
			
			StartTransaction();
			try
			{
				// Guid.Empty means the caller identifies the org unit by alias and domain alias
				// instead of by id.
				if (orgUnitId == Guid.Empty)
				{
					orgUnitId = SecurityDataFacade.GetOrgUnitId(alias, domainAlias);
				}

				DSSecurity dsOrgUnit = 
					SecurityDataFacade.GetOrgUnit(orgUnitId, null, null, true, true, true);
				
				// Exactly one org unit row must have been loaded; none, or more than one, fails
				// here.
				BSAssert.Assert(dsOrgUnit.COrgUnitTable.Rows.Count == 1, "DeleteOrgUnit, No orgUnit found");
				DSSecurity.COrgUnit orgUnit = dsOrgUnit.COrgUnitTable.FindByC_OID(orgUnitId);
				
				// The audit entry captures the org unit rows while they still exist; the delete
				// follows in the same transaction.
				SecurityDataFacade.AddAuditLogEntryForDeleteObject(dsOrgUnit.COrgUnitTable, Principal.Identity.Name);	
				// The delete goes through the data facade by id, not through the loaded DataSet,
				// so nothing is committed from dsOrgUnit.
				SecurityDataFacade.DeleteOrgUnit(orgUnitId, null, null);
				CommitTransaction();
			}
			catch (Exception e)
			{
				RollbackTransaction();
				LogException(stringToBeLogged, e.Message, e, _traceSwitch, true);
				throw;
			}
			return true;
		}

		/// <summary>
		/// Delete user.
		/// </summary>
		/// <param name="userId">ID of the user to delete.</param>
		/// <param name="signature">Signature of the user to delete.</param>
		/// <param name="domainAlias">DomainAlias for the user to delete.</param>
		/// <returns>True if successfull. False if not.</returns>
		public bool DeleteUser(Guid userId, string signature, string domainAlias)
		{
			string stringToBeLogged = "SecurityManager.DeleteUser";

			StartTransaction();
			try
			{
				// Guid.Empty means lookup by signature and domain alias.
				if (userId.Equals(Guid.Empty))
					userId = SecurityDataFacade.GetUserId(signature, domainAlias);

				DSSecurity dsUser = SecurityDataFacade.GetUser(userId, null, null, null, null, true);
				
				// Exactly one user row must be loaded before the user is deleted.
				BSAssert.Assert(dsUser.CUserTable.Rows.Count == 1, "DeleteUser: No user found");
				DSSecurity.CUser user = dsUser.CUserTable.FindByC_OID(userId);
				DSSecurity.COrgUnit orgUnit = user.rCInOU; 
				
				
				// Audit first, while the user row is still loaded and present.
				SecurityDataFacade.AddAuditLogEntryForDeleteObject(dsUser.CUserTable, Principal.Identity.Name);	
				SecurityDataFacade.DeleteUser(userId, null, null);
				CommitTransaction();
			}
			catch (Exception e)
			{
				RollbackTransaction();
				LogException(stringToBeLogged, e.Message, e, _traceSwitch, true);
				throw;
			}
			return true;
		}

		/// <summary>
		/// Delete the specified group.
		/// </summary>
		/// <param name="groupId">The id of the group.</param>
		/// <param name="alias">The name of the group</param>
		/// <param name="domainAlias">The DomainAlias of the group.</param>
		/// <returns>True if successfull</returns>
		public bool DeleteGroup(Guid groupId,string alias, string domainAlias)
		{
			string stringToBeLogged = "SecurityManager.DeleteGroup";
			string groupName = string.Empty;
			string domainName = string.Empty;

			StartTransaction();
			try
			{	
				
				// Guid.Empty means lookup by alias and domain alias.
				if (groupId.Equals(Guid.Empty))
					groupId = SecurityDataFacade.GetGroupId(alias, domainAlias);

				DSSecurity dsGroup = SecurityDataFacade.GetGroup(groupId, null,null, true);
				// Exactly one group row must be loaded.
				BSAssert.Assert(dsGroup.CGroupTable.Rows.Count == 1, "Deletegroup, no group found");
				DSSecurity.CGroup group = dsGroup.CGroupTable.FindByC_OID(groupId);
				DSSecurity.COrgUnit org = group.rCInOU;

			
				// Audit the group row before it is removed.
				SecurityDataFacade.AddAuditLogEntryForDeleteObject(dsGroup.CGroupTable, Principal.Identity.Name);
				SecurityDataFacade.DeleteGroup(groupId, null, null);

				CommitTransaction();
			}
			catch (Exception e)
			{
				RollbackTransaction();
				LogException(stringToBeLogged, e.Message, e, _traceSwitch, true);
				throw;
			}
			return true;
		}

		/// <summary>
		/// Delete the specified role.
		/// </summary>
		/// <param name="roleId">The id of the role.</param>
		/// <param name="alias">The name of the role</param>
		/// <returns>True if successfull</returns>
		public bool DeleteRole(Guid roleId, string alias)
		{
			string stringToBeLogged = "SecurityManager.DeleteRole";
			string roleName = string.Empty;

			StartTransaction();
			try
			{
				// The role is loaded together with its org units; the assertion below requires
				// exactly one role row among them.
				DSSecurity dsRole = SecurityDataFacade.GetOrgUnitsForRole(roleId, null, true);
				BSAssert.Assert(dsRole.CRoleTable.Rows.Count == 1, "DeleteRole: No role found");
				DSSecurity.CRole role = dsRole.CRoleTable.FindByC_OID(roleId);
				roleName = role.mName;
			
				// Audit the role row before the delete.
				SecurityDataFacade.AddAuditLogEntryForDeleteObject(dsRole.CRoleTable, Principal.Identity.Name);

				SecurityDataFacade.DeleteRole(roleId, null);
				CommitTransaction();
			}
			catch (Exception e)
			{
				RollbackTransaction();
				LogException(stringToBeLogged, e.Message, e, _traceSwitch, true);
				throw;
			}
			return true;
		}

		/// <summary>
		/// Delete the specified Category.
		/// </summary>
		/// <param name="catId">The id of the category.</param>
		/// <param name="alias">The alias name of the category.</param>
		/// <returns>Boolean if success</returns>
		public bool DeleteCategory(Guid catId, string alias)
		{
			string stringToBeLogged = "SecurityManager.DeleteCategory";

			StartTransaction();
			try
			{
				// The audit entry is written from the role table of this load, and the category is
				// deleted by id and alias.
				DSSecurity dsCategory = SecurityDataFacade.GetRolesForOrgUnitCategory(catId, null, true);

				SecurityDataFacade.AddAuditLogEntryForDeleteObject(dsCategory.CRoleTable, Principal.Identity.Name);

				SecurityDataFacade.DeleteCategory(catId, alias);
				CommitTransaction();
			}
			catch (Exception e)
			{
				RollbackTransaction();
				LogException(stringToBeLogged, e.Message, e, _traceSwitch, true);
				throw;
			}
			return true;
		}

		/// <summary>
		/// Delete the specified service.
		/// </summary>
		/// <param name="serviceId">The id of the service.</param>
		/// <param name="alias">The alias name of the service.</param>
		/// <returns>True if successfull.</returns>
		public bool DeleteService(Guid serviceId, string alias)
		{
			string stringToBeLogged = "SecurityManager.DeleteService";
			string serviceName = string.Empty;

			StartTransaction();
			try
			{
				DSSecurity dsService = SecurityDataFacade.GetService(serviceId, null);
				// Exactly one service row must be loaded before deletion.
				BSAssert.Assert(dsService.CServiceTable.Rows.Count == 1, "DeleteService");

				SecurityDataFacade.AddAuditLogEntryForDeleteObject(dsService.CServiceTable, Principal.Identity.Name);

				SecurityDataFacade.DeleteService(serviceId, null);
				CommitTransaction();
			}
			catch (Exception e)
			{
				RollbackTransaction();
				LogException(stringToBeLogged, e.Message, e, _traceSwitch, true);
				throw;
			}
			return true;
		}

		/// <summary>
		/// Add a DataItem to a Scheme.
		/// </summary>
		/// <param name="itemId">Id of the item to be added</param>
		/// <param name="schemeId">Id of the Scheme to add the item to</param>
		/// <returns>True if successfull</returns>
		public bool AddItemToScheme(Guid itemId, Guid schemeId)
		{
			StartTransaction();
			try
			{
				// Scheme and item are loaded into one DataSet so the new relation row and the
				// audit entry can be committed together.
				DSSecurity ds = SecurityDataFacade.GetScheme(schemeId, false, false);
				DSSecurity.CDataAccessScheme schemeRow = ds.CDataAccessSchemeTable.FindByC_OID(schemeId);
		
				DSSecurity dsItem = SecurityDataFacade.GetDataItem(itemId);
				ds.Merge(dsItem);
				DSSecurity.CDataItem item = ds.CDataItemTable.FindByC_OID(itemId);

				// Creates the scheme-to-item relation row in ds; the audit entry is then taken
				// from the relation table.
				SchemeItemDSF.Create(ds, itemId, schemeId);
				SecurityDataFacade.AddAuditLogEntryForCreateRelation(ds.RDataAccessScheme_itemsTable, Principal.Identity.Name);
				
				SecurityDataFacade.CommitChanges(ds);
				CommitTransaction();
			}
			catch(Exception)
			{
				RollbackTransaction();
				throw;
			}

			return true;
		}

		/// <summary>
		/// Assign a Scheme to an OrgUnit
		/// </summary>
		/// <param name="schemeId">The id of the Scheme</param>
		/// <param name="ouId">The id of the OrgUnit</param>
		/// <returns>True if successfull</returns>
		public bool AddSchemeToOrgUnit(Guid schemeId, Guid ouId)
		{
			Guid domId = Guid.Empty;

			StartTransaction();
			try
			{
				DSSecurity ds = SecurityDataFacade.GetScheme(schemeId, false, false);
				DSSecurity.CDataAccessScheme scheme = ds.CDataAccessSchemeTable.FindByC_OID(schemeId);
				domId = scheme.rDomain;

				DSSecurity dsTmp = SecurityDataFacade.GetOrgUnit(ouId, null,null, false,false,false);
				ds.Merge(dsTmp);

				DSSecurity.COrgUnit orgUnit = ds.COrgUnitTable.FindByC_OID(ouId);

				// A scheme may belong to at most one organisational object: a category, an org
				// unit or a group. Any existing link blocks a second one.
				if( !scheme.IsrCategoryNull() || !scheme.IsrOrgUnitNull() || !scheme.IsrGroupNull() )
				{
					RollbackTransaction();
					throw new Exception("Cannot assign more than one Organisational Object to a Scheme.");
				}
				// Setting rOrgUnit is the link itself; it is saved by the CommitChanges call
				// below.
				scheme.rOrgUnit = ouId;

				SecurityDataFacade.CommitChanges(ds);
				CommitTransaction();
			}
			catch(Exception)
			{
				RollbackTransaction();
				throw;
			}

			// Inheritance to groups runs only after the commit and outside the transaction, so a
			// failure there does not undo the link just saved. It is skipped when the scheme has
			// no domain.
			if (domId != Guid.Empty)
			{
				InheritAllSchemesFromOuToGroups(domId, ouId);
			}

			return true;
		}

		/// <summary>
		/// Assign a Scheme to a category.
		/// </summary>
		/// <param name="schemeId">The id of the Scheme</param>
		/// <param name="catId">The id of the category</param>
		/// <returns>True if successfull</returns>
		public bool AddSchemeToCategory(Guid schemeId, Guid catId)
		{
			StartTransaction();
			try
			{
				DSSecurity ds = SecurityDataFacade.GetScheme(schemeId, true, false);
				DSSecurity.CDataAccessScheme scheme = ds.CDataAccessSchemeTable.FindByC_OID(schemeId);
				DSSecurity dsTmp = SecurityDataFacade.GetOrgUnitCategory(catId,null);
				ds.Merge(dsTmp);

				DSSecurity.COrgUnitCategory category = ds.COrgUnitCategoryTable.FindByC_OID(catId);

				// Same one-owner rule as for org units: an existing category, org unit or group
				// link rejects the call.
				if (!scheme.IsrCategoryNull() || !scheme.IsrOrgUnitNull() || !scheme.IsrGroupNull())
				{
					throw new Exception("Cannot assign more than one Organisational Object to a Scheme.");
				}

				// AddSchemeToCategoryInternal always returns true, so the changes are always
				// committed here.
				if (AddSchemeToCategoryInternal(ds, schemeId, catId))
				{
					SecurityDataFacade.CommitChanges(ds);
				}
				CommitTransaction();
			}
			catch(Exception)
			{
				RollbackTransaction();
				throw;
			}
			return true;
		}

		/// <summary>
		/// Little helper method to make it easier to commit to the database afterwards.
		/// </summary>
		/// <param name="ds">The DataSet that contains all the relevant information</param>
		/// <param name="schemeId">The id of the Scheme</param>
		/// <param name="catId">The id of the category</param>
		/// <returns>Boolean if success</returns>
		private bool AddSchemeToCategoryInternal(DSSecurity ds, Guid schemeId, Guid catId)
		{
				// The scheme row must already be in ds; a missing row gives a
				// NullReferenceException.
				DSSecurity.CDataAccessScheme scheme = ds.CDataAccessSchemeTable.FindByC_OID(schemeId);

				scheme.rCategory = catId;

			return true;
		}

		/// <summary>
		/// Assign a Scheme to a Group
		/// </summary>
		/// <param name="schemeId">The id of the Scheme</param>
		/// <param name="groupId">The id of the Group</param>
		/// <returns>true if successfull</returns>
		public bool AddSchemeToGroup(Guid schemeId, Guid groupId)
		{
			StartTransaction();
			try
			{
				DSSecurity ds = SecurityDataFacade.GetScheme(schemeId, false, false);
				DSSecurity.CDataAccessScheme scheme = ds.CDataAccessSchemeTable.FindByC_OID(schemeId);
				DSSecurity dsTmp = SecurityDataFacade.GetGroup(groupId, null,null,false);
				ds.Merge(dsTmp);

				DSSecurity.CGroup group = ds.CGroupTable.FindByC_OID(groupId);

				// Same one-owner rule: a scheme already linked elsewhere cannot be assigned to a
				// group.
				if (!scheme.IsrCategoryNull() || !scheme.IsrOrgUnitNull() || !scheme.IsrGroupNull())
				{
					throw new Exception("Cannot assign more than one Organisational Object to a Scheme.");
				}

				scheme.rGroup = groupId;
				
				SecurityDataFacade.CommitChanges(ds);
				CommitTransaction();
			}
			catch(Exception)
			{
				RollbackTransaction();
				throw;
			}
			return true;
		}

		/// <summary>
		/// Assign a Scheme to a Role
		/// </summary>
		/// <param name="schemeId">Id of the Scheme</param>
		/// <param name="roleId">Id of the Role</param>
		/// <returns>true if successfull</returns>
		public bool AddSchemeToRole(Guid schemeId, Guid roleId)
		{
			StartTransaction();
			try
			{
				DSSecurity ds = SecurityDataFacade.GetScheme(schemeId, true, false);
				DSSecurity.CDataAccessScheme scheme = ds.CDataAccessSchemeTable.FindByC_OID(schemeId);
				// All roles of the scheme's domain are merged in so the role row exists in ds for
				// the new relation.
				DSSecurity dsTmp = SecurityDataFacade.GetRolesForDataDomain(scheme.rDomain,null, true);

				ds.Merge(dsTmp);
				DSSecurity.CRole role = ds.CRoleTable.FindByC_OID(roleId);

				// Adds the role-to-scheme relation row to ds and writes the audit entry for it.
				SchemeRoleDSF.Create(ds, roleId, schemeId);
				SecurityDataFacade.AddAuditLogEntryForCreateRelation(ds.RRole_accessSchemeTable, Principal.Identity.Name);

				Guid[] rolesIds = new Guid[1];
				rolesIds[0] = roleId;

				SecurityDataFacade.CommitChanges(ds);
				CommitTransaction();
			}
			catch(Exception)
			{
				RollbackTransaction();
				throw;
			}

			return true;
		}

		/// <summary>
		/// Assign a Scheme to multiple Roles.
		/// </summary>
		/// <param name="schemeId">The Id of the Scheme</param>
		/// <param name="roleIds">An array of the Ids of the Roles.</param>
		/// <returns>True if successfull</returns>
		public bool AddSchemeToRoles(Guid schemeId, Guid[] roleIds)
		{
			// An empty array does nothing and still returns true, without opening a transaction; a
			// null array throws here.
			if(roleIds.Length > 0)
			{
				StartTransaction();
				try
				{
					DSSecurity ds = SecurityDataFacade.GetScheme(schemeId, true, false);
					DSSecurity.CDataAccessScheme scheme = ds.CDataAccessSchemeTable.FindByC_OID(schemeId);
					// Roles of the scheme's domain are loaded once for all ids, not per role.
					DSSecurity dsTemp = SecurityDataFacade.GetRolesForDataDomain(scheme.rDomain, null, true);
					ds.Merge(dsTemp);

					foreach(Guid roleId in roleIds)
					{
						DSSecurity.CRole role = ds.CRoleTable.FindByC_OID(roleId);
						// An existing role-scheme pair is skipped, so repeated or already linked
						// role ids do not create duplicate relation rows.
						DSSecurity.RRole_accessScheme roleRow = ds.RRole_accessSchemeTable.FindByrRolerAccessScheme(roleId,schemeId);
						if (roleRow == null || (!roleRow.rRole.Equals(roleId)))
							SchemeRoleDSF.Create(ds, roleId, schemeId);
					}
					// One audit call covers every relation row added in the loop.
					SecurityDataFacade.AddAuditLogEntryForCreateRelation(ds.RRole_accessSchemeTable, Principal.Identity.Name);

					SecurityDataFacade.CommitChanges(ds);
					CommitTransaction();
				}
				catch(Exception)
				{
					RollbackTransaction();
					throw;
				}
			}
			return true;
		}

		/// <summary>
		/// Assign an OrgUnit to a Category.
		/// </summary>
		/// <param name="ouId">The Id of the OrgUnit (optional)</param>
		/// <param name="orgUnitAlias">The Alias name of the Org Unit.</param>
		/// <param name="domainAlias">The DomainAlias of the Org Unit which it name belongs to.</param>
		/// <param name="catId">Id of the Category (optional).</param>
		/// <param name="categroyAlias">The name of the category (optional.</param>
		/// <returns>True if successfull.</returns>
		public bool AddOrgUnitToCategory(Guid ouId, string orgUnitAlias, string domainAlias, 
			Guid catId, string categroyAlias)
		{
			string stringToBeLogged = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			
			Guid id = ouId;
			Guid categoryId = catId;

			// Guid.Empty means the org unit must be found by alias; an empty id with no alias is
			// rejected.
			if (ouId.Equals(Guid.Empty))
			{
				if (string.IsNullOrEmpty(orgUnitAlias) )
				{
					Exception x = new Exception("Neither OrgUnit id nor OrgUnit Alias provided");
					LogException(stringToBeLogged, "", x, _traceSwitch, true);
        			throw x;
				}
				id = GetOrgUnitId(orgUnitAlias, domainAlias);
			}
			// The alias lookup gives Guid.Empty when no org unit matches; that is reported as an
			// unknown alias.
			if (id.Equals(Guid.Empty))
			{
				Exception x = new Exception
					(string.Format("OrgUnit Alias does not exist: {0}", orgUnitAlias));
				LogException(stringToBeLogged, "", x, _traceSwitch, true);
				throw x;
			}

			// Same resolution for the category: id first, otherwise the alias.
			if (catId.Equals(Guid.Empty))
			{
				if (string.IsNullOrEmpty(categroyAlias) )
				{
					Exception x = new Exception("Neither Category id nor Category Alias provided");
					LogException(stringToBeLogged, "", x, _traceSwitch, true);
					throw x;
				}
				categoryId = GetOrgUnitCategoryId(categroyAlias);
			}
			// Validation failures above are logged and thrown before any transaction is opened, so
			// there is nothing to roll back.
			if (categoryId.Equals(Guid.Empty))
			{
				Exception x = new Exception
					(string.Format("Category Alias does not exist: {0}", categroyAlias));
				LogException(stringToBeLogged, "", x, _traceSwitch, true);
				throw x;
			}


			DSSecurity ds = null;

			StartTransaction();
			try
			{
				ds = SecurityDataFacade.GetOrgUnit(id, null, null, true, false, true);
				DSSecurity.COrgUnit orgUnit = ds.COrgUnitTable.FindByC_OID(id);
				DSSecurity dsTmp = SecurityDataFacade.GetOrgUnitCategory(categoryId, null);

				ds.Merge(dsTmp);
				DSSecurity.COrgUnitCategory category = 
					ds.COrgUnitCategoryTable.FindByC_OID(categoryId);

				// An org unit already in the category is left as is and the call still returns
				// true.
				bool status = 
					SecurityDataFacade.IsOrgUnitInCategory(id, string.Empty, categoryId, string.Empty);

				if (!status)
				{
					// The relation row is created in ds only to produce the audit entry; the
					// stored link is written by AddOrgUnitToCategory on the data facade.
					OrgUnitOrgUnitCategoryDSF.Create(ds, categoryId, id);
					SecurityDataFacade.AddAuditLogEntryForCreateRelation(ds.ROrgUnitCategory_assignedToOUTable, Principal.Identity.Name);
					SecurityDataFacade.AddOrgUnitToCategory(id, null,null, categoryId, null);					
				}
				CommitTransaction();
			}
			catch(Exception e)
			{
				RollbackTransaction();
				LogException(stringToBeLogged, "", e, _traceSwitch, true);
				throw;
			}
			return true;
		}

		/// <summary>
		/// Adds a OrgUnit to a Role.
		/// </summary>
		/// <param name="orgUnitId">The Guid of the OrgUnit (optioanl).</param>
		/// <param name="orgUnitAlias">The Alias of the OrgUnit (optional).</param>
		/// <param name="domainAlias">The DomainAlias of the OrgUnit Alias.</param>
		/// <param name="roleId">The id of the Role</param>
		/// <param name="roleAlias">The name of the Role</param>
		/// <returns>True if successfull.</returns>
		public bool AddOrgUnitToRole(
			Guid orgUnitId, string orgUnitAlias, string domainAlias,
			Guid roleId, string roleAlias)
		{
			string stringToBeLogged = "SecurityManager.AddOrgUnitToRole";

			StartTransaction();
			try
			{
				// An empty id or an empty or null alias is passed as a null array, so the facade
				// receives either the id or the alias of the role, never an empty value.
				SecurityDataFacade.AddOrgUnitToRoles(orgUnitId, orgUnitAlias, domainAlias,
					(roleId != Guid.Empty ? new Guid[1]{roleId} : null),
					(roleAlias != null && roleAlias != string.Empty ? new String[1]{roleAlias} : null));
				CommitTransaction();
			}
			catch(Exception e)
			{
				RollbackTransaction();
				LogException(stringToBeLogged, e.Message, e, _traceSwitch, true);
				throw;
			}
			return true;
		}

		/// <summary>
		/// Adds a DataDomain to a Category.
		/// </summary>
		/// <param name="domainId">The id of the DataDomain.</param>
		/// <param name="domainAlias">The Alias of the DataDomain.</param>
		/// <param name="catId">The id of the category.</param>
		/// <param name="categoryAlias">The alias of the Category.</param>
		/// <returns>True if successfull.</returns>
		public bool AddDataDomainToCategory(Guid domainId, string domainAlias, 
			Guid catId, string categoryAlias)
		{
			string stringToBeLogged = "SecurityManager.AddDataDomainToCategory";

			StartTransaction();
			try
			{
				// Loads the domains already linked to the category, so an existing link can be
				// detected without further queries.
				DSSecurity ds = SecurityDataFacade.GetDataDomainsForCategory(catId, null, true);
				DSSecurity.COrgUnitCategory category = 
					ds.COrgUnitCategoryTable.FindByC_OID(catId);

				DSSecurity.RDataDomain_categories domainCatRow = 
					ds.RDataDomain_categoriesTable.FindByrDomainsrCategories(domainId, catId);

				// Nothing is written when the domain is already linked; the transaction is still
				// committed and true is returned.
				if (domainCatRow == null)
				{
					DSSecurity dsTmp = 
						SecurityDataFacade.GetOrgUnitsForOrgUnitCategory(catId, null, true);
					ds.Merge(dsTmp);
	
					// The domain is loaded with deep set to true.
					dsTmp = SecurityDataFacade.GetDataDomain(domainId, null, 
						true/*deep*/, false);
	
					ds.Merge(dsTmp);
					DSSecurity.CDataDomain domain = 
						ds.CDataDomainTable.FindByC_OID(domainId);

					// An unknown domain id is ignored without an error.
					if (domain != null)
					{
						// A second check after the merges, since the merged data may already
						// contain the relation row.
						DSSecurity.RDataDomain_categories newRow = ds.RDataDomain_categoriesTable.FindByrDomainsrCategories(domainId, catId);
						
						if (newRow == null)
						{
							// Add relation
							DataDomainCategoryDSF.Create(ds, domainId, catId);
							// Add to audit log
							SecurityDataFacade.AddAuditLogEntryForCreateRelation(ds.RDataDomain_categoriesTable, Principal.Identity.Name);
						}
						SecurityDataFacade.CommitChanges(ds);
					}
				}
				CommitTransaction();
			}
			catch(Exception e)
			{
				RollbackTransaction();
				LogException(stringToBeLogged, e.Message, e, _traceSwitch, true);
				throw;
			}
			return true;
		}

		/// <summary>
		/// Add a DataDomain to a OrgUnit.
		/// </summary>
		/// <param name="domainId">The id of the DataDomain.</param>
		/// <param name="dataDomainAlias">The alias of the DataDomain (optional).</param>
		/// <param name="orgUnitId">The id of the OrgUnit.</param>
		/// <param name="orgUnitAlias">The alias of the OrgUnit.</param>
		/// <param name="domainAlias">The DomainAlias for the OrgUnit.</param>
		/// <returns>True if successfull.</returns>
		public bool AddDataDomainToOrgUnit(Guid domainId, string dataDomainAlias, 
			Guid orgUnitId, string orgUnitAlias, string domainAlias)
		{
			string stringToBeLogged = "SecurityManager.AddDataDomainToOrgUnit";
			Guid id = orgUnitId;
			Guid domId = domainId;

			// Guid.Empty means the org unit is resolved by alias; the checks below mirror
			// AddOrgUnitToCategory.
			if (id.Equals(Guid.Empty))
			{
				if (string.IsNullOrEmpty(orgUnitAlias) )
				{
					Exception x = new Exception("Neither OrgUnit id nor OrgUnit Alias provided");
					LogException(stringToBeLogged, "", x, _traceSwitch, true);
					throw x;
				}
				id = GetOrgUnitId(orgUnitAlias, domainAlias);
			}
			if (id.Equals(Guid.Empty))
			{
				Exception x = new Exception
					(string.Format("OrgUnit Alias does not exist: {0}", orgUnitAlias));
				LogException(stringToBeLogged, "", x, _traceSwitch, true);
				throw x;
			}

			// Same resolution for the data domain: id first, otherwise the alias.
			if (domId.Equals(Guid.Empty))
			{
				if (string.IsNullOrEmpty(dataDomainAlias) )
				{
					Exception x = new Exception("Neither Domain id nor Domain Alias provided");
					LogException(stringToBeLogged, "", x, _traceSwitch, true);
					throw x;
				}
				domId = GetDataDomainId(dataDomainAlias);
			}
			if (domId.Equals(Guid.Empty))
			{
				Exception x = new Exception
					(string.Format("Domain Alias does not exist: {0}", dataDomainAlias));
				LogException(stringToBeLogged, "", x, _traceSwitch, true);
				throw x;
			}
			

			StartTransaction();
			try
			{
				DSSecurity ds = 
					SecurityDataFacade.GetDataDomainsForOrgUnit(id, null, null, true);

				DSSecurity.COrgUnit orgUnit = ds.COrgUnitTable.FindByC_OID(id);

				// An existing org unit-domain relation leaves the data unchanged; CommitChanges
				// below then has nothing new to write.
				DSSecurity.ROrgUnit_domains rel = ds.ROrgUnit_domainsTable.FindByrOrgUnitsrDomains(id, domId);

				if (rel == null)
				{
					DSSecurity dsTmp = SecurityDataFacade.GetDataDomain(domId, null, false, false);
					ds.Merge(dsTmp);
					DSSecurity.CDataDomain dom = ds.CDataDomainTable.FindByC_OID(domId);
					// An unknown domain id creates no relation and raises no error.
					if (dom != null)
					{
						// Relation did not exist, create.
						rel = DataDomainOrgUnitDSF.Create(ds, domId, id);

						// Add to audit log
						if (rel != null)
						{
							SecurityDataFacade.AddAuditLogEntryForCreateRelation(ds.ROrgUnit_domainsTable, Principal.Identity.Name);
						}	
					}
				}
				SecurityDataFacade.CommitChanges(ds);
				CommitTransaction();
			}
			catch(Exception e)
			{
				RollbackTransaction();
				LogException(stringToBeLogged, e.Message, e, _traceSwitch, true);
				throw;
			}
			return true;
		}

		/// <summary>
		/// Add a DataDomain to a Group.
		/// </summary>
		/// <param name="domId">The id of the DataDomain.</param>
		/// <param name="dataDomainAlias">The alias of the DataDomain (optional).</param>
		/// <param name="grpId">The id of the Group.</param>
		/// <param name="groupAlias">The name of the group.</param>
		/// <param name="domainAlias">The DomainAlias for the Group.</param>
		/// <param name="inheritsAccess">Set if the Group/OU shoul inherit access from the DataDomain</param>
		/// <returns>True if successfull.</returns>
		public bool AddDataDomainToGroup(
			Guid domId, string dataDomainAlias,
			Guid grpId, string groupAlias, 
			string domainAlias, bool inheritsAccess)
		{
			string stringToBeLogged = "SecurityManager.AddDataDomainToGroup";
			Guid id = domId;
			Guid groupId = grpId;

			// Unlike the org unit variants, empty ids are resolved by alias without checking the
			// result, so an unknown alias reaches the queries below.
			if (id == Guid.Empty)
			{
				id = GetDataDomainId(dataDomainAlias);
			}
			if (groupId == Guid.Empty)
			{
				groupId = GetGroupId(groupAlias, domainAlias);
			}

			StartTransaction();
			try
			{
				DSSecurity ds = 
					SecurityDataFacade.GetDataDomainsForGroup(groupId, null, null, true);

				DSSecurity.CGroup group = 
					ds.CGroupTable.FindByC_OID(groupId);

				DSSecurity.CGroupInDomain addedRelation = DataDomainGroupDSF.FindByrDomainrGroup(ds, id, groupId);

				// Nothing is added when the group is already in the domain or the group was not
				// found.
				if (addedRelation == null && group != null)
				{
					DSSecurity dsTmp = 
						SecurityDataFacade.GetDataDomain(id, null, false, false);

					ds.Merge(dsTmp);
					DSSecurity.CDataDomain dom = 
						ds.CDataDomainTable.FindByC_OID(id);

					if (dom != null)
					{
						// The audit entry is taken from the relation row looked up again after
						// creation.
						if (AddDataDomainToGroupInternal(ds, id, groupId, inheritsAccess))
						{
							DSSecurity.CGroupInDomain addedGroupInDomain = 
								DataDomainGroupDSF.FindByrDomainrGroup(ds, id, groupId);
							SecurityDataFacade.AddAuditLogEntryForCreateObject(addedGroupInDomain);
						}
					}
				}
				SecurityDataFacade.CommitChanges(ds);
				CommitTransaction();
			}
			catch(Exception e)
			{
				RollbackTransaction();
				LogException(stringToBeLogged, e.Message, e, _traceSwitch, true);
				throw;
			}
			return true;
		}

		private bool AddDataDomainToGroupInternal(DSSecurity ds, Guid domainId, Guid groupId,
			bool inheritsAccess)
		{
			// Creates the group-in-domain row in ds, recording the current principal's name.
			DSSecurity.CGroupInDomain cg = DataDomainGroupDSF.Create(ds, Principal.Identity.Name, domainId, groupId, inheritsAccess);
			
			// With inheritance on, the schemes that the group's org unit has in this domain are
			// merged into ds, so they are part of the same commit as the new row.
			if (inheritsAccess)
			{
				DSSecurity.CGroup group = ds.CGroupTable.FindByC_OID(groupId);
				Guid ouId = group.rInOU;

				DSSecurity dsTemp = 
					SecurityDataFacade.GetSchemesForOrgUnit(ouId, null, null, domainId, null, true, false);

				ds.Merge(dsTemp);

				DSSecurity.COrgUnit ou = 
					ds.COrgUnitTable.FindByC_OID(ouId);
			}

			// Always true; the caller treats a false result as nothing to audit.
			return true;
		}

		/// <summary>
		/// Add a DataDomain to a Role.
		/// </summary>
		/// <param name="domainId">The id of the DataDomain.</param>
		/// <param name="domainAlias">The alias of the DataDomain (optional).</param>
		/// <param name="roleId">The id of the Role.</param>
		/// <param name="roleAlias">The name of the role.</param>
		/// <returns>True if successfull.</returns>
		public bool AddDataDomainToRole(
			Guid domainId, string domainAlias, 
			Guid roleId, string roleAlias)
		{
			string stringToBeLogged = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;

			StartTransaction();
			try
			{
				DSSecurity ds = 
					SecurityDataFacade.GetDataDomain(domainId, null, false, false);
				DSSecurity.CDataDomain domain = 
					ds.CDataDomainTable.FindByC_OID(domainId);

				DSSecurity dsTmp = 
					SecurityDataFacade.GetRole(roleId, null);

				ds.Merge(dsTmp);
				DSSecurity.CRole role = ds.CRoleTable.FindByC_OID(roleId);

				// No check for an existing role-domain link here, unlike the other relation
				// methods.
				DataDomainRoleDSF.Create(ds, domainId, roleId);

				// Audit and commit run in the same transaction as the create, so a failed audit
				// entry also drops the relation.
				SecurityDataFacade.AddAuditLogEntryForCreateRelation(ds.RRole_inDomainTable, Principal.Identity.Name);
				SecurityDataFacade.CommitChanges(ds);
				CommitTransaction();
			}
			catch(Exception e)
			{
				RollbackTransaction();
				LogException(stringToBeLogged, "", e, _traceSwitch, true);
				throw;
			}
			return true;
		}
	}
}
