/*
 * Removes item links from schemes inside a transaction, and narrows the items a user, group or org
 * unit can reach to those whose schemes grant given services. Removal loads the scheme, writes an
 * audit entry, deletes the link, then commits the data set and the transaction, rolling back and
 * rethrowing on any failure. The service query walks the item, scheme-link, role-link and
 * service-link rows of one loaded data set and prunes that set in place.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.BRIX.Security.Internal
{
	public partial class SecurityBFInternal
	{
		/// <summary>
		/// Remove a DataItem from a Scheme; the counterpart of AddItemToScheme.
		/// </summary>
		public bool RemoveItemFromScheme(Guid itemId, Guid schemeId)
		{
			StartTransaction();
			try
			{
				DSSecurity ds = SecurityDataFacade.GetScheme(schemeId, false, true);
				// A missing link is not an error: nothing is logged or deleted, the commit still
				// runs and the method returns true.
				if (ds.RDataAccessScheme_itemsTable.FindByrSchemesrItems(schemeId, itemId) != null)
				{
					SecurityDataFacade.AddAuditLogEntryForDeleteRelation(ds.RDataAccessScheme_itemsTable, Principal.Identity.Name);
					SchemeItemDSF.Delete(ds, itemId, schemeId);
				}
				SecurityDataFacade.CommitChanges(ds);
				CommitTransaction();
			}
			catch (Exception)
			{
				RollbackTransaction();
				throw;
			}
			return true;
		}

		public DSSecurity GetItemsForService(string signature, string groupAlias, string ouAlias, string domainAlias, string dataDomainAlias, string serviceAlias)
		{
			// With a single alias, "all" and "any" give the same result, so passing true here
			// changes nothing.
			return GetItemsForServices(signature, groupAlias, ouAlias, domainAlias, dataDomainAlias, new string[] { serviceAlias }, true);
		}

		/// <summary>
		/// The items reachable for the user, group or org unit, kept when their schemes give all
		/// (andOperator) or any of the named services through the schemes' roles.
		/// </summary>
		public DSSecurity GetItemsForServices(string signature, string groupAlias, string ouAlias, string domainAlias, string dataDomainAlias, string[] serviceAlias, bool andOperator)
		{
			DSSecurity ds = SecurityDataFacade.GetServicesForItems(signature, groupAlias, ouAlias, domainAlias, dataDomainAlias, new string[0], true);
			List<DSSecurity.CDataItem> dropped = new List<DSSecurity.CDataItem>();
			foreach (DSSecurity.CDataItem item in ds.CDataItemTable)
			{
				List<string> services = new List<string>();
				foreach (DSSecurity.RDataAccessScheme_items rItem in item.rRSchemesSet())
					foreach (DSSecurity.RRole_accessScheme rRole in rItem.rCSchemes.rRRoleSet())
						foreach (DSSecurity.RService_hasRole rService in rRole.rCRole.rRHasServiceSet())
							services.Add(rService.rCHasService.mAlias);
				int found = 0;
				foreach (string alias in serviceAlias)
					if (services.Contains(alias))
						found++;
				// Example: asking for A and B when an item reaches only A gives found 1, so "all"
				// drops it (1 < 2) and "any" keeps it. An empty alias array keeps every item under
				// "all" and drops every item under "any".
				if (andOperator ? found < serviceAlias.Length : found == 0)
					dropped.Add(item);
			}
			// Drops are collected first and removed here, because changing CDataItemTable inside
			// its own foreach would break the enumeration; each item's link rows are removed
			// before the item.
			foreach (DSSecurity.CDataItem item in dropped)
			{
				foreach (DSSecurity.RDataAccessScheme_items rItem in item.rRSchemesSet())
					ds.RDataAccessScheme_itemsTable.RemoveRDataAccessScheme_items(rItem);
				ds.CDataItemTable.RemoveCDataItem(item);
			}
			// The removals are accepted, so the returned set carries no pending changes.
			ds.AcceptChanges();
			return ds;
		}
	}
}
