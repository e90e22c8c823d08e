/*
 * Manages role-to-service links, per-group data-item access within data domains, data-domain and
 * scheme inheritance from org units to groups, sessions, and alias-driven setup helpers for
 * SecurityBFInternal. Most write paths load a typed DSSecurity dataset through SecurityDataFacade,
 * change rows in memory with the *DSF helpers, and call CommitChanges between StartTransaction and
 * CommitTransaction, rolling back and rethrowing on any exception. Alias overloads resolve ids
 * first and treat Guid.Empty as not found, usually doing nothing in that case. Many read methods
 * only forward to SecurityDataFacade, passing either an id with a null alias or Guid.Empty with an
 * alias. Setting a group's item access first clears it with RemoveItemAccessForGroupByAlias and
 * makes sure the data domain is attached to the group.
 */
using System;
using System.Collections;
using GALDALOR.BRIX.Security.Internal.DA;


namespace GALDALOR.BRIX.Security.Internal{
	public partial class SecurityBFInternal : BusinessFacadeBase, ISecurity{

		/// <summary>
		/// Deletes one service-role relation inside a transaction. If no relation exists for the
		/// pair, nothing is deleted but the dataset is still committed. Any exception is rolled
		/// back, logged under methodName and rethrown, so the method returns true whenever it
		/// returns at all.
		/// </summary>
		public bool RemoveRoleFromService(Guid roleId, Guid serviceId)
		{
			string methodName = "SecurityManager.RemoveRoleFromService";
			StartTransaction();
			try
			{
				// Loads every service linked to the role, which brings in the RService_hasRole
				// rows that the lookup below searches by service and role id.
				DSSecurity ds = SecurityDataFacade.GetServicesForRole(roleId, null, true);
				DSSecurity.RService_hasRole currentRel = ds.RService_hasRoleTable.FindByrHasServicerHasRole(serviceId, roleId);

				if (currentRel != null)
				{
					DSSecurity.CRole role = ds.CRoleTable.FindByC_OID(roleId);
					DSSecurity.CService service = ds.CServiceTable.FindByC_OID(serviceId);
					//Log entry
					SecurityDataFacade.AddAuditLogEntryForDeleteRelation(ds.RService_hasRoleTable, Principal.Identity.Name);
					//Slet rel
					ServiceRoleDSF.Delete(ds, serviceId, roleId);
				}
				// Runs in both branches, so a missing relation still ends in a commit with no
				// pending row changes.
				SecurityDataFacade.CommitChanges(ds);
				CommitTransaction();
			}
			catch (Exception e)
			{
				// Rollback comes before logging so the transaction is closed even if logging
				// throws; the original exception is then rethrown unchanged.
				RollbackTransaction();
				LogException(methodName, e.Message, e, _traceSwitch, true);
				throw;
			}
			return true;
		}

		/// <summary>
		/// Batch form of RemoveRoleFromService that uses one dataset, one audit entry and one
		/// transaction for all the ids. Ids with no relation to the role are skipped. An empty
		/// array commits with no deletions, and any failure rolls back the whole batch.
		/// </summary>
		public bool RemoveRoleFromServices(Guid roleId, Guid[] serviceIds)
		{
			string methodName = "SecurityManager.RemoveRoleFromServices";
			StartTransaction();
			try
			{
				// One load covers all requested services because it fetches every service for the
				// role rather than one per id.
				DSSecurity ds = SecurityDataFacade.GetServicesForRole(roleId, null, true);
				//Log entry
				SecurityDataFacade.AddAuditLogEntryForDeleteRelation(ds.RService_hasRoleTable, Principal.Identity.Name);
				int count = 0;
				foreach (Guid serviceId in serviceIds)
				{
					DSSecurity.RService_hasRole currentRel = ds.RService_hasRoleTable.FindByrHasServicerHasRole(serviceId, roleId);

					if (currentRel != null)
					{
						ServiceRoleDSF.Delete(ds, serviceId, roleId);
					}
					count++;
				}
				SecurityDataFacade.CommitChanges(ds);
				CommitTransaction();
			}
			catch (Exception e)
			{
				RollbackTransaction();
				LogException(methodName, e.Message, e, _traceSwitch, true);
				throw;
			}
			return true;
		}

		/// <summary>
		/// Id-based entry point that turns both ids into aliases and delegates to
		/// SetItemAccessForGroupByAlias. Returns false without touching data when either id is
		/// Guid.Empty.
		/// </summary>
		public bool SetItemAccessForGroup(Guid groupId, Guid domainId, string[] conceptIds)
		{
			bool succeed = false;
			if (groupId != Guid.Empty && domainId != Guid.Empty)
			{
				DSSecurity dsGroup = SecurityDataFacade.GetGroup(groupId, null, null, false);
				DSSecurity.CGroup group = dsGroup.CGroupTable.FindByC_OID(groupId);

				DSSecurity dsDomain = SecurityDataFacade.GetDataDomain(domainId, null, false, false);
				DSSecurity.CDataDomain domain = dsDomain.CDataDomainTable.FindByC_OID(domainId);
				string domainAlias = domain.mAlias;

				// The group's alias and the alias of the domain that owns the group's org unit
				// together identify the group for the alias-based method, which takes that owning
				// domain alias as its domainAlias argument.
				string groupAlias = GetGroupAlias(group);
				string ouAlias = group.rCInOU.rCInDomain.mAlias;

				// The alias method returns true whenever it finishes, so for two non-empty ids the
				// result is true unless an exception is thrown.
				succeed = SetItemAccessForGroupByAlias(groupAlias, ouAlias, domainAlias, conceptIds);
			}
			return succeed;
		}

		/// <summary>
		/// Replaces the group's explicit item list in a data domain with the concept ids given. It
		/// does nothing and still returns true when groupAlias or dataDomainAlias is null. The
		/// steps run in order: clear existing item access in its own transaction, attach the data
		/// domain to the group if needed, then rebuild the item links inside a second transaction.
		/// </summary>
		public bool SetItemAccessForGroupByAlias(string groupAlias, string domainAlias, string dataDomainAlias, string[] conceptIds)
		{
			//OBS:Only used by old model
			if (groupAlias != null && dataDomainAlias != null)
			{
				// Both ids are resolved before clearing so the domain-attachment check below can
				// use them.
				Guid domainId = SecurityDataFacade.GetDataDomainId(dataDomainAlias);
				Guid groupId = SecurityDataFacade.GetGroupId(groupAlias, domainAlias);

				//Remove access
				RemoveItemAccessForGroupByAlias(groupAlias, domainAlias, dataDomainAlias);
				//Check that domain is attached to group
				if (!HasGroupDataDomain(groupId, domainId))
				{
					// Reached only when the group lacks the data domain. The group row gives its
					// org unit, which is needed to copy that unit's schemes to the groups after
					// the domain relation is added.
					DSSecurity dsGrp = GetGroupByAlias(groupAlias, domainAlias, false);
					// Takes the first group row returned for the alias pair.
					DSSecurity.CGroup groupItem = dsGrp.CGroupTable[0];
					if (groupItem != null)
					{
						Guid ouId = groupItem.rInOU;
						AddDataDomainToGroup(domainId, null, groupId, null, null, true);
						InheritAllSchemesFromOuToGroups(domainId, ouId);
					}
				}
				try
				{
					StartTransaction();
					// Passes an empty id list with the ignore flag set, so the load is scoped by
					// group and domain aliases rather than by item ids.
					DSSecurity ds = SecurityDataFacade.GetServicesForItems(null, groupAlias, null, domainAlias, dataDomainAlias, new string[0], true);
					//Indlæser også rels til group for at sikre items 
					DSSecurity dsg = SecurityDataFacade.GetServicesForItems(null, groupAlias, null, domainAlias, dataDomainAlias, new string[0], true);
					DSSecurity dsDomains = SecurityDataFacade.GetDataDomainsForGroup(groupId, null, null, true);
					// Merging the group's data domains brings in the CGroupInDomain rows that the
					// search below uses to find this group's link to the domain.
					ds.Merge(dsDomains);
					ArrayList deletedItems = new ArrayList();
					// Every scheme-item relation is removed before the data items, so no relation
					// row is left pointing at a deleted item.
					foreach (DSSecurity.RDataAccessScheme_items rItem in ds.RDataAccessScheme_itemsTable)
					{
						SchemeItemDSF.Delete(ds, rItem.rItems, rItem.rSchemes);
					}
					foreach (DSSecurity.CDataItem ci in ds.CDataItemTable)
					{
						DataItemDSF.Delete(ds, ci.C_OID);
					}
					// AcceptChanges drops the deleted rows from ds's in-memory tables, so the
					// lookups below (FinDataItem and FindByrSchemesrItems) no longer find them,
					// and only the changes made afterwards are pending when CommitChanges runs.
					ds.AcceptChanges();
					bool resetGroupInheritance = true;
					//Find
					DSSecurity.CGroupInDomain row = null;
					// Finds the group-to-domain row for this group and domain, stopping at the
					// first match; it stays null if the group is not linked.
					foreach (DSSecurity.CGroupInDomain ddd in ds.CGroupInDomainTable)
					{
						if (ddd.rInDomain == domainId && ddd.rGroup == groupId)
						{
							row = ddd;
							break;
						}
					}
					// For each normal-filter scheme that also exists in dsg, re-links only those
					// previously linked items whose concept id is in conceptIds. For example, with
					// conceptIds {"A","B"} and a scheme that had items A and C before, only A is
					// linked again. An existing data item with that concept id is reused,
					// otherwise a new one is created in the scheme's domain.
					foreach (DSSecurity.CDataAccessScheme scheme in ds.CDataAccessSchemeTable)
					{
						DSSecurity.CDataAccessFilter filter = scheme.rCFilter;
						if (filter.mFilterType == (int) (FilterTypeEnum.NormalFilter))
						{
							DSSecurity.CDataAccessScheme schemeBefor = dsg.CDataAccessSchemeTable.FindByC_OID(scheme.C_OID);
							if (schemeBefor != null)
							{
								foreach (DSSecurity.RDataAccessScheme_items rItem in schemeBefor.rRItemsSet())
								{
									DSSecurity.CDataItem dataItem = rItem.rCItems;
									if (stringArrayContains(conceptIds, dataItem.mConceptId))
									{
										DSSecurity.CDataItem cItem = FinDataItem(ds, dataItem.mConceptId);
										if (cItem == null)
										{
											cItem = DataItemDSF.Create(ds, Principal.Identity.Name, scheme.rDomain, dataItem.mConceptId, dataItem.mConceptName);
										}
										// Guards against linking the same item to the same scheme
										// twice when more than one earlier relation carries that
										// concept id.
										DSSecurity.RDataAccessScheme_items ri = ds.RDataAccessScheme_itemsTable.FindByrSchemesrItems(scheme.C_OID, cItem.C_OID);
										if (ri == null)
											SchemeItemDSF.Create(ds, cItem.C_OID, scheme.C_OID);
									}
								}
								// Marks the scheme as driven by the explicit item list instead of
								// its filter, and records that the group now has its own access
								// settings.
								scheme.mUseFilters = false;
								resetGroupInheritance = false;
							}
							else
							{
								string dummy = string.Empty;
								dummy = "Impossible error";
							}
						}
					}
					// The group keeps inheriting access only when no normal-filter scheme was
					// matched in dsg; one matched scheme is enough to switch inheritance off.
					if (row != null)
						row.mInheritsAccess = resetGroupInheritance;
					SecurityDataFacade.CommitChanges(ds);
					CommitTransaction();
				}
				catch (Exception ex)
				{
					string dummy = string.Empty;
					dummy = ex.Message;
					RollbackTransaction();
					throw;
				}
			}
			return true;
		}

		/// <summary>
		/// True when the data domain id appears among the domains returned for the group; related
		/// concepts are not requested.
		/// </summary>
		private bool HasGroupDataDomain(Guid groupId, Guid domainid)
		{
			DSSecurity ds = SecurityDataFacade.GetDataDomainsForGroup(groupId, null, null, false);
			DSSecurity.CDataDomain row = ds.CDataDomainTable.FindByC_OID(domainid);
			return !(row == null);
		}

		/// <summary>
		/// Id-based wrapper for RemoveItemAccessForGroupByAlias, built the same way as
		/// SetItemAccessForGroup. Returns false without touching data when either id is Guid.Empty.
		/// </summary>
		public bool RemoveItemAccessForGroup(Guid groupId, Guid domainId)
		{
			bool succeed = false;
			if (groupId != Guid.Empty && domainId != Guid.Empty)
			{
				DSSecurity dsGrp = SecurityDataFacade.GetGroup(groupId, null, null, false);
				DSSecurity.CGroup group = dsGrp.CGroupTable.FindByC_OID(groupId);

				DSSecurity dsDomain = SecurityDataFacade.GetDataDomain(domainId, null, false, false);
				DSSecurity.CDataDomain domain = dsDomain.CDataDomainTable.FindByC_OID(domainId);
				string domainAlias = domain.mAlias;

				string groupAlias = GetGroupAlias(group);
				string ouAlias = group.rCInOU.rCInDomain.mAlias;
			
				succeed = RemoveItemAccessForGroupByAlias(groupAlias, ouAlias, domainAlias);
			}
			return succeed;
		}

		/// <summary>
		/// Moves every normal-filter scheme in scope back to filter-based access. It requires
		/// non-null groupAlias and domainAlias (dataDomainAlias may be null), and it returns true
		/// whether or not anything ran.
		/// </summary>
		public bool RemoveItemAccessForGroupByAlias(string groupAlias, string domainAlias, string dataDomainAlias)
		{
			//OBS: Only used by old model
			if (groupAlias != null && domainAlias != null)
			{
				StartTransaction();
				try
				{
					ArrayList deletedItems = new ArrayList();
					DSSecurity ds = SecurityDataFacade.GetServicesForItems(null, groupAlias, null, domainAlias, dataDomainAlias, new string[0], true);

					foreach (DSSecurity.CDataAccessScheme scheme in ds.CDataAccessSchemeTable)
					{
						DSSecurity.CDataAccessFilter filter = scheme.rCFilter;
						if (filter.mFilterType == (int) (FilterTypeEnum.NormalFilter))
						{
							// Only schemes still using explicit item lists have item relations to
							// drop; schemes already on filters are left as they are, apart from
							// the flag set below.
							if (!scheme.mUseFilters)
							{
								foreach (DSSecurity.RDataAccessScheme_items rItem in scheme.rRItemsSet())
								{
									Guid itemId = rItem.rItems;
									Guid schemeId = rItem.rSchemes;
									SchemeItemDSF.Delete(ds, itemId, schemeId);
									// Each item id is recorded once even if several schemes
									// referenced it, so each data item is deleted once below.
									if (!deletedItems.Contains(itemId))
										deletedItems.Add(itemId);
								}
							}
							scheme.mUseFilters = true;
						}
					}
					//Delete Any orphand
					foreach (Guid guid in deletedItems)
					{
						DataItemDSF.Delete(ds, guid);
					}
					SecurityDataFacade.CommitChanges(ds);
					CommitTransaction();
				}
				catch (Exception)
				{
					RollbackTransaction();
					throw;
				}
			}
			return true;
		}

		/// <summary>
		/// Copies the org unit's schemes for one data domain to its groups in its own transaction,
		/// passing Guid.Empty where InheritAllSchemesFromOuToGroup passes a single group id.
		/// </summary>
		public void InheritAllSchemesFromOuToGroups(Guid domainId, Guid ouId)
		{

			StartTransaction();

			try
			{
				SecurityDataFacade.InheritDataDomainFromOUToGroups(domainId, null, ouId, null, Guid.Empty, null);
				CommitTransaction();
			}
			catch (Exception)
			{
				RollbackTransaction();
				throw;
			}

		}

		public void InheritAllSchemesFromOuToGroup(Guid domainId, Guid ouId, Guid groupId)
		{
			StartTransaction();
			try
			{
				SecurityDataFacade.InheritDataDomainFromOUToGroups(domainId, null, ouId, null, groupId, null);
				CommitTransaction();
			}
			catch (Exception)
			{
				RollbackTransaction();
				throw;
			}
		}

		/// <summary>
		/// The lookups in this block forward to SecurityDataFacade. Id overloads pass a null alias,
		/// and alias overloads pass Guid.Empty with the alias, so the data facade receives one of
		/// the two.
		/// </summary>
		public Guid GetDataDomainId(string alias)
		{
			return SecurityDataFacade.GetDataDomainId(alias);
		}

		public Guid GetFilterId(string alias)
		{
			return SecurityDataFacade.GetFilterId(alias);
		}

		public DSSecurity GetAllDataDomains()
		{
			return SecurityDataFacade.GetDataDomains();
		}

		public DSSecurity GetDataDomainsForCategory(Guid categoryId, bool includeRelatedConcepts)
		{
			return SecurityDataFacade.GetDataDomainsForCategory(categoryId, null, includeRelatedConcepts);
		}

		public DSSecurity GetDataDomainsForCategoryByAlias(string alias, bool includeRelatedConcepts)
		{
			return SecurityDataFacade.GetDataDomainsForCategory(Guid.Empty, alias, includeRelatedConcepts);
		}

		public DSSecurity GetDataDomainsForOrgUnit(Guid ouId, bool includeRelatedConcepts)
		{
			return SecurityDataFacade.GetDataDomainsForOrgUnit(ouId, null, null, includeRelatedConcepts);
		}

		public DSSecurity GetDataDomainsForOrgUnitByAlias(string alias, string domainAlias, bool includeRelatedConcepts)
		{
			return SecurityDataFacade.GetDataDomainsForOrgUnit(Guid.Empty, alias, domainAlias, includeRelatedConcepts);
		}

		public DSSecurity GetDataDomainsForGroup(Guid groupId, bool includeRelatedConcepts)
		{
			return SecurityDataFacade.GetDataDomainsForGroup(groupId, null, null, includeRelatedConcepts);
		}

		public DSSecurity GetDataDomainsForGroupByAlias(string alias, string domainAlias, bool includeRelatedConcepts)
		{
			return SecurityDataFacade.GetDataDomainsForGroup(Guid.Empty, alias, domainAlias, includeRelatedConcepts);
		}

		public DSSecurity GetDataDomain(Guid domainId, bool includeFilters, bool includeSchemes)
		{
			return SecurityDataFacade.GetDataDomain(domainId, null, includeFilters, includeSchemes);
		}

		public DSSecurity GetDataDomainByAlias(string domainAlias, bool includeFilters, bool includeSchemes)
		{
			return SecurityDataFacade.GetDataDomain(Guid.Empty, domainAlias, includeFilters, includeSchemes);
		}

		public DSSecurity GetScheme(Guid schemeId, bool includeRoles)
		{
			return SecurityDataFacade.GetScheme(schemeId, includeRoles, false);
		}

		public DSSecurity GetFilter(Guid filterId)
		{
			return SecurityDataFacade.GetFilter(filterId, null);
		}

		public DSSecurity GetFilterByAlias(string filterAlias)
		{
			return SecurityDataFacade.GetFilter(Guid.Empty, filterAlias);
		}

		public DSSecurity GetSchemesForCategory(Guid catId, Guid domainId, bool includeRoles)
		{
			return SecurityDataFacade.GetSchemesForCategory(catId, null, domainId, null, includeRoles, false);
		}

		public DSSecurity GetSchemesForCategoryByAlias(string catAlias, string domainAlias, bool includeRoles)
		{
			return SecurityDataFacade.GetSchemesForCategory(Guid.Empty, catAlias, Guid.Empty, domainAlias, includeRoles, false);
		}

		public DSSecurity GetSchemesForOrgUnit(Guid ouId, Guid domainId, bool includeRoles)
		{
			return SecurityDataFacade.GetSchemesForOrgUnit(ouId, null, null, domainId, null, includeRoles, false);
		}

		public DSSecurity GetSchemesForOrgUnitByAlias(string ouAlias, string domainAlias, string dataDomainAlias, bool includeRoles)
		{
			return SecurityDataFacade.GetSchemesForOrgUnit(Guid.Empty, ouAlias, domainAlias, Guid.Empty, dataDomainAlias, includeRoles, false);
		}

		public DSSecurity GetSchemesForGroup(Guid groupId, Guid domainId, bool includeRoles)
		{
			return SecurityDataFacade.GetSchemesForGroup(groupId, null, null, domainId, null, includeRoles, false);
		}

		public DSSecurity GetSchemesForGroupByAlias(string groupAlias, string domainAlias, string dataDomainAlias, bool includeRoles)
		{
			return SecurityDataFacade.GetSchemesForGroup(Guid.Empty, groupAlias, domainAlias, Guid.Empty, dataDomainAlias, includeRoles, false);
		}

		public DSSecurity GetServicesForItem(string signature, string groupAlias, string ouAlias, string domainAlias, string dataDomainAlias, string itemId)
		{
			return SecurityDataFacade.GetServicesForItem(signature, groupAlias, ouAlias, domainAlias, dataDomainAlias, itemId);
		}

		/// <summary>
		/// Works only on the dataset passed in and makes no database call. It finds the first
		/// service whose alias matches ServiceAlias regardless of case, then walks service → roles
		/// → access schemes → data items → the scheme's group → that group's users. It returns true
		/// as soon as a user whose signature matches Signature (and whose org unit domain matches
		/// DomainAlias) belongs to a group whose scheme holds an item with concept id ItemId.
		/// Returns false when no service matches.
		/// </summary>
		public bool HasAccessToItem(DSSecurity ds, string Signature, string DomainAlias, string DataDomainAlias, string ServiceAlias, string ItemId)
		{
			bool HasAccess = false;
			DSSecurity.CService serviceItem = null;

			foreach (DSSecurity.CService s in ds.CServiceTable)	
				if (s.mAlias.ToUpper().Equals(ServiceAlias.ToUpper()))
				{
					serviceItem = s;
					break;
				}

			if (serviceItem != null)
			{
				foreach(DSSecurity.RService_hasRole srel in serviceItem.rRHasRoleSet())
				{
					DSSecurity.CRole role = srel.rCHasRole;
					foreach(DSSecurity.RRole_accessScheme schemeRel in role.rRAccessSchemeSet())
					{
						DSSecurity.CDataAccessScheme scheme = schemeRel.rCAccessScheme;
						foreach(DSSecurity.RDataAccessScheme_items item in scheme.rRItemsSet())
						{
							DSSecurity.CDataItem dataItem = item.rCItems;
							// Concept ids are compared regardless of case, e.g. "abc" matches
							// "ABC".
							if (dataItem.mConceptId.ToUpper().Equals(ItemId.ToUpper()))
							{
								DSSecurity.CGroup group = scheme.rCGroup;
								if (group != null)
								{
									foreach(DSSecurity.RGroup_hasUser uGrp in group.rRHasUserSet())
									{
										DSSecurity.CUser user = uGrp.rCHasUser;
										if (UserIsEqualToSignature(user, Signature, null, DomainAlias))
										{
											HasAccess = true;
											break;
										}
									}
								}
								// The flag checks at each loop level carry the inner break
								// outward, so the search stops at the first match.
								if (HasAccess) break;
							}
						}
						if (HasAccess) break;
					}
					if (HasAccess) break;
				}
			}
			return HasAccess;
		}

		/// <summary>
		/// Null user rows never match. The signature is compared regardless of case. When
		/// domainAlias is null or empty, the domain check is skipped and any user with the
		/// signature matches; otherwise the alias of the domain that owns the user's org unit must
		/// also match regardless of case.
		/// </summary>
		private static bool UserIsEqualToSignature(DSSecurity.CUser userRow, string signature, string ouAlias, string domainAlias)
		{
			bool isequal = false;
			if (userRow != null)
			{
				if (GetSignature(userRow).ToUpper().Equals(signature.ToUpper()))
				{
					if (!String.IsNullOrEmpty(domainAlias))
					{
						if (userRow.rCInOU.rCInDomain.mAlias.ToUpper().Equals(domainAlias.ToUpper()))
							isequal = true;
					}
					else
					{
						isequal = true;
					}
				}
			}
			return isequal;
		}

		public DSSecurity GetServicesForItems(string signature, string groupAlias, string ouAlias, string domainAlias, string dataDomainAlias, string[] itemIds, bool ignoreItemIds)
		{
			return SecurityDataFacade.GetServicesForItems(signature, groupAlias, ouAlias, domainAlias, dataDomainAlias, itemIds, ignoreItemIds);
		}

		public DSSecurity GetRolesForDataDomain(Guid domainId, bool includeRelatedConcepts)
		{
			return SecurityDataFacade.GetRolesForDataDomain(domainId, null, includeRelatedConcepts);
		}

		public DSSecurity GetRolesForDataDomainByAlias(string domainAlias, bool includeRelatedConcepts)
		{
			return SecurityDataFacade.GetRolesForDataDomain(Guid.Empty, domainAlias, includeRelatedConcepts);
		}

		public DSSecurity GetRolesForScheme(Guid schemeId, bool includeRelatedConcepts)
		{
			return SecurityDataFacade.GetRolesForScheme(schemeId, includeRelatedConcepts);
		}

		public DateTime GetSessionExpiryTime(Guid sessionId)
		{
			return SecurityDataFacade.GetSessionExpiryTime(sessionId);
		}

		public string CheckLogin(Guid sessionId)
		{
			return SecurityDataFacade.CheckSession(sessionId);
		}

		public Guid CreateSessionForUser(string userId, AuthProviderEnum provider, string providerUserId)
		{
			return SecurityDataFacade.CreateSessionForUser(userId, provider, providerUserId);
		}

		public void CreateFixedSessionForUser(string userId, AuthProviderEnum provider, string providerUserId, Guid sessionId)
		{
			SecurityDataFacade.CreateFixedSessionForUser(userId, provider, providerUserId, sessionId);
		}

		/// <summary>
		/// A zero change skips the data call; negative and positive values are both passed through.
		/// </summary>
		public void ChangeExpiryTime(Guid sessionId, int minutesToAdd)
		{
			if (minutesToAdd == 0) return;
			SecurityDataFacade.ChangeExpiryTime(sessionId, minutesToAdd);
		}

		/// <summary>
		/// These existence checks treat Guid.Empty from the alias lookup as "not found".
		/// </summary>
		public bool RoleExists(string roleAlias)
		{
			Guid roleId = GetRoleId(roleAlias);
			return roleId != Guid.Empty;
		}

		public bool CategoryExists(string catAlias)
		{
			Guid catId = GetOrgUnitCategoryId(catAlias);
			return catId != Guid.Empty;
		}

		public bool DomainExists(string domainAlias)
		{
			Guid domainId = GetDataDomainId(domainAlias);
			return domainId != Guid.Empty;
		}

		public void AddNewServiceToRole(string roleAlias, string name, string description, string alias, bool system, string application)
		{
			Guid roleId = GetRoleId(roleAlias);
			AddNewServiceToRole(roleId, name, description, alias, system, application);
		}

		/// <summary>
		/// Creates or updates a service by alias and then links it to the role. When the alias
		/// already exists, the name, description, system flag and application are overwritten and
		/// the alias is kept; otherwise a new service is created. In both cases the link is added
		/// afterwards.
		/// </summary>
		public void AddNewServiceToRole(Guid roleId, string name, string description, string alias, bool system, string application)
		{
			Console.WriteLine("Creating service: " + name +  " ...");
			DSSecurity ds;
			Guid serviceId = Guid.Empty;
			serviceId = GetServiceId(alias);
			if (serviceId != Guid.Empty)
			{
				ds = GetService(serviceId);
				DSSecurity.CService retrieved = ds.CServiceTable.FindByC_OID(serviceId);

				retrieved.mName = name;
				retrieved.mDescription = description;
				retrieved.mSystem = system;
				retrieved.mApplication = application;
				UpdateService(ds, serviceId);
			}
			else
			{
				//Create service instead
				serviceId = CreateService(name, description, alias, system, application);
			}
			//Add new servide to rol
			AddRoleToService(roleId, serviceId);
		}

		/// <summary>
		/// Resolves both aliases and delegates without checking for Guid.Empty.
		/// </summary>
		public void AddServiceToRole(string roleAlias, string serviceAlias)
		{
			Console.WriteLine("Adding service: " + serviceAlias + " to role " + roleAlias);
			Guid roleId = GetRoleId(roleAlias);
			Guid serviceId = GetServiceId(serviceAlias);
			AddServiceToRole(roleId, serviceId);
		}

		public void AddServiceToRole(Guid roleId, Guid serviceId)
		{
			AddRoleToService(roleId, serviceId);
		}

		// If filter and scheme don' exist, just create them
		public void AssignRoleToFilterForCategory(string roleAlias, string domainAlias, string filterAlias, string categoryAlias)
		{
			Console.WriteLine("Assigning Role: "+roleAlias+ " to filter: " + filterAlias + " for " + categoryAlias);
			Guid domainId = Guid.Empty;
			Guid filterId = Guid.Empty;
			Guid catalogId = Guid.Empty;
			Guid schemeId = Guid.Empty;
			Guid roleId = Guid.Empty;
			domainId = GetDataDomainId(domainAlias);
			roleId = GetRoleId(roleAlias);
			if (domainId != Guid.Empty && roleId != Guid.Empty)
			{
				filterId = GetFilterId(filterAlias);
				if (filterId != Guid.Empty)
				{
					catalogId = GetOrgUnitCategoryId(categoryAlias);
					if (catalogId != Guid.Empty)
					{
						//Check if there's already a scheme for the category containing the filter
						DSSecurity.CDataAccessScheme scheme = FindSchemeForFilter(catalogId, domainId, filterId);
						if (scheme == null)
						{
							//CreateNew scheme
							schemeId = CreateScheme(domainId, filterId, true, true);
							if (schemeId != Guid.Empty)
							{
								//Add scheme to category
								if (AddSchemeToCategory(schemeId, catalogId))
								{
									//Add role to scheme as accessor
									AddSchemeToRole(schemeId, roleId);
								}
							}
						}
						else
						{
							//Check if scheme already had access
							bool roleHasAccess = false;
							schemeId = scheme.C_OID;
							// Scans the existing scheme's role relations so the role is never
							// added to the same scheme twice.
							foreach (DSSecurity.RRole_accessScheme rel in scheme.rRRoleSet())
							{
								if (rel.rRole == roleId)
								{
									roleHasAccess = true;
									break;
								}
							}
							if (!roleHasAccess)
							{
								AddSchemeToRole(schemeId, roleId);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the first scheme in the category's schemes for the domain that uses the filter
		/// and has a non-null category equal to catId. With Guid.Empty as catId no scheme can
		/// match, so the result is null.
		/// </summary>
		private DSSecurity.CDataAccessScheme FindSchemeForFilter(Guid catId, Guid domainId, Guid filterId)
		{
			DSSecurity ds = GetSchemesForCategory(catId, domainId, true);
			DSSecurity.CDataAccessScheme scheme = null;
			foreach (DSSecurity.CDataAccessScheme dr in ds.CDataAccessSchemeTable)
			{
				if (dr.rFilter == filterId)
				{
					if (catId != Guid.Empty)
					{
						if (!dr.IsrCategoryNull())
							if (dr.rCategory == catId)
							{
								scheme = dr;
								break;
							}
					}
				}
			}
			return scheme;
		}

		/// <summary>
		/// Creates or updates a filter by alias within a data domain and does nothing if the domain
		/// alias is unknown. The filterType mapping is 0 → NoFilter, 2 → AllItems, and any other
		/// value (for example 1 or 5) → NormalFilter.
		/// </summary>
		public void AddFilterToDomain(string domainAlias, string name, string alias, string description, string function, string body, int filterType)
		{
			DSSecurity ds;
			FilterTypeEnum filterTypeEnum = FilterTypeEnum.NormalFilter;
			if (filterType == 0)
				filterTypeEnum = FilterTypeEnum.NoFilter;
			else if (filterType == 2)
				filterTypeEnum = FilterTypeEnum.AllItems;
			else
				filterTypeEnum = FilterTypeEnum.NormalFilter;
			Console.WriteLine("Creating filter: " + name + " ...");
			Guid domainId = Guid.Empty;
			Guid filterId = Guid.Empty;
			domainId = GetDataDomainId(domainAlias);
			if (domainId != Guid.Empty)
			{
				filterId = GetFilterId(alias);
				if (filterId != Guid.Empty)
				{
					ds = GetFilter(filterId);
					DSSecurity.CDataAccessFilter filter = ds.CDataAccessFilterTable.FindByC_OID(filterId);
					if (filter != null)
					{
						// Name and description are overwritten only when the stored filter is
						// currently a normal filter. The SQL function name, the body and the new
						// type are always overwritten.
						if (filter.mFilterType == (int)FilterTypeEnum.NormalFilter)
						{
							filter.mName = name;
							filter.mDescription = description;
						}
						filter.mSqlFunctionBody = body;
						filter.mSqlFunctionName = function;
						filter.mFilterType = (int)filterTypeEnum;
						UpdateFilter(ds, filterId);
					}
				}
				else
				{
					//create filter istead;
					filterId = CreateFilter(domainId, name, description, alias, function, string.Empty, body, string.Empty, filterTypeEnum, true);
				}
			}
		}

		public void UpdateStoredProcedures()
		{
			UpdateAccessProcedures();
		}

		/// <summary>
		/// The assignment helpers from here on skip silently when either alias resolves to
		/// Guid.Empty.
		/// </summary>
		public void AssignRoleToDomain(string roleAlias, string domainAlias)
		{
			Console.WriteLine("Assigning  " + roleAlias + " to " + domainAlias);
			Guid roleId = GetRoleId(roleAlias);
			Guid domainId = GetDataDomainId(domainAlias);
			if (roleId != Guid.Empty && domainId != Guid.Empty)
			{
				AddDataDomainToRole(domainId, null, roleId, null);
			}
		}

		public void AssignDomainToCategory(string domainAlias, string categoryAlias)
		{
			Console.WriteLine("Assigning  " + domainAlias + " to " + categoryAlias);
			Guid categoryId = GetOrgUnitCategoryId(categoryAlias);
			Guid domainId = GetDataDomainId(domainAlias);
			if (categoryId != Guid.Empty && domainId != Guid.Empty)
			{
				AddDataDomainToCategory(domainId, null, categoryId, null);
			}
		}

		/// <summary>
		/// Both AssignItemsToGroup overloads swap the argument order into the Set*ForGroup methods
		/// and discard their boolean result.
		/// </summary>
		public void AssignItemsToGroup(string dataDomainAlias, string[] itemIds, string groupAlias, string domainAlias)
		{
			SetItemAccessForGroupByAlias(groupAlias, domainAlias, dataDomainAlias, itemIds);
		}

		public void AssignItemsToGroup(Guid domainId, string[] itemIds, Guid groupId)
		{
			SetItemAccessForGroup(groupId, domainId, itemIds);
		}

		public void AssignRoleToOU(string roleAlias, string ouAlias, string domainAlias)
		{
			Console.WriteLine("Assigning  " + roleAlias + " to " + ouAlias);
			Guid roleId = GetRoleId(roleAlias);
			Guid ouId = GetOrgUnitId(ouAlias, domainAlias);
			if (roleId != Guid.Empty && ouId != Guid.Empty)
				AssignRoleToOU(roleId, ouId);
		}

		public void AssignRoleToOU(Guid roleId, Guid ouId)
		{
			AddOrgUnitToRole(ouId, null, null, roleId, null);
		}

		public void AssignRoleToGroup(string roleAlias, string groupAlias, string domainAlias)
		{
			Console.WriteLine("Assigning  " + roleAlias+  " to " + groupAlias);
			Guid roleId = GetRoleId(roleAlias);
			Guid groupId = GetGroupId(groupAlias, domainAlias);
			if (roleId != Guid.Empty && groupId != Guid.Empty)
				AssignRoleToGroup(roleId, groupId);
		}

		public void AssignRoleToGroup(Guid roleId, Guid groupId)
		{
			AddGroupToRole(groupId, roleId);
		}

		public void AssignCategoryToOU(string categoryAlias, string ouAlias, string domainAlias)
		{
			Console.WriteLine("Assigning  " + categoryAlias + " to " + ouAlias);
			Guid categoryId = GetOrgUnitCategoryId(categoryAlias);
			Guid ouId = GetOrgUnitId(ouAlias, domainAlias);
			if (categoryId != Guid.Empty && ouId != Guid.Empty)
				AssignCategoryToOU(categoryId, ouId);
		}

		/// <summary>
		/// The category link is added first, then the org unit's data domains are pushed down to
		/// its groups.
		/// </summary>
		public void AssignCategoryToOU(Guid categoryId, Guid ouId)
		{
			AddOrgUnitToCategory(ouId, null, null, categoryId, null);
			InheritCategoryDataDomainsToGroups(ouId, categoryId);
		}

		public void InheritCategoryDataDomainsToGroups(string categoryAlias, string ouAlias, string domainAlias)
		{
			Guid categoryId = GetOrgUnitCategoryId(categoryAlias);
			Guid ouId = GetOrgUnitId(ouAlias, domainAlias);
			if (categoryId != Guid.Empty && ouId != Guid.Empty)
				InheritCategoryDataDomainsToGroups(ouId, categoryId);
		}

		/// <summary>
		/// For each group of the org unit that has mInheritRoles set, links every data domain of
		/// the org unit to the group. Afterwards, schemes are inherited once for each entry
		/// collected. The list is not deduplicated, so 2 such groups and 3 domains give 6 entries
		/// and 6 calls, each domain twice. Nothing happens when GetOrgUnit returns null.
		/// </summary>
		private void InheritCategoryDataDomainsToGroups(Guid orgUnitGuid, Guid categoryId)
		{
			//All Groups for OU
			DSSecurity orgunit = GetOrgUnit(orgUnitGuid, true, false);
			ArrayList aleradyAdded = new ArrayList();
			if (orgunit != null)
			{
				foreach (DSSecurity.CGroup row in orgunit.CGroupTable)
				{
					Guid groupId = row.C_OID;
					if (row.mInheritRoles && !groupId.Equals(Guid.Empty))
					{
						// The org unit's domains are fetched again for each inheriting group, even
						// though the result depends only on orgUnitGuid.
						DSSecurity ds = GetDataDomainsForOrgUnit(orgUnitGuid, true);
						if (ds != null)
						{
							foreach (DSSecurity.CDataDomain dr in ds.CDataDomainTable)
							{
								Guid domainId = dr.C_OID;
								//Add new relation if it doesn't already exists
								if (!domainId.Equals(Guid.Empty) && !groupId.Equals(Guid.Empty))
								{
									AddDataDomainToGroup(domainId, null, groupId, null, null, true);
									//Save for inheriting schemes from OU to groups
									aleradyAdded.Add(domainId);
								}
							}
						}
					}
				}
				// Scheme inheritance runs only after every group-to-domain relation has been
				// added.
				foreach (object o in aleradyAdded)
				{
					Guid dId = (Guid)o;
					//Inherit all schema from OU to Groups belonging to OU
					InheritAllSchemesFromOuToGroups(dId, orgUnitGuid);
				}
			}
		}

		/// <summary>
		/// Forwards to the fuller overload with three empty strings and false for the extra
		/// parameters.
		/// </summary>
		public Guid AddNewUserToGroup(string groupAlias, string domainAlias, string lastName, string firstName, string description, string signature, string password, VisibilityEnum visibility)
		{
			return AddNewUserToGroup(groupAlias, domainAlias, lastName, firstName, description, signature, password, String.Empty, String.Empty, String.Empty, visibility,false);
		}

		public string CreatePassword(int minLength, int maxLenght)
		{
			return Common.CreatePassword(minLength, maxLenght);
		}
	}
}
