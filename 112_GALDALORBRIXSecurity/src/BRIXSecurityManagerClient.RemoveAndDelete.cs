/*
 * Sends relationship removals and deletions for org units, groups, services, roles, categories and
 * domains to the BRIX security web service, then reflects the result in the objects the client
 * holds. Every method taking an object runs the same sequence: validate arguments, check the
 * caller's roles, set the SOAP authentication header, build a one-element request, call the
 * service, refresh the authentication result, and confirm that the single returned oid matches the
 * object sent. After that check, remove methods drop the relation from whichever side's collection
 * is already loaded. Delete methods return true and drop the object from the client's own
 * collection. The Guid and alias overloads look the object up and pass it to the object overload,
 * so the same checks apply to them.
 */
using System;
using System.Globalization;
using System.Web;
using System.Web.Security;


namespace GALDALOR.BRIX.Security
{
	public partial class BRIXSecurityManagerClient : BRIXSecurityManagerBase
	{
		#region Remove relationship methods

        /// <summary>
        /// Removes service from OrgUnit
        /// </summary>
        public override void RemoveServiceFromOrgUnit(BRIXOrgUnit orgUnit, BRIXService service)
		{
			// Builds the full method name, for example
			// "GALDALOR.BRIX.Security.BRIXSecurityManagerClient.RemoveServiceFromOrgUnit", by
			// reflection. The argument and access checks that follow receive it so their reports
			// name this method; every method in this file starts the same way.
			String method = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name;
			ArgNotNull(orgUnit, "orgUnit", method);
			ArgNotNull(service, "service", method);

            // Removing a service from an org unit is gated on EditOrgUnits. If the caller lacks
            // it, the required role name is passed to HandleNoAccessToRoles.
            if (!IsInRole(SecurityRoleConstant.EditOrgUnits))
			{
				HandleNoAccessToRoles(method, new string[] { SecurityRoleConstant.EditOrgUnits });
			}
           
			
			// The header is set on the service proxy before the request is built and sent, so the
			// UpdateOrgUnit call below carries the current user's credentials.
			BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();

			// Create request
			BRIXSecurityWebService.updateOrgUnitRequest updateOrgUnitRequest = new GALDALOR.BRIX.Security.BRIXSecurityWebService.updateOrgUnitRequest();
			// The update request carries the org unit's full state copied from the local object,
			// with the removal expressed as a relation list. eMail, password and timestamp go out
			// as empty strings.
			BRIXSecurityWebService.orgUnit orgUnitOut = new GALDALOR.BRIX.Security.BRIXSecurityWebService.orgUnit();
			orgUnitOut.alias = orgUnit.Alias;
			orgUnitOut.active = orgUnit.Active;
			// InvariantCulture makes the created value use the same format whatever the thread's
			// culture is.
			orgUnitOut.created = orgUnit.Created.ToString(CultureInfo.InvariantCulture);
			orgUnitOut.description = orgUnit.Description;
            orgUnitOut.eMail = String.Empty; 
            orgUnitOut.externalId = orgUnit.ExternalId;
            orgUnitOut.externalSource = orgUnit.ExternalSource;
			orgUnitOut.name = orgUnit.Name;
			orgUnitOut.oid = orgUnit.OID.ToString();
			// Dereferences orgUnit.Domain, so an org unit with no domain fails here with a
			// NullReferenceException before any request is sent.
			orgUnitOut.domainAlias = orgUnit.Domain.Alias;
			orgUnitOut.password = String.Empty;
			orgUnitOut.country = orgUnit.Country;
			orgUnitOut.region = orgUnit.Region;
			orgUnitOut.station = orgUnit.Station;
			// uid is the name of the user performing the change, not a field of the org unit.
			orgUnitOut.uid = CurrentUser.Username;
            orgUnitOut.timestamp = String.Empty;
			orgUnitOut.visibility = orgUnit.Visibility.ToString();
			// The array holds a reference to orgUnitOut, so the removeServices list set on the
			// next lines is still part of the request that is sent.
			updateOrgUnitRequest.orgUnit = new BRIXSecurityWebService.orgUnit[] { orgUnitOut };

			// A single relation whose oid is the service's OID. Only that one link is named for
			// removal; the org unit's other services are not listed.
			orgUnitOut.removeServices = new BRIXSecurityWebService.relation[] { new BRIXSecurityWebService.relation() };
			orgUnitOut.removeServices[0].oid = service.OID.ToString();
            
			// Update
			BRIXSecurityWebService.orgUnitResponse response = BRIXSecurityServices.UpdateOrgUnit(updateOrgUnitRequest);
			
			// Runs right after the web call and before the response is inspected. The
			// authentication state is therefore refreshed even when the response is empty or the
			// oid check below throws.
			UpdateAuthenticationResult();

			// Remove
			if (response.orgUnit != null && response.orgUnit.Length == 1)
			{
				// Reached only when the response has exactly one org unit. A null or differently
				// sized array makes the method return without error and leaves the local
				// collections unchanged.
				BRIXSecurityWebService.orgUnit orgUnitResult = response.orgUnit[0];
				// Compares strings against OID.ToString(), the lowercase hyphenated form, so the
				// returned oid must match that text exactly. On a mismatch an ApplicationException
				// is thrown and the local collections are left as they were.
				if (!orgUnitResult.oid.Equals(orgUnit.OID.ToString()))
				{
					throw new ApplicationException("Error when updating OrgUnit: " + orgUnit.ToString());
				}

				// Update object relationship collections
				if (service != null && service.IsOrgUnitsLoaded() && orgUnit != null)
					service.OrgUnits.RemoveInternal(orgUnit);

				// Each side is updated only if its collection is already loaded. A collection that
				// was never loaded is not touched.
				if (orgUnit != null && orgUnit.IsServicesLoaded() && service != null)
					orgUnit.Services.RemoveInternal(service);
				
			}
		}

        /// <summary>
        /// Removes service from Group
        /// </summary>
        public override void RemoveServiceFromGroup(BRIXGroup group, BRIXService service)
		{
			// Same pattern as the org unit version, but builds an UpdateGroup request instead.
			String method = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name;
			ArgNotNull(group, "group", method);
			ArgNotNull(service, "service", method);

            // Removing a service from a group requires EditOrgUnits, the same role used for the
            // org unit relation methods.
            if (!IsInRole(SecurityRoleConstant.EditOrgUnits))
			{
				HandleNoAccessToRoles(method, new string[] { SecurityRoleConstant.EditOrgUnits });
			}
		
			// The header must be set before UpdateGroup below is called.
			BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();

			// Create request
			BRIXSecurityWebService.updateGroupRequest updateGroupRequest = new GALDALOR.BRIX.Security.BRIXSecurityWebService.updateGroupRequest();
			// The update request resends the group's own fields, and the removal is expressed as a
			// relation list. timestamp is sent empty.
			BRIXSecurityWebService.group groupOut = new GALDALOR.BRIX.Security.BRIXSecurityWebService.group();
			groupOut.active = group.Active;
			groupOut.description = group.Description;
			groupOut.name = group.Name;
			groupOut.oid = group.OID.ToString();
			// Dereferences group.OrgUnit to send its alias. A group without an org unit throws
			// here, before any request is sent.
			groupOut.orgUnitAlias = group.OrgUnit.Alias; 
			groupOut.responsible = group.Responsible;
			groupOut.uid = CurrentUser.Username;
            groupOut.alias = group.Alias;
            groupOut.timestamp = String.Empty;
			// One-element array. The response check below also expects exactly one group back.
			updateGroupRequest.group = new GALDALOR.BRIX.Security.BRIXSecurityWebService.group[1];
			updateGroupRequest.group[0] = groupOut;

			// Names only the given service for removal from the group.
			groupOut.removeServices = new BRIXSecurityWebService.relation[] { new BRIXSecurityWebService.relation() };
			groupOut.removeServices[0].oid = service.OID.ToString();
			
			// Update
			BRIXSecurityWebService.groupResponse response = BRIXSecurityServices.UpdateGroup(updateGroupRequest);
			
			// Refreshed before the response is inspected, as in the other relation methods.
			UpdateAuthenticationResult();

			// Remove
			if (response.group != null && response.group.Length == 1)
			{
				BRIXSecurityWebService.group groupResult = response.group[0];
				// String comparison with the group's OID text. A mismatch throws, and the local
				// group and service collections stay unchanged.
				if (!groupResult.oid.Equals(group.OID.ToString()))
				{
					throw new ApplicationException("Error when updating Group: " + group.ToString());
				}

				// Update object relationship collections
				if (service != null && service.IsGroupsLoaded() && group != null)
					service.Groups.RemoveInternal(group);

				// The group's Services list is pruned only if it is already loaded; the same rule
				// applies to the service's Groups above.
				if (group != null && group.IsServicesLoaded() && service != null)
					group.Services.RemoveInternal(service);
				
			}
		}

        /// <summary>
        /// Removes User from group
        /// </summary>
        public override void RemoveUserFromGroup(BRIXGroup group, BRIXUser user)
		{
			// Builds the same group update as RemoveServiceFromGroup; only the relation list that
			// is filled differs.
			String method = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name;
			ArgNotNull(group, "group", method);
			ArgNotNull(user, "user", method);

			// Removing a user from a group also requires EditOrgUnits.
			if (!IsInRole(SecurityRoleConstant.EditOrgUnits))
			{
				HandleNoAccessToRoles(method, new string[] { SecurityRoleConstant.EditOrgUnits });
			}
			
			BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();

			// Create request
			BRIXSecurityWebService.updateGroupRequest updateGroupRequest = new GALDALOR.BRIX.Security.BRIXSecurityWebService.updateGroupRequest();
			// The group fields copied here are the same as in RemoveServiceFromGroup, including
			// the org unit alias, which needs group.OrgUnit to be non-null.
			BRIXSecurityWebService.group groupOut = new GALDALOR.BRIX.Security.BRIXSecurityWebService.group();
			groupOut.active = group.Active;
			groupOut.description = group.Description;
			groupOut.name = group.Name;
			groupOut.oid = group.OID.ToString();
			groupOut.orgUnitAlias = group.OrgUnit.Alias; 
			groupOut.responsible = group.Responsible;
			groupOut.uid = CurrentUser.Username;
            groupOut.alias = group.Alias;
            groupOut.timestamp = String.Empty;
			updateGroupRequest.group = new GALDALOR.BRIX.Security.BRIXSecurityWebService.group[1];
			updateGroupRequest.group[0] = groupOut;
            
            // removeUsers names the single user to drop from the group. No service relations are
            // sent.
            groupOut.removeUsers = new BRIXSecurityWebService.relation[] { new BRIXSecurityWebService.relation() };
			groupOut.removeUsers[0].oid = user.OID.ToString();
			
			// Update
			BRIXSecurityWebService.groupResponse response = BRIXSecurityServices.UpdateGroup(updateGroupRequest);
			
			// The authentication result is updated regardless of what the response contains.
			UpdateAuthenticationResult();

			// Remove
			if (response.group != null && response.group.Length == 1)
			{
				BRIXSecurityWebService.group groupResult = response.group[0];
				// The returned oid must equal the group's OID text. If it does not, the method
				// throws before any local collection changes.
				if (!groupResult.oid.Equals(group.OID.ToString()))
				{
					throw new ApplicationException("Error when updating Group: " + group.ToString());
				}

				// Update object relationship collections
				if (user != null && user.IsGroupsLoaded() && group != null)
					user.Groups.RemoveInternal(group);

				// Both the user's Groups and the group's Users are pruned, each only if already
				// loaded.
				if (group != null && group.IsUsersLoaded() && user != null)
					group.Users.RemoveInternal(user);
				
			}
		}
        
        /// <summary>
        /// Removes Role from service
        /// </summary>
        public override void RemoveRoleFromService(BRIXService service, BRIXRole role)
		{
			// Removes the link between a role and a service through an UpdateService request.
			String method = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name;
			ArgNotNull(role, "role", method);
			ArgNotNull(service, "service", method);

            // Unlike the org unit and group relation methods, this one is gated on EditServices.
            if (!IsInRole(SecurityRoleConstant.EditServices))
			{
				HandleNoAccessToRoles(method, new string[] { SecurityRoleConstant.EditServices });
			}
	        
			// The header must be in place before UpdateService is called.
			BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();

			// Create request
			BRIXSecurityWebService.updateServiceRequest updateServiceRequest = new GALDALOR.BRIX.Security.BRIXSecurityWebService.updateServiceRequest();
			// The service's identifying fields and its System flag are sent unchanged, along with
			// a one-entry removeRoles list.
			BRIXSecurityWebService.service serviceOut = new GALDALOR.BRIX.Security.BRIXSecurityWebService.service();
			serviceOut.alias = service.Alias;
			serviceOut.description = service.Description;
			serviceOut.name = service.Name;
			serviceOut.system = service.System;
			serviceOut.oid = service.OID.ToString();
			serviceOut.uid = CurrentUser.Username;
			updateServiceRequest.service = new BRIXSecurityWebService.service[]{ serviceOut};
            // Set after the array is built. The array references serviceOut, so this value and the
            // removeRoles set below still go out with the request.
            serviceOut.timestamp = String.Empty;
			serviceOut.removeRoles = new BRIXSecurityWebService.relation[] { new BRIXSecurityWebService.relation() };
            // Only this role's OID is listed, so the service's other roles are not affected.
            serviceOut.removeRoles[0].oid = role.OID.ToString();
			
			// Update
			BRIXSecurityWebService.serviceResponse response = BRIXSecurityServices.UpdateService(updateServiceRequest);
			
			// Refreshed before the response is examined.
			UpdateAuthenticationResult();

			// Update
			if (response.service != null && response.service.Length == 1)
			{
				BRIXSecurityWebService.service serviceResult = response.service[0];
				// A string mismatch on the oid throws. A response without exactly one service
				// returns silently, with no local change.
				if (!serviceResult.oid.Equals(service.OID.ToString()))
				{
					throw new ApplicationException("Error when updating service : " + service.ToString());
				}

				// Update object relationship collections
                if (service != null && service.IsRolesLoaded() && role != null && service.Roles.Contains(role))
                    service.Roles.RemoveInternal(role);

              
                // Besides the loaded check, Contains guards each removal, so RemoveInternal runs
                // only when the relation is actually present in that local collection.
                if (role != null && role.IsServicesLoaded() && service != null && role.Services.Contains(service))
                    role.Services.RemoveInternal(service);
				
			}
		}

        /// <summary>
        /// Removes category from orgUnit
        /// </summary>
        public override void RemoveCategoryFromOrgUnit(BRIXOrgUnit orgUnit, BRIXCategory category)
		{
			// Removes a category from an org unit. The request is built like the one in
			// RemoveServiceFromOrgUnit, but with removeCategories instead of removeServices.
			String method = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name;
			ArgNotNull(category, "category", method);
			ArgNotNull(orgUnit, "orgUnit", method);

            // Gated on EditOrgUnits.
            if (!IsInRole(SecurityRoleConstant.EditOrgUnits))
			{
				HandleNoAccessToRoles(method, new string[] { SecurityRoleConstant.EditOrgUnits });
			}
	
			// The header must be set before UpdateOrgUnit is called.
			BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();

			// Create request
			BRIXSecurityWebService.updateOrgUnitRequest updateOrgUnitRequest = new GALDALOR.BRIX.Security.BRIXSecurityWebService.updateOrgUnitRequest();
			// The org unit's full state is copied as in RemoveServiceFromOrgUnit, with empty
			// eMail, password and timestamp. orgUnit.Domain must be non-null.
			BRIXSecurityWebService.orgUnit orgUnitOut = new GALDALOR.BRIX.Security.BRIXSecurityWebService.orgUnit();
			orgUnitOut.alias = orgUnit.Alias;
			orgUnitOut.active = orgUnit.Active;
			// Invariant formatting keeps the created value independent of the current culture.
			orgUnitOut.created = orgUnit.Created.ToString(CultureInfo.InvariantCulture);
			orgUnitOut.description = orgUnit.Description;
            orgUnitOut.eMail = String.Empty; 
            orgUnitOut.externalId = orgUnit.ExternalId;
            orgUnitOut.externalSource = orgUnit.ExternalSource;
			orgUnitOut.name = orgUnit.Name;
			orgUnitOut.oid = orgUnit.OID.ToString();
			// A null Domain throws here, before the request is sent.
			orgUnitOut.domainAlias = orgUnit.Domain.Alias;
			orgUnitOut.password = String.Empty;
			orgUnitOut.country = orgUnit.Country;
			orgUnitOut.region = orgUnit.Region;
			orgUnitOut.station = orgUnit.Station;
			orgUnitOut.uid = CurrentUser.Username;
            orgUnitOut.timestamp = String.Empty;
			orgUnitOut.visibility = orgUnit.Visibility.ToString();
			// The array holds orgUnitOut by reference, so the removeCategories set next is
			// included in the request.
			updateOrgUnitRequest.orgUnit = new GALDALOR.BRIX.Security.BRIXSecurityWebService.orgUnit[] { orgUnitOut };
			orgUnitOut.removeCategories = new BRIXSecurityWebService.relation[] { new BRIXSecurityWebService.relation() };
            // One relation naming only this category.
            orgUnitOut.removeCategories[0].oid = category.OID.ToString();
        
			// Update orgUnit
			BRIXSecurityWebService.orgUnitResponse response = BRIXSecurityServices.UpdateOrgUnit(updateOrgUnitRequest);
			
			// Remove
			if (response.orgUnit != null && response.orgUnit.Length == 1)
			{
				// Here the authentication result is refreshed only when the response carries
				// exactly one org unit. An empty or larger response skips it.
				UpdateAuthenticationResult();
                BRIXSecurityWebService.orgUnit orgUnitResult = response.orgUnit[0];
				// The oid is compared as a string with the org unit's OID text. A mismatch throws
				// with the local collections unchanged.
				if (!orgUnitResult.oid.Equals(orgUnit.OID.ToString()))
				{
					throw new ApplicationException("Error when updating OrgUnit: " + orgUnit.ToString());
				}

				// Update object relationship collections
                if (orgUnit != null && orgUnit.IsCategoriesLoaded() && category != null)
                    orgUnit.Categories.RemoveInternal(category);

                // The category's OrgUnits and the org unit's Categories are each pruned only if
                // already loaded.
                if (category != null && category.IsOrgUnitsLoaded() && orgUnit != null)
                    category.OrgUnits.RemoveInternal(orgUnit);
				
			}
		}
		#endregion

		#region Delete methods

        /// <summary>
        /// Deletes a category
        /// </summary>
        public override bool DeleteCategory(BRIXCategory category)
		{
			// Deletes a category on the server and, after the oid check, removes it from the
			// client's category collection.
			String method = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name;
			ArgNotNull(category, "category", method);

			// Requires DeleteCategories. No ownership rule applies to categories.
			if (!IsInRole(SecurityRoleConstant.DeleteCategories))
			{
				HandleNoAccessToRoles(method, new string[] { SecurityRoleConstant.DeleteCategories });
			}
			// Remains false, and is returned, when the response does not hold exactly one oid.
			bool success = false;
			
			BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();

			// Create request
			BRIXSecurityWebService.deleteCategoryRequest deleteCategoryRequest = new GALDALOR.BRIX.Security.BRIXSecurityWebService.deleteCategoryRequest();
			// A delete request sends only identifying fields: alias, description, name, oid, the
			// acting user's name and an empty timestamp.
			BRIXSecurityWebService.category categoryOut = new GALDALOR.BRIX.Security.BRIXSecurityWebService.category();
			categoryOut.alias = category.Alias;
			categoryOut.description = category.Description;
			categoryOut.name = category.Name;
			categoryOut.oid = category.OID.ToString();
			categoryOut.uid = CurrentUser.Username;
            categoryOut.timestamp = String.Empty;
			deleteCategoryRequest.category = new GALDALOR.BRIX.Security.BRIXSecurityWebService.category[] { categoryOut };

			// Delete
			BRIXSecurityWebService.deleteResponse response = BRIXSecurityServices.DeleteCategory(deleteCategoryRequest);
			
			// Runs right after DeleteCategory, before the response is checked.
			UpdateAuthenticationResult();

			// Check for success
			if (response.oid != null && response.oid.Length == 1)
			{
				string oidResult = response.oid[0];
				// Parsing into a Guid makes the comparison by value, so differences in case or
				// braces in the returned string do not matter. A string that is not a valid Guid
				// makes the constructor throw a FormatException.
				Guid guid = new Guid(oidResult);
				if (!guid.Equals(category.OID))
				{
					throw new ApplicationException("Error when deleting Category: " + category.ToString());
				}
				// True only after the returned oid equals the category's OID. A mismatch throws
				// above, so this line is never reached then.
				success = true;

				// Drops the deleted category from the client's _categories collection.
				_categories.RemoveInternal(category);
			}
			return success;
		}

        /// <summary>
        /// Deletes a category
        /// </summary>
        public override bool DeleteCategory(Guid categoryId)
		{
			// Looks the category up by its Guid, then delegates to the object overload.
			String method = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name;
			// Rejects Guid.Empty before any lookup is made.
			ArgGuidNotEmpty(categoryId, "categoryId", method);
			
			// Whatever GetCategory returns goes to the object overload, whose ArgNotNull and
			// DeleteCategories checks then apply.
			BRIXCategory category = GetCategory(categoryId);
			return DeleteCategory(category);
		}

        /// <summary>
        /// Deletes a category
        /// </summary>
        public override bool DeleteCategory(string categoryAlias)
		{
			String method = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name;
			// Rejects a null or empty alias before the lookup.
			ArgNotNullOrEmpty(categoryAlias, "categoryAlias", method);
			BRIXCategory category = GetCategory(categoryAlias);
			return DeleteCategory(category);
		}

        /// <summary>
        /// Deletes a domain
        /// </summary>
        public override bool DeleteDomain(BRIXDomain domain)
		{
			// Deletes a domain after the role check and a check against the caller's own domain.
			String method = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name;
			ArgNotNull(domain, "domain", method);

			// Requires DeleteDomains.
			if (!IsInRole(SecurityRoleConstant.DeleteDomains))
			{
				HandleNoAccessToRoles(method, new string[] { SecurityRoleConstant.DeleteDomains });
			}
			// The caller may not delete the domain their own org unit belongs to. For example, a
			// user whose org unit is in domain D can delete any domain except D. This check runs
			// after the role check.
			if (CurrentUser.OrgUnit.Domain.OID.Equals(domain.OID))
				ThrowNoAccessException("DeleteDomain: Cannot delete own domain.");
	
			// Returned as false if the response does not contain exactly one oid.
			bool success = false;
			
			BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();

			// Create request
			BRIXSecurityWebService.deleteDomainRequest deleteDomainRequest = new GALDALOR.BRIX.Security.BRIXSecurityWebService.deleteDomainRequest();
			// Only the domain's identifying fields and the acting user's name are sent.
			BRIXSecurityWebService.domain domainOut = new GALDALOR.BRIX.Security.BRIXSecurityWebService.domain();
			domainOut.alias = domain.Alias;
			domainOut.description = domain.Description;
			domainOut.name = domain.Name;
			domainOut.oid = domain.OID.ToString();
			domainOut.uid = CurrentUser.Username;
            domainOut.timestamp = String.Empty;
			deleteDomainRequest.domain = new GALDALOR.BRIX.Security.BRIXSecurityWebService.domain[] { domainOut };

			// Delete
			BRIXSecurityWebService.deleteResponse response = BRIXSecurityServices.DeleteDomain(deleteDomainRequest);
			
			// Refreshed before the response is read.
			UpdateAuthenticationResult();

			// Check for success
			if (response.oid != null && response.oid.Length == 1)
			{
				string oidResult = response.oid[0];
				// Compared by Guid value. A malformed oid string throws a FormatException.
				Guid guid = new Guid(oidResult);
				if (!guid.Equals(domain.OID))
				{
					throw new ApplicationException("Error when deleting Domain: " + domain.ToString());
				}
				success = true;

				// After a confirmed delete, the domain is removed from the client's _domains
				// collection.
				_domains.RemoveInternal(domain);
			}
			return success;
		}

        /// <summary>
        /// Deletes a domain
        /// </summary>
        public override bool DeleteDomain(Guid domainId)
		{
			String method = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name;
			// Rejects Guid.Empty before GetDomain is called.
			ArgGuidNotEmpty(domainId, "domainId", method);
			
			// The looked-up domain still goes through the role and own-domain checks in the object
			// overload.
			BRIXDomain domain = GetDomain(domainId);
			return DeleteDomain(domain);
		}

        /// <summary>
        /// Deletes a domain
        /// </summary>
        public override bool DeleteDomain(string domainAlias)
		{
			String method = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name;
			// Rejects a null or empty alias before the lookup.
			ArgNotNullOrEmpty(domainAlias, "domainAlias", method);

			BRIXDomain domain = GetDomain(domainAlias);
			return DeleteDomain(domain);
		}

		/// <summary>
        /// Deletes a group
        /// </summary>
        public override bool DeleteGroup(BRIXGroup group)
		{
			// Deletes a group. Callers holding only DeleteOwnGroups may delete groups that belong
			// to their own org unit.
			String method = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name;
			ArgNotNull(group, "group", method);

			// Is user administrator?
			if (!IsInRole(SecurityRoleConstant.DeleteGroups))
			{
				// Without DeleteGroups, DeleteOwnGroups is accepted only for groups whose OrgUnit
				// OID equals the current user's org unit OID. For example, a user in org unit A
				// holding DeleteOwnGroups may delete A's groups; a group of org unit B is passed
				// to HandleNoAccessToObject. With neither role, both role names are passed to
				// HandleNoAccessToRoles.
				if (IsInRole(SecurityRoleConstant.DeleteOwnGroups))
				{
					// Is group owned by user orgUnit
					if (!CurrentUser.OrgUnit.OID.Equals(group.OrgUnit.OID))
					{
						HandleNoAccessToObject(method, group);
					}
				}
				else
				{
					HandleNoAccessToRoles(method, new string[] { SecurityRoleConstant.DeleteGroups, SecurityRoleConstant.DeleteOwnGroups });
				}
			}			
			// Groups flagged Administrator are refused whatever roles the caller holds.
			if (group.Administrator)
				ThrowNoAccessException("DeleteUser: Cannot delete administrator group.");
	
			// Returned as false when the response lacks exactly one oid.
			bool success = false;
			
			BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();

			// Create request
			BRIXSecurityWebService.deleteGroupRequest deleteGroupRequest = new GALDALOR.BRIX.Security.BRIXSecurityWebService.deleteGroupRequest();
			// Only identifying fields are sent. The group's org unit and members are not included
			// in a delete request.
			BRIXSecurityWebService.group groupOut = new GALDALOR.BRIX.Security.BRIXSecurityWebService.group();
			groupOut.alias = group.Alias;
			groupOut.description = group.Description;
			groupOut.name = group.Name;
			groupOut.oid = group.OID.ToString();
			groupOut.uid = CurrentUser.Username;
            groupOut.timestamp = String.Empty;
			deleteGroupRequest.group = new GALDALOR.BRIX.Security.BRIXSecurityWebService.group[] { groupOut };
						
			// Delete
			BRIXSecurityWebService.deleteResponse response = BRIXSecurityServices.DeleteGroup(deleteGroupRequest);
			
			// Refreshed before the response is examined.
			UpdateAuthenticationResult();

			// Check for success
			if (response.oid != null && response.oid.Length == 1)
			{
				string oidResult = response.oid[0];
				// The Guid comparison accepts any textual form of the same value. Invalid text
				// throws a FormatException.
				Guid guid = new Guid(oidResult);
				if (!guid.Equals(group.OID))
				{
					throw new ApplicationException("Error when deleting Group: " + group.ToString());
				}
				success = true;

				// Removes the group from the client's _groups collection only after a confirmed
				// delete.
				_groups.RemoveInternal(group);
			}
			return success;
		}

        /// <summary>
        /// Deletes a group
        /// </summary>
        public override bool DeleteGroup(Guid groupId)
		{
			String method = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name;
			// Rejects Guid.Empty; the found group then goes through the ownership and
			// administrator checks.
			ArgGuidNotEmpty(groupId, "groupId", method);
			
			BRIXGroup group = GetGroup(groupId);
			return DeleteGroup(group);
		}

        /// <summary>
        /// Deletes a group
        /// </summary>
        public override bool DeleteGroup(string groupAlias)
		{
			String method = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name;
			// Rejects a null or empty alias before GetGroup is called.
			ArgNotNullOrEmpty(groupAlias, "groupAlias", method);

			BRIXGroup group = GetGroup(groupAlias);
			return DeleteGroup(group);
		}

        /// <summary>
        /// Deletes a orgUnit
        /// </summary>
        public override bool DeleteOrgUnit(BRIXOrgUnit orgUnit)
		{
			// Deletes an org unit, refusing to delete the caller's own.
			String method = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name;
			ArgNotNull(orgUnit, "orgUnit", method);

			// Requires DeleteOrgUnits.
			if (!IsInRole(SecurityRoleConstant.DeleteOrgUnits))
			{
				HandleNoAccessToRoles(method, new string[] { SecurityRoleConstant.DeleteOrgUnits });
			}
	
			// The caller's own org unit, matched by OID, cannot be deleted even with
			// DeleteOrgUnits.
			if (CurrentUser.OrgUnit.OID.Equals(orgUnit.OID))
				ThrowNoAccessException("DeleteOrgUnit: Cannot delete own orgUnit.");
	
			// Stays false unless exactly one oid comes back and it matches.
			bool success = false;
			
			BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();

			// Create request
			BRIXSecurityWebService.deleteOrgUnitRequest deleteOrgUnitRequest = new GALDALOR.BRIX.Security.BRIXSecurityWebService.deleteOrgUnitRequest();
			// Only identifying fields are sent. Domain, country and the other fields sent in
			// update requests are omitted here.
			BRIXSecurityWebService.orgUnit orgUnitOut = new GALDALOR.BRIX.Security.BRIXSecurityWebService.orgUnit();
			orgUnitOut.alias = orgUnit.Alias;
			orgUnitOut.description = orgUnit.Description;
			orgUnitOut.name = orgUnit.Name;
			orgUnitOut.oid = orgUnit.OID.ToString();
			orgUnitOut.uid = CurrentUser.Username;
            orgUnitOut.timestamp = String.Empty;
			deleteOrgUnitRequest.orgUnit = new GALDALOR.BRIX.Security.BRIXSecurityWebService.orgUnit[] {orgUnitOut};
						
			// Delete
			BRIXSecurityWebService.deleteResponse response = BRIXSecurityServices.DeleteOrgUnit(deleteOrgUnitRequest);
			
			// Refreshed right after the web call.
			UpdateAuthenticationResult();

			// Check for success
			if (response.oid != null && response.oid.Length == 1)
			{
				string oidResult = response.oid[0];
				// Parsed to a Guid for a value comparison with the org unit's OID.
				Guid guid = new Guid(oidResult);
				if (!guid.Equals(orgUnit.OID))
				{
					throw new ApplicationException("Error when deleting OrgUnit: " + orgUnit.ToString());
				}
				success = true;

				// Removes the org unit from the client's _orgUnits collection after the delete is
				// confirmed.
				_orgUnits.RemoveInternal(orgUnit);
			}
			return success;
		}

        /// <summary>
        /// Deletes a orgUnit
        /// </summary>
        public override bool DeleteOrgUnit(Guid orgUnitId)
		{
			String method = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name;
			// Rejects Guid.Empty before the lookup.
			ArgGuidNotEmpty(orgUnitId, "orgUnitId", method);
			
			BRIXOrgUnit orgUnit = GetOrgUnit(orgUnitId);
			return DeleteOrgUnit(orgUnit);
		}

        /// <summary>
        /// Deletes a orgUnit
        /// </summary>
        public override bool DeleteOrgUnit(string orgUnitAlias)
		{
			String method = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name;
			// Rejects a null or empty alias before the lookup.
			ArgNotNullOrEmpty(orgUnitAlias, "orgUnitAlias", method);

			BRIXOrgUnit orgUnit = GetOrgUnit(orgUnitAlias);
			return DeleteOrgUnit(orgUnit);
		}

        /// <summary>
        /// Deletes a service
        /// </summary>
        public override bool DeleteService(BRIXService service)
		{
			// Deletes a service that is not marked as a system service.
			String method = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name;
			ArgNotNull(service, "service", method);

            // Requires DeleteServices.
            if (!IsInRole(SecurityRoleConstant.DeleteServices))
			{
				HandleNoAccessToRoles(method, new string[] { SecurityRoleConstant.DeleteServices });
			}	
			// Services with System set are refused after the role check, whatever roles the caller
			// holds.
			if (service.System)
				ThrowNoAccessException("DeleteService: Cannot delete system services");

		
			// Returned as false when the response does not contain exactly one oid.
			bool success = false;
			
			BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();

			// Create request
			BRIXSecurityWebService.deleteServiceRequest deleteServiceRequest = new GALDALOR.BRIX.Security.BRIXSecurityWebService.deleteServiceRequest();
			// Sends the service's identifying fields. Its System flag is not part of the delete
			// request.
			BRIXSecurityWebService.service serviceOut = new GALDALOR.BRIX.Security.BRIXSecurityWebService.service();
			serviceOut.alias = service.Alias;
			serviceOut.description = service.Description;
			serviceOut.name = service.Name;
			serviceOut.oid = service.OID.ToString();
			serviceOut.uid = CurrentUser.Username;
            serviceOut.timestamp = String.Empty;
            deleteServiceRequest.service = new GALDALOR.BRIX.Security.BRIXSecurityWebService.service[] { serviceOut };
						
			// Delete
            BRIXSecurityWebService.deleteResponse response = BRIXSecurityServices.DeleteService(deleteServiceRequest);
			
			// Refreshed before the response is checked.
			UpdateAuthenticationResult();

			// Check for success
			if (response.oid != null && response.oid.Length == 1)
			{
				string oidResult = response.oid[0];
				// Guid value comparison. An unparsable oid throws a FormatException.
				Guid guid = new Guid(oidResult);
				if (!guid.Equals(service.OID))
				{
					throw new ApplicationException("Error when deleting Service: " + service.ToString());
				}
				success = true;

				// Removes the service from the client's _services collection once the delete is
				// confirmed.
				_services.RemoveInternal(service);
			}
			return success;
		}

        /// <summary>
        /// Deletes a service
        /// </summary>
        public override bool DeleteService(Guid serviceId)
		{
			String method = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name;
			// Rejects Guid.Empty, then delegates to the object overload.
			ArgGuidNotEmpty(serviceId, "serviceId", method);
            
            BRIXService service = GetService(serviceId);
			return DeleteService(service);
		}

        /// <summary>
        /// Deletes a service
        /// </summary>
        public override bool DeleteService(String serviceAlias)
		{
            // The alias goes straight to GetService. The service it returns then faces the
            // ArgNotNull, role and System checks of the object overload.
            BRIXService service = GetService(serviceAlias);
			return DeleteService(service);
		}

        /// <summary>
        /// Deletes a role
        /// </summary>
        public override bool DeleteRole(BRIXRole role)
		{
			// Deletes a role that is not marked as a system role.
			String method = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name;
			ArgNotNull(role, "role", method);

			// Requires DeleteRoles.
			if (!IsInRole(SecurityRoleConstant.DeleteRoles))
			{
				HandleNoAccessToRoles(method, new string[] { SecurityRoleConstant.DeleteRoles });
			}
		
			// System roles are refused whatever roles the caller holds.
			if (role.System)
				ThrowNoAccessException("DeleteRole: Cannot delete system roles");
		
			// Returned as false if the response lacks exactly one oid.
			bool success = false;
			
			BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();

			// Create request
			BRIXSecurityWebService.deleteRoleRequest deleteRoleRequest = new GALDALOR.BRIX.Security.BRIXSecurityWebService.deleteRoleRequest();
			BRIXSecurityWebService.role roleOut = new GALDALOR.BRIX.Security.BRIXSecurityWebService.role();
			roleOut.alias = role.Alias;
			roleOut.description = role.Description;
			roleOut.name = role.Name;
			roleOut.oid = role.OID.ToString();
			roleOut.uid = CurrentUser.Username;
            roleOut.timestamp = String.Empty;
            // Unlike the other delete requests, the role request also carries the role's
            // Application value.
            roleOut.application = role.Application;
			deleteRoleRequest.role = new GALDALOR.BRIX.Security.BRIXSecurityWebService.role[] {roleOut};
						
			// Delete
			BRIXSecurityWebService.deleteResponse response = BRIXSecurityServices.DeleteRole(deleteRoleRequest);
			
			// Refreshed before the response is read.
			UpdateAuthenticationResult();

			// Check for success
			if (response.oid != null && response.oid.Length == 1)
			{
				string oidResult = response.oid[0];
				// Parsed to a Guid so the comparison with role.OID is by value.
				Guid guid = new Guid(oidResult);
				if (!guid.Equals(role.OID))
				{
					throw new ApplicationException("Error when deleting Role: " + role.ToString());
				}
				success = true;

				// Removes the role from the client's _roles collection after a confirmed delete.
				_roles.RemoveInternal(role);
			}
			return success;
		}

        /// <summary>
        /// Deletes a role
        /// </summary>
        public override bool DeleteRole(Guid roleId)
		{
			String method = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name;
			// Rejects Guid.Empty before GetRole is called.
			ArgGuidNotEmpty(roleId, "roleId", method);
			
			BRIXRole role = GetRole(roleId);
			return DeleteRole(role);
		}

        /// <summary>
        /// Deletes a role
        /// </summary>
        public override bool DeleteRole(String roleAlias)
		{
			String method = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name;
			// Rejects a null or empty alias; the role found then goes through the DeleteRoles and
			// System checks.
			ArgNotNullOrEmpty(roleAlias, "roleAlias", method);

			BRIXRole role = GetRole(roleAlias);
			return DeleteRole(role);
		}

		#endregion
	}
}
