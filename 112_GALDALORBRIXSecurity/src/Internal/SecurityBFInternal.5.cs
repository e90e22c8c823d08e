/*
 * Adds and removes links between security objects: users, groups, roles, org units, categories,
 * data domains, services and data access schemes. Most methods follow one sequence:
 * StartTransaction, load a DSSecurity dataset through SecurityDataFacade, Merge related datasets
 * into it, create or delete relation rows through a *DSF helper, record an audit entry, call
 * CommitChanges and then CommitTransaction. On any exception the method calls RollbackTransaction,
 * usually logs with LogException, and rethrows. Some methods instead pass the whole change to one
 * SecurityDataFacade call and only supply the transaction around it. The plural methods
 * AddGroupToRoles and RemoveGroupFromRoles call their singular forms inside their own transaction.
 */
using System;
using System.Data.OleDb;
using System.Collections;
using System.Reflection;
using System.Collections.Specialized;
using System.Security.Principal;
using GALDALOR.BRIX.Security.Internal.DA;

namespace GALDALOR.BRIX.Security.Internal
{
	/// <summary>
	/// Business Facade that handles access control functionalities
	/// such as it handles all transaction handling etc.
	/// <P>METode=PC</P>
	/// </summary>
	public partial class SecurityBFInternal : BusinessFacadeBase, ISecurity
	{
        //-------------------------------------------------------------
        //  PUBLIC INTERFACE OF SECURITY MANAGER (BUSINESS FACADE)
        //  Note that the common interface of ALL/MOST of the methods
        //  is in order that the object optionally creates a new/own
        //  transaction and then performs its job.
        //  For transaction handling however the object will check
        //  whether its transaction has already been set/started or not
        //-------------------------------------------------------------
        #region PUBLIC INTERFACE

        public bool AddDataDomainToRoles(Guid domainId, String domainAlias, Guid[] roleIds, String[] roleAliases)
		{
		    // Builds the log context from reflection as the declaring type's full name, a dot and
		    // the method name, so it names the method even if the method is renamed.
		    string strCM = MethodInfo.GetCurrentMethod().DeclaringType + "." + MethodInfo.GetCurrentMethod().Name;
			// An empty roleIds array skips the transaction and returns true. A null array throws
			// before any transaction is started.
			if(roleIds.Length > 0)
            {
                StartTransaction();
                        
                try
                {
                    // All roles are merged into this one dataset, so a single CommitChanges writes
                    // every new relation row together.
                    DSSecurity ds = SecurityDataFacade.GetDataDomain(domainId, null, false, false);
                    DSSecurity.CDataDomain parentRow = ds.CDataDomainTable.FindByC_OID(domainId);

                    foreach (Guid roleId in roleIds)
                    {
                        DSSecurity dsRole = SecurityDataFacade.GetRole(roleId, null);
                        ds.Merge(dsRole);

                        DSSecurity.CRole rParent = ds.CRoleTable.FindByC_OID(roleId);
                        // Adds one relation row to ds for each role id in the array.
                        DataDomainRoleDSF.Create(ds, domainId, roleId);
                    }

                    // Called after the loop, when the relation table holds every row created in
                    // it. The audit entry is attributed to the current Principal's identity name.
                    SecurityDataFacade.AddAuditLogEntryForCreateRelation(ds.RRole_inDomainTable, Principal.Identity.Name);
                    // The dataset changes are written first and the transaction is committed after
                    // them, so both fall inside the same transaction.
                    SecurityDataFacade.CommitChanges(ds);
                    CommitTransaction();
                }
                catch (Exception ex)
                {
                    // Rolls back before logging. The bare throw then rethrows the original
                    // exception with its stack trace, so the caller sees the real failure.
                    RollbackTransaction();
                    LogException(strCM, "", ex, _traceSwitch, true);
                    throw;
                }
            }
			return true;
		}

		/// <summary>
		/// Only supplies transaction and logging; SecurityDataFacade.AddOrgUnitToRoles resolves the
		/// ids and aliases and makes the change.
		/// </summary>
		public bool AddOrgUnitToRoles(Guid orgUnitId, String orgUnitAlias, String domainAlias, Guid[] roleIds, String[] roleAliases)
		{
			string strCMN = "SecurityManager.AddOrgUnitToRoles";
			StartTransaction();
			try
			{
				SecurityDataFacade.AddOrgUnitToRoles(orgUnitId, orgUnitAlias, domainAlias, roleIds, roleAliases);
				CommitTransaction();
			}
			catch(Exception ex)
			{
				RollbackTransaction();
				LogException(strCMN, ex.Message, ex, _traceSwitch, true);
				throw;
			}
			return true;
		}

		public bool AddUserToGroup(Guid userId, Guid groupId)
		{
			string strCMN = "SecurityManager.AddUserToGroup";
			String msg = String.Empty;
			
			StartTransaction();
						
			try
			{
				// Typed-dataset FindBy methods return null when no row matches, so an unknown user
				// or group id fails with a NullReferenceException on rInOU. That failure is rolled
				// back like any other.
				DSSecurity ds = SecurityDataFacade.GetUser(userId, null, null, null, null, false);
				DSSecurity.CUser userRow = ds.CUserTable.FindByC_OID(userId);
				Guid userOUId = userRow.rInOU;

				DSSecurity dsGrp = SecurityDataFacade.GetGroup(groupId, null, null, false);
				DSSecurity.CGroup grpRow = dsGrp.CGroupTable.FindByC_OID(groupId);
				Guid groupOUId = grpRow.rInOU;
				// A user may join only a group in its own org unit. A mismatch throws
				// InvalidOperationException, which the catch rolls back, logs and rethrows.
				if(groupOUId!=userOUId)
					throw new InvalidOperationException("The group does not belong to the same Org. Unit as the user");

				// The group is merged only after the org-unit check has passed. The new relation
				// row then lives in the same dataset as the user.
				ds.Merge(dsGrp);
				
				GroupUserDSF.Create(ds, groupId, userId);
				SecurityDataFacade.AddAuditLogEntryForCreateRelation(ds.RGroup_hasUserTable, Principal.Identity.Name);
				SecurityDataFacade.CommitChanges(ds);
				CommitTransaction();
			}
			catch(Exception ex)
			{
				RollbackTransaction();
				LogException(strCMN, ex.Message, ex, _traceSwitch, true);
				throw;
			}

			return true;
		}

		public bool AddUserToGroups(Guid userId, Guid[] groupIds)
		{
			string strCMN = "SecurityManager.AddUserToGroups";
			StringCollection grpAliases=new StringCollection();			
			String msg = String.Empty;
			
			StartTransaction();
						
			try
			{
				// Every group is merged into this single user dataset, and it is committed only
				// after the loop. If any group fails the org-unit check, no link from the batch is
				// written.
				DSSecurity ds = SecurityDataFacade.GetUser(userId, null, null, null, null, false);
				DSSecurity.CUser userRow = ds.CUserTable.FindByC_OID(userId);

				DSSecurity.COrgUnit userOURow = userRow.rCInOU;
				
				foreach(Guid groupId in groupIds)
				{
					DSSecurity dsGrp = SecurityDataFacade.GetGroup(groupId, null, null, false);
					ds.Merge(dsGrp);
				
					DSSecurity.CGroup grpRow = ds.CGroupTable.FindByC_OID(groupId);

					// Compares each group's org unit with the user's, so the first mismatching
					// group aborts the whole call. An empty groupIds array still writes the audit
					// call and commits the unchanged dataset.
					if(grpRow.rInOU!=userRow.rInOU)
						throw new InvalidOperationException("The group does not belong to the same Org. Unit as the user");


					GroupUserDSF.Create(ds, groupId, userId);
					DSSecurity.COrgUnit grpOURow = grpRow.rCInOU;				
				}
				SecurityDataFacade.AddAuditLogEntryForCreateRelation(ds.RGroup_hasUserTable, Principal.Identity.Name);
				SecurityDataFacade.CommitChanges(ds);
				CommitTransaction();
			}
			catch(Exception ex)
			{
				RollbackTransaction();
				LogException(strCMN, ex.Message, ex, _traceSwitch, true);
				throw;
			}

			return true;
		}

		public bool AddGroupToRole(Guid groupId, Guid roleId)
		{
			string strCM = MethodInfo.GetCurrentMethod().DeclaringType + "." + MethodInfo.GetCurrentMethod().Name;
			StartTransaction();

			try
			{				
				// Loads the roles already linked to the group. Finding roleId here means the link
				// exists, so nothing is written, but the transaction is still committed and true
				// is returned.
				DSSecurity ds = SecurityDataFacade.GetRolesForGroup(groupId, null, null, false);
				DSSecurity.CRole role = ds.CRoleTable.FindByC_OID(roleId);
				
				if(role == null)
				{
					// The new link is built in a freshly loaded group dataset with the role merged
					// in, not in ds. CommitChanges is therefore given dsGroup.
					DSSecurity dsGroup = SecurityDataFacade.GetGroup(groupId, null, null, false);
					DSSecurity.CGroup grp = dsGroup.CGroupTable.FindByC_OID(groupId);				
					DSSecurity.COrgUnit grpOURow = grp.rCInOU;
                    
					DSSecurity dsRole = SecurityDataFacade.GetRole(roleId, null);
					dsGroup.Merge(dsRole);
					DSSecurity.CRole rRow = dsGroup.CRoleTable.FindByC_OID(roleId);
					
					RoleGroupDSF.Create(dsGroup, roleId, groupId);
					SecurityDataFacade.AddAuditLogEntryForCreateRelation(dsGroup.RRole_forGroupTable, Principal.Identity.Name);
					SecurityDataFacade.CommitChanges(dsGroup);
				}
				
				CommitTransaction();
			}
			catch(Exception ex)
			{
				RollbackTransaction();
				LogException(strCM, "", ex, _traceSwitch, true);
				throw;
			}
			return true;
		}

		/// <summary>
		/// Works inside a dataset and transaction owned by the caller. It neither starts nor
		/// commits anything, so the caller must call CommitChanges on ds for the new row to be
		/// written.
		/// </summary>
		private void AddGroupToRoleInternal(DSSecurity ds, Guid groupId, Guid roleId)
		{
			// Merging the group's role links into ds makes rRHasRoleSet below return the group's
			// role relations.
			DSSecurity ds_RInternal = SecurityDataFacade.GetRolesForGroup(groupId, null, null, true);
			ds.Merge(ds_RInternal);
			
			DSSecurity.CGroup grp = ds.CGroupTable.FindByC_OID(groupId);
			// If the group is not in ds even after the merge, the method returns without creating
			// anything.
			if(grp != null)
			{
				DSSecurity.CRole role = null;
					
				// Looks for an existing link to roleId. For example, with links to roles A and B,
				// a request for B sets role and skips creation, while a request for C creates one
				// relation row and one audit entry.
				foreach(DSSecurity.RRole_forGroup rr in grp.rRHasRoleSet())
				{
					if(rr.rHasRole.Equals(roleId))
					{
						role = rr.rCHasRole;
						break;
					}
				}
				
				if(role == null)
				{
					RoleGroupDSF.Create(ds, roleId, groupId);
					SecurityDataFacade.AddAuditLogEntryForCreateRelation(ds.RRole_forGroupTable, Principal.Identity.Name);
				}
			}
		}
		
		public bool AddGroupToRoles(Guid groupId, Guid[] roleIds)
		{
			string strCM = MethodInfo.GetCurrentMethod().DeclaringType + "." + MethodInfo.GetCurrentMethod().Name;
			// An empty array returns true without opening a transaction.
			if(roleIds.Length == 0)
				return true;

			StartTransaction();

			try
			{
				// Each AddGroupToRole call runs its own Start/Commit pair nested inside the
				// transaction started here. A failure logs once in AddGroupToRole and again here
				// before rethrowing, and the outer rollback covers the roles that were added
				// before it.
				foreach(Guid rId in roleIds)
				{
					AddGroupToRole(groupId, rId);
				}
				
				CommitTransaction();
			}
			catch(Exception ex)
			{
				RollbackTransaction();
				LogException(strCM, "", ex, _traceSwitch, true);
				throw;
			}

			return true;
		}

		public bool AddRoleToCategory(Guid roleId, String roleAlias, Guid categoryId, String categoryAlias)
		{
			string strCM = MethodInfo.GetCurrentMethod().DeclaringType + "." + MethodInfo.GetCurrentMethod().Name;
			StartTransaction();

			try
			{							
				Guid rId = roleId;
				Guid ocId = categoryId;
							
				// Guid.Empty means the id was not given, so the alias is resolved instead. A
				// non-empty id makes the matching alias parameter unused.
				if(rId.Equals(Guid.Empty))
				{
					rId = SecurityDataFacade.GetRoleId(roleAlias);
				}
				if(ocId.Equals(Guid.Empty))
				{
					ocId = SecurityDataFacade.GetOrgUnitCategoryId(categoryAlias);
                }
					
				DSSecurity ds_R = SecurityDataFacade.GetRole(rId, null);
				DSSecurity.CRole r = ds_R.CRoleTable.FindByC_OID(rId);
					
				// Merges the category's role links into the role dataset, so the relation lookup
				// below sees existing links from either side.
				DSSecurity ds = SecurityDataFacade.GetRolesForOrgUnitCategory(ocId, null, true);
				ds_R.Merge(ds);
					
				DSSecurity.COrgUnitCategory oc = ds_R.COrgUnitCategoryTable.FindByC_OID(ocId);
                                
				bool create = false;
				// The lookup takes the role id first and the category id second. A null result
				// means the role is not yet in the category.
				DSSecurity.RRole_inCategory relRow = ds_R.RRole_inCategoryTable.FindByrRolesrInCategory(rId, ocId);
					
				if(relRow == null)
				{
					RoleOrgUnitCategoryDSF.Create(ds_R, rId, ocId);
					SecurityDataFacade.AddAuditLogEntryForCreateRelation(ds_R.RRole_inCategoryTable, Principal.Identity.Name);
					create = true;
				}
				// create is true only when a new relation row was added just above, so
				// AddRolesToCategory runs only for a link that did not exist before.
				if(create)
					SecurityDataFacade.AddRolesToCategory(ocId, null, new Guid[] {rId}, null);

				CommitTransaction();
			}
			catch(Exception ex)
			{
				RollbackTransaction();
				LogException(strCM, "", ex, _traceSwitch, true);
				throw;
			}
			return true;
		}

        public bool AddRoleToService(Guid roleId, Guid serviceId)
        {
            string strCM = MethodInfo.GetCurrentMethod().DeclaringType + "." + MethodInfo.GetCurrentMethod().Name;
            StartTransaction();

            try
            {
                DSSecurity dsRole = SecurityDataFacade.GetRole(roleId, null);
                DSSecurity.CRole rRow = dsRole.CRoleTable.FindByC_OID(roleId);
                DSSecurity dsService = SecurityDataFacade.GetService(serviceId, null);
                // Merging the service into the role dataset lets the relation lookup and the new
                // row share one dataset and one commit.
                dsRole.Merge(dsService);
                DSSecurity.CService serviceRow = dsRole.CServiceTable.FindByC_OID(serviceId);

                DSSecurity.RService_hasRole row = dsRole.RService_hasRoleTable.FindByrHasServicerHasRole(serviceId, roleId);
                // The relation row and its audit entry are created only when no link exists.
                // CommitChanges runs in both cases, which makes an existing link a successful
                // no-op.
                if(row == null)
                {
                    ServiceRoleDSF.Create(dsRole, serviceId, roleId);
                    SecurityDataFacade.AddAuditLogEntryForCreateRelation(dsRole.RService_hasRoleTable, Principal.Identity.Name);
                }

                SecurityDataFacade.CommitChanges(dsRole);
                CommitTransaction();
            }
            catch (Exception ex)
            {
                RollbackTransaction();
                LogException(strCM, "", ex, _traceSwitch, true);
                throw;
            }
            return true;
        }

        public bool AddRoleToServices(Guid roleId, Guid[] serviceIds)
        {
            string strCMN = "SecurityManager.AddRoleToServices";           

            StartTransaction();		
			
            try
            {
                DSSecurity dsRole = SecurityDataFacade.GetRole(roleId, null);
                DSSecurity.CRole rRow = dsRole.CRoleTable.FindByC_OID(roleId);

                string sAliases = string.Empty;
                // Each service is merged and checked separately. For example, with serviceIds {A,
                // B} where A is already linked, only a B relation row is created.
                foreach(Guid serviceId in serviceIds)
                {
                    DSSecurity dsService = SecurityDataFacade.GetService(serviceId, null);
                    dsRole.Merge(dsService);
                    DSSecurity.CService serviceRow = dsRole.CServiceTable.FindByC_OID(serviceId);

                    DSSecurity.RService_hasRole row = dsRole.RService_hasRoleTable.FindByrHasServicerHasRole(serviceId, roleId);
                    if(row == null)
                    {
                        ServiceRoleDSF.Create(dsRole, serviceId, roleId);
                    }                    
                }

                // A single audit call covers the whole relation table after the loop, instead of
                // one call per service as in AddRoleToService.
                SecurityDataFacade.AddAuditLogEntryForCreateRelation(dsRole.RService_hasRoleTable, Principal.Identity.Name);
                SecurityDataFacade.CommitChanges(dsRole);
                CommitTransaction();
            }
            catch(Exception ex)
            {
                RollbackTransaction();
                LogException(strCMN, ex.Message, ex, _traceSwitch, true);
                throw;
            }

            return true;
        }

        public bool RemoveDataDomainFromOrgUnit(Guid domainId, String dataDomainAlias, Guid orgUnitId, String orgUnitAlias, String domainAlias)
        {
            string strCMN = "SecurityManager.RemoveDataDomainFromOrgUnit";
            bool recalc = false;
            Guid ouId = orgUnitId;
            Guid dataDomId = domainId;

            // An id, or failing that an alias, must be supplied for the org unit and for the
            // domain. These checks run before StartTransaction, so their exceptions are logged and
            // thrown with nothing to roll back.
            if(ouId.Equals(Guid.Empty))
            {
                if(String.IsNullOrEmpty(orgUnitAlias))
                {					
                    Exception e = new Exception("Neither OrgUnit id nor OrgUnit Alias provided");
                    LogException(strCMN, "", e, _traceSwitch, true);
                    throw e;
                }
                ouId = GetOrgUnitId(orgUnitAlias, domainAlias);
            }
            // Catches an alias that resolved to Guid.Empty. For example, orgUnitId empty with an
            // alias that no org unit has leads to the "does not exist" exception.
            if(ouId.Equals(Guid.Empty))
            {
                Exception e = new Exception(String.Format("OrgUnit Alias does not exist: {0}", orgUnitAlias));
                LogException(strCMN, "", e, _traceSwitch, true);
                throw e;
            }
            if(dataDomId.Equals(Guid.Empty))
            {
                if(String.IsNullOrEmpty(dataDomainAlias))
                {
                    Exception e = new Exception("Neither Domain id nor Domain Alias provided");
                    LogException(strCMN, "", e, _traceSwitch, true);
                    throw e;
                }
                dataDomId = GetDataDomainId(dataDomainAlias);
            }
            if(dataDomId.Equals(Guid.Empty))
            {
                Exception e = new Exception(String.Format("Domain Alias does not exist: {0}", dataDomainAlias));
                LogException(strCMN, "", e, _traceSwitch, true);
                throw e;
            }

            StartTransaction();

            try
            {
                // Loads the org unit's domains. The link is removed only if both the domain row
                // and the org unit row appear in this dataset; otherwise the unchanged dataset is
                // committed and recalc stays false.
                DSSecurity ds = SecurityDataFacade.GetDataDomainsForOrgUnit(ouId, null, null, true);

                DSSecurity.CDataDomain domRow = ds.CDataDomainTable.FindByC_OID(dataDomId);
                DSSecurity.COrgUnit ouRow = ds.COrgUnitTable.FindByC_OID(ouId);

                if(domRow != null && ouRow != null)
                {
                    recalc = true;
					
                    // Limits the schemes to those of this org unit in this data domain, and passes
                    // each one to DeleteScheme before the link itself is removed.
                    DSSecurity dsSchemesToBeDeleted = SecurityDataFacade.GetSchemesForOrgUnit(ouId, null, null, dataDomId, null, false, false);
                    ds.Merge(dsSchemesToBeDeleted);
                    foreach(DSSecurity.CDataAccessScheme dasRow in dsSchemesToBeDeleted.CDataAccessSchemeTable)
                    {
                        DeleteScheme(dasRow.C_OID);							
                    }

                    // The audit entry is recorded before the relation rows are deleted from ds.
                    SecurityDataFacade.AddAuditLogEntryForDeleteRelation(ds.ROrgUnit_domainsTable, Principal.Identity.Name);
                    DataDomainOrgUnitDSF.Delete(ds, dataDomId, ouId);
                }

                SecurityDataFacade.CommitChanges(ds);
                CommitTransaction();
            }
            catch(Exception e)
            {
                RollbackTransaction();
                throw;
            }
			
            // Runs after CommitTransaction and only when a link was removed, so this
            // inherited-domain cleanup for the org unit's groups lies outside the rollback above.
            if(recalc)
                SecurityDataFacade.RemoveInheritedDataDomainForOUFromGroups(dataDomId, null, ouId, null, null);					            

            return true;
        }		

		public bool RemoveDataDomainFromRoles(Guid domainId, Guid[] roleIds)
		{
			StartTransaction();
			try
			{
				// The removal is done entirely by SecurityDataFacade. This method only adds the
				// transaction, and a failure is rolled back and rethrown without being logged
				// here.
				SecurityDataFacade.RemoveRolesFromDataDomain(domainId, null, roleIds, null);
				CommitTransaction();
			}
			catch(Exception e)
			{
				RollbackTransaction();
				throw;
			}
			return true;			
		}

		public bool RemoveDataDomainFromRole(Guid domainId, Guid roleId)
		{
			StartTransaction();
			try
			{
				// Wraps the single role id in a one-element array so the same data-facade call
				// serves both the singular and the plural method.
				SecurityDataFacade.RemoveRolesFromDataDomain(domainId, null, new Guid[] {roleId}, null);
				CommitTransaction();
			}
			catch(Exception e)
			{
				RollbackTransaction();
				throw;
			}
			return true;			
		}

		public bool RemoveDataDomainFromGroup(Guid domainId, Guid groupId)
		{			
			StartTransaction();
			try
			{
				// Loads the group's domains and merges in the group's schemes for this domain
				// only, so one commit covers both the scheme deletions and the link removal.
				DSSecurity ds = SecurityDataFacade.GetDataDomainsForGroup(groupId, null, null, true);
				DSSecurity dsSchemesToBeDeleted = SecurityDataFacade.GetSchemesForGroup(groupId, null, null, domainId, null  ,false, false);
				ds.Merge(dsSchemesToBeDeleted);

				// domRow holds the group row. The link row is looked up only when both the group
				// and the domain are present.
				DSSecurity.CGroup domRow = ds.CGroupTable.FindByC_OID(groupId);
				DSSecurity.CDataDomain ddRow = ds.CDataDomainTable.FindByC_OID(domainId);

				if(ddRow != null && domRow != null)
				{
					DSSecurity.CGroupInDomain oudomRow = DataDomainGroupDSF.FindByrDomainrGroup(ds, domainId, groupId);
					if(oudomRow != null)
					{
						// Calls DeleteScheme for every scheme row ds holds after the merge.
						foreach(DSSecurity.CDataAccessScheme dasRow in ds.CDataAccessSchemeTable)
						{
							DeleteScheme(dasRow.C_OID);							
						}

                        SecurityDataFacade.AddAuditLogEntryForDeleteObject(ds.CGroupInDomainTable, Principal.Identity.Name);
                        // The group-domain link is its own object row, so it is deleted by its
                        // C_OID, and the audit uses the delete-object form rather than the
                        // delete-relation form.
                        DataDomainGroupDSF.Delete(ds, oudomRow.C_OID);
					}
				}

				SecurityDataFacade.CommitChanges(ds);
				CommitTransaction();
			}
			catch(Exception e)
			{
				RollbackTransaction();
				throw;
			}			
            return true;
		}

		public bool RemoveSchemeFromCategory(Guid schemeId, Guid catId)
		{
			StartTransaction();
			try
			{
				// Guid.Empty as the domain argument is used here when loading the category's
				// schemes.
				DSSecurity ds = SecurityDataFacade.GetSchemesForCategory(catId, null, Guid.Empty, null, false, false);

				DSSecurity.CDataAccessScheme dasRow = ds.CDataAccessSchemeTable.FindByC_OID(schemeId);
				DSSecurity.COrgUnitCategory oucRow = ds.COrgUnitCategoryTable.FindByC_OID(catId);

				if(dasRow!= null)
				{
					ArrayList roleIds = new ArrayList();
					foreach(DSSecurity.RRole_accessScheme rrRow in dasRow.rRRoleSet())
					{
						roleIds.Add(rrRow.rRole);
					}
					Guid[] roleIdArray = roleIds.ToArray(typeof(Guid)) as Guid[];
					// Detaches the scheme by setting its category reference to DBNull. The scheme
					// row itself stays and is written back in its changed form.
					dasRow.SetrCategoryNull();
				}

				SecurityDataFacade.CommitChanges(ds);
				CommitTransaction();
			}
			catch(Exception e)
			{
				RollbackTransaction();
				throw;
			}
			
            return true;		
		}

		public bool RemoveSchemeFromOrgUnit(Guid schemeId, Guid ouId)
		{
			StartTransaction();
			try
			{
				DSSecurity ds = SecurityDataFacade.GetSchemesForOrgUnit(ouId, null, null, Guid.Empty, null, false, false);

				DSSecurity.CDataAccessScheme dasRow = ds.CDataAccessSchemeTable.FindByC_OID(schemeId);
				DSSecurity.COrgUnit oudomRow = ds.COrgUnitTable.FindByC_OID(ouId);
				// The org-unit reference is cleared only when both the scheme and the org unit are
				// in the loaded dataset.
				if(oudomRow != null && dasRow != null)
				{
					dasRow.SetrOrgUnitNull();
				}

				SecurityDataFacade.CommitChanges(ds);
				CommitTransaction();
			}
			catch(Exception e)
			{
				RollbackTransaction();
				throw;
			}			
			return true;
		}

		public bool RemoveSchemeFromGroup(Guid schemeId, Guid groupId)
		{
			StartTransaction();
			try
			{
				DSSecurity ds = SecurityDataFacade.GetSchemesForGroup(groupId, null, null, Guid.Empty, null, false, false);

				DSSecurity.CDataAccessScheme dasRow = ds.CDataAccessSchemeTable.FindByC_OID(schemeId);
				// Only the scheme row is checked here, and its group reference is cleared if it is
				// found.
				if(dasRow!= null)
				{
					dasRow.SetrGroupNull();
				}

				SecurityDataFacade.CommitChanges(ds);
				CommitTransaction();
			}
			catch(Exception e)
			{
				RollbackTransaction();
				throw;
			}			
            return true;
		}

		public bool RemoveSchemeFromRole(Guid schemeId, Guid roleId)
		{
			StartTransaction();
			try
			{
				// Loads the roles linked to the scheme. If roleId is not among them, nothing
				// changes and the empty commit still succeeds.
				DSSecurity ds = SecurityDataFacade.GetRolesForScheme(schemeId, true);
				DSSecurity.CRole role = ds.CRoleTable.FindByC_OID(roleId);
				if(role != null)
				{					
					SecurityDataFacade.AddAuditLogEntryForDeleteRelation(ds.RRole_accessSchemeTable, Principal.Identity.Name);
					SchemeRoleDSF.Delete(ds, roleId, schemeId);
				}

				SecurityDataFacade.CommitChanges(ds);
				CommitTransaction();
			}
			catch(Exception e)
			{
				RollbackTransaction();
				throw;
			}			
			return true;
		}

		public bool RemoveSchemeFromRoles(Guid schemeId, Guid[] roleIds)
		{
            // An empty roleIds array skips the transaction entirely.
            if(roleIds.Length > 0)
            {
                StartTransaction();
                try
                {
                    DSSecurity ds = SecurityDataFacade.GetRolesForScheme(schemeId, true);
                    // One audit call is made before the loop, and SchemeRoleDSF.Delete is then
                    // called for each role id.
                    SecurityDataFacade.AddAuditLogEntryForDeleteRelation(ds.RRole_accessSchemeTable, Principal.Identity.Name);
                    foreach(Guid rId in roleIds)
                    {    
                        SchemeRoleDSF.Delete(ds, rId, schemeId);
                    }

                    SecurityDataFacade.CommitChanges(ds);
                    CommitTransaction();
                }
                catch(Exception e)
                {
                    RollbackTransaction();
                    throw;
                }
            }
            return true;
		}

        public bool RemoveDataDomainFromCategory(Guid domainId, String domainAlias, Guid categoryId, String categoryAlias)
        {
            string strCM = MethodInfo.GetCurrentMethod().DeclaringType + "." + MethodInfo.GetCurrentMethod().Name;
            Guid dId = domainId;
            Guid dcId = categoryId;

            StartTransaction();

            try
            {
                // Ids are resolved from aliases inside the try, so a failed lookup is rolled back
                // and logged like any other error.
                if(dId == Guid.Empty)
                    dId = SecurityDataFacade.GetDataDomainId(domainAlias);
                if(dcId == Guid.Empty)
                    dcId = SecurityDataFacade.GetOrgUnitCategoryId(categoryAlias);

                DSSecurity ds = SecurityDataFacade.GetDataDomainsForCategory(dcId, null, false);
                DSSecurity.CDataDomain dRow = ds.CDataDomainTable.FindByC_OID(dId);

                // Removal is delegated only if the domain is currently in the category; otherwise
                // the call commits without changes.
                if(dRow != null)
                    SecurityDataFacade.RemoveDataDomainFromCategory(dId, null, dcId, null);

                CommitTransaction();
            }
            catch(Exception e)
            {
                RollbackTransaction();
                LogException(strCM, "", e, _traceSwitch, true);
                throw;
            }
            return true;
        }

        public bool RemoveOrgUnitFromRole(Guid orgUnitId, String orgUnitAlias, String domainAlias, Guid roleId, String roleAlias)
        {
            string strCMN = "SecurityManager.RemoveOrgUnitFromRole";
			
            StartTransaction();
			
            try
            {
                Guid ouId = orgUnitId;
                // Turns the single optional id and alias into the array form the data facade
                // expects: Guid.Empty gives a null id array, and a null or empty alias gives a
                // null alias array. For example, roleId empty and roleAlias "R1" give roleIds null
                // and rAliases {"R1"}.
                Guid[] roleIds = (roleId == Guid.Empty) ? null : new Guid[] {roleId};
                String[] rAliases = (roleAlias == null  || roleAlias == String.Empty) ? null : new String[] {roleAlias};

                SecurityDataFacade.RemoveOrgUnitFromRoles(ouId, orgUnitAlias, domainAlias, roleIds, rAliases);
                CommitTransaction();
            }
            catch(Exception e)
            {
                RollbackTransaction();
                LogException(strCMN, e.Message, e, _traceSwitch, true);
                throw;
            }

            return true;
        }

        public bool RemoveOrgUnitFromRoles(Guid orgUnitId, String orgUnitAlias, String domainAlias, Guid[] roleIds, String[] roleAliases)
        {
            string strCMN = "SecurityManager.RemoveOrgUnitFromRoles";
			
            StartTransaction();
			
            try
            {
                SecurityDataFacade.RemoveOrgUnitFromRoles(orgUnitId, orgUnitAlias, domainAlias, roleIds, roleAliases);
                CommitTransaction();
            }
            catch(Exception e)
            {
                RollbackTransaction();
                LogException(strCMN, e.Message, e, _traceSwitch, true);
                throw;
            }
            return true;
        }

        public bool RemoveUserFromGroup(Guid userId, Guid groupId)
        {
            string strCM = "SecurityBF.RemoveUserFromGroup";
            string msg=String.Empty;
            bool removed=false;
						
            StartTransaction();
			
            try
            {
                // The user is loaded with the flag set to true, and the group is then looked up in
                // that same dataset.
                DSSecurity ds = SecurityDataFacade.GetUser(userId, null, null, null, null, true);

                DSSecurity.CUser userRow = ds.CUserTable.FindByC_OID(userId);

                DSSecurity.CGroup grpRow = ds.CGroupTable.FindByC_OID(groupId);
                // If the group is not in the user's dataset, there is no link to remove and the
                // call still reports success. CommitChanges runs only when a link was deleted.
                if(grpRow!= null)
                {
                    GroupUserDSF.Delete(ds, groupId, userId);
                    removed=true;

                    SecurityDataFacade.CommitChanges(ds);
                }
                else
                {
                    removed=true;
                }
				
                CommitTransaction();
            }
            catch(Exception e)
            {
                // The exception is logged and not rethrown. After a rollback, removed is
                // false, so callers must check the
                // return value instead of relying on an exception.
                removed=false;
                RollbackTransaction();
                LogException(strCM, "WARNING. Group: " + msg, e, _traceSwitch, true);
            }
            return removed;
        }

        public bool RemoveUserFromGroups(Guid userId, Guid[] groupIds)
        {
            string strCMN = "SecurityManager.RemoveUserFromGroups";

            StartTransaction();
            try
            {
                // The audit call is made once before the deletes. Every group id in the array is
                // then passed to GroupUserDSF.Delete against the same user dataset.
                DSSecurity ds = SecurityDataFacade.GetUser(userId, null, null, null, null, true);
                SecurityDataFacade.AddAuditLogEntryForDeleteRelation(ds.RGroup_hasUserTable, Principal.Identity.Name);
				
                foreach(Guid gId in groupIds)
                {
                    GroupUserDSF.Delete(ds, gId, userId);
                }

                SecurityDataFacade.CommitChanges(ds);
                CommitTransaction();
            }
            catch(Exception e)
            {
                RollbackTransaction();
                LogException(strCMN, e.Message, e, _traceSwitch, true);
                throw;
            }
            return true;
        }

        public bool RemoveGroupFromRole(Guid groupId, Guid roleId)
        {
            string strCMN = "SecurityManager.RemoveGroupFromRole";
            StartTransaction();
            try
            {
                DSSecurity ds = SecurityDataFacade.GetRolesForGroup(groupId, null, null, true);

                // The audit entry, the delete and CommitChanges run only when the link exists. A
                // missing link still commits the transaction and returns true.
                if(RoleGroupDSF.Exists(ds, roleId, groupId))
                {
                    DSSecurity.CGroup groupRow = ds.CGroupTable.FindByC_OID(groupId);
                    DSSecurity.COrgUnit ouRow = groupRow.rCInOU;
                    SecurityDataFacade.AddAuditLogEntryForDeleteRelation(ds.RRole_forGroupTable, Principal.Identity.Name);
                    RoleGroupDSF.Delete(ds, roleId, groupId);					

                    SecurityDataFacade.CommitChanges(ds);				
                }
                CommitTransaction();
            }
            catch(Exception e)
            {
                RollbackTransaction();
                LogException(strCMN, e.Message, e, _traceSwitch, true);
                throw;
            }
            return true;
        }

        public bool RemoveGroupFromRoles(Guid groupId, Guid[] roleIds)
        {
            string strCMN = "SecurityManager.RemoveGroupFromRoles";
            // An empty array returns true without a transaction. Otherwise each
            // RemoveGroupFromRole call is nested inside this transaction and logs its own failure
            // before this method logs again.
            if(roleIds.Length == 0)
                return true;
					
            StartTransaction();
			
            try
            {
                foreach(Guid rId in roleIds)
                {
                    RemoveGroupFromRole(groupId, rId);
                }
                CommitTransaction();
            }
            catch(Exception e)
            {
                RollbackTransaction();
                LogException(strCMN, e.Message, e, _traceSwitch, true);
                throw;
            }
            return true;
        }

        public bool RemoveOrgUnitFromCategory(Guid orgUnitId, string ouAlias, string domainAlias, Guid catId, string categoryAlias)
        {
            string strCMN = "SecurityManager.RemoveOrgUnitFromCategory";
            Guid ouId = orgUnitId;
            Guid ocId = catId;

            // The same id-or-alias validation as RemoveDataDomainFromOrgUnit, run before any
            // transaction. Alias lookups that give Guid.Empty throw "does not exist".
            if(orgUnitId.Equals(Guid.Empty))
            {
                if(String.IsNullOrEmpty(ouAlias))
                {					
                    Exception e = new Exception("Neither OrgUnit id nor OrgUnit Alias provided");
                    LogException(strCMN, "", e, _traceSwitch, true);
                    throw e;
                }
                ouId = GetOrgUnitId(ouAlias, domainAlias);
            }
            if(ouId.Equals(Guid.Empty))
            {
                Exception e = new Exception(String.Format("OrgUnit Alias does not exist: {0}", ouAlias));
                LogException(strCMN, "", e, _traceSwitch, true);
                throw e;
            }
            if(catId.Equals(Guid.Empty))
            {
                if(String.IsNullOrEmpty(categoryAlias))
                {
                    Exception e = new Exception("Neither Category id nor Category Alias provided");
                    LogException(strCMN, "", e, _traceSwitch, true);
                    throw e;
                }
                ocId = GetOrgUnitCategoryId(categoryAlias);
            }
            if(ocId.Equals(Guid.Empty))
            {
                Exception e = new Exception(String.Format("Category Alias does not exist: {0}", categoryAlias));
                LogException(strCMN, "", e, _traceSwitch, true);
                throw e;
            }

            StartTransaction();

            try
            {
					
                // Removes the relation row from the loaded dataset with an audit entry first, and
                // then also calls the data facade's own RemoveOrgUnitFromCategory with the
                // resolved ids.
                DSSecurity ds = SecurityDataFacade.GetOrgUnitCategoriesForOrgUnit(ouId, null, null, true);
                SecurityDataFacade.AddAuditLogEntryForDeleteRelation(ds.ROrgUnitCategory_assignedToOUTable, Principal.Identity.Name);
                OrgUnitOrgUnitCategoryDSF.Delete(ds, ocId, ouId);
                SecurityDataFacade.RemoveOrgUnitFromCategory(ouId, null, null, ocId, null);
                CommitTransaction();
            }
            catch(Exception e)
            {
                RollbackTransaction();
                LogException(strCMN, e.Message, e, _traceSwitch, true);
                throw;
            }
            return true;
        }

        public bool RemoveRoleFromCategory(Guid roleId, string roleAlias, Guid categoryId, string categoryAlias)
        {
            string strCMN = "SecurityManager.RemoveRoleFromCategory";
            StartTransaction();

            try
            {
                // Uses categoryId directly, without resolving categoryAlias, for both the load and
                // the delete. The alias is only passed on to RemoveRolesFromCategory.
                DSSecurity ds = SecurityDataFacade.GetRolesForOrgUnitCategory(categoryId, null, true);
                SecurityDataFacade.AddAuditLogEntryForDeleteRelation(ds.RRole_inCategoryTable, Principal.Identity.Name);
                RoleOrgUnitCategoryDSF.Delete(ds, roleId, categoryId);
                // Guid.Empty gives a null id array and a null alias gives a null alias array.
                // Unlike RemoveOrgUnitFromRole, an empty alias string is still wrapped in a
                // one-element array.
                SecurityDataFacade.RemoveRolesFromCategory(categoryId, categoryAlias, (roleId == Guid.Empty) ? null : new Guid[] {roleId}, (roleAlias == null) ? null : new String[] {roleAlias});
                CommitTransaction();
            }
            catch(Exception e)
            {
                RollbackTransaction();
                LogException(strCMN, e.Message, e, _traceSwitch, true);
                throw;
            }
            return true;
        }

		#endregion
	}
}
