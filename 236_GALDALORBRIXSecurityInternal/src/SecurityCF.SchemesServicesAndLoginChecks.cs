/*
 * Forwards security queries and checks to the object held in _security: scheme, role, service and
 * item lookups, access tests, password and signature validation, session expiry and login checks.
 * Every public method wraps its single forwarded call in the same sequence. It builds a trace
 * name, records the start time and shows the wait cursor if a cursor is current. It then calls
 * GetLatestTicket, makes the call, calls SetLatestTicket and logs the elapsed time. On any
 * exception it logs and rethrows, and the finally block restores the cursor. The methods share
 * _security, _traceSwitch and the process-wide Windows Forms cursor, and rely on GetLatestTicket
 * running before the forwarded call and SetLatestTicket after it.
 */
using System;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Security.Internal
{
	/// <summary>
	/// Client Facade for Security component.
	/// </summary>
	public partial class SecurityCF : ClientFacadeBase, ISecurity, ISecurityAuth
	{
		/// <summary>
		/// Forwards an alias lookup and returns the DSSecurity from _security as is; the steps
		/// around the call are the shared wrapper the other methods in this class copy, so a change
		/// to the pattern here must be repeated in each of them.
		/// </summary>
		public virtual DSSecurity GetFilterByAlias(string alias)
		{
			// The literal method name is combined with _security by GetTracePrefix, and the result
			// names both the timing and the exception log entries, so a renamed method must have
			// this string updated by hand.
			string methodName = GetTracePrefix(_security, "SecurityCF.GetFilterByAlias");
			// The start time is taken before the cursor swap and the ticket call, so the span
			// logged later covers the ticket handling as well as the forwarded call.
			DateTime dtStart = DateTime.Now;
			// The cursor in place on entry is kept so the finally block can put back exactly that
			// one rather than a default cursor.
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			// The wait cursor is set only when a cursor is current; the finally block checks the
			// same null condition, so it never restores a cursor that was not replaced.
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				// Runs before the forwarded call so the ticket work is done before _security is
				// used; moving it after the call would change what the call sees.
				GetLatestTicket();

				DSSecurity ret = _security.GetFilterByAlias(alias);

				// Reached only when the forwarded call returns; if it throws, control jumps to the
				// catch and SetLatestTicket is skipped for that call.
				SetLatestTicket();

				// Timing is logged only on the success path; a failed call produces an exception
				// log entry instead and no time span.
				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				// The second argument is an empty string, so no argument values from this method
				// are written by this log call; only the trace name, the exception and the switch
				// are passed.
				LogException(methodName, "", ex, _traceSwitch, true);
				// A bare throw rethrows the same exception with its original stack trace, so
				// callers see the failure from _security rather than one raised here.
				throw;
			}
			finally 
			{
				// Runs whether the call returned or threw, so a failed query never leaves the wait
				// cursor showing.
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}
		
		/// <summary>
		/// The category and domain are given by Guid; no argument is checked here, and all three
		/// are handed to _security in the order received.
		/// </summary>
		public virtual DSSecurity GetSchemesForCategory(Guid catId, Guid domainId, bool includeRoles)
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.GetSchemesForCategory");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				// includeRoles is passed through untouched; this wrapper never reads it, so
				// whatever it controls happens inside _security.
				DSSecurity ret = _security.GetSchemesForCategory(catId,domainId,includeRoles);

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}
		
		/// <summary>
		/// Alias form of the category lookup; the strings go to _security as received, null
		/// included, because nothing here inspects them.
		/// </summary>
		public virtual DSSecurity GetSchemesForCategoryByAlias(string catAlias, string domainAlias, bool includeRoles)
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.GetSchemesForCategoryByAlias");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				DSSecurity ret = _security.GetSchemesForCategoryByAlias(catAlias,domainAlias,includeRoles);

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}
		
		/// <summary>
		/// Org-unit variant keyed by Guid, following the same wrapper; a failure in _security is
		/// logged under the GetSchemesForOrgUnit trace name and rethrown.
		/// </summary>
		public virtual DSSecurity GetSchemesForOrgUnit(Guid ouId, Guid domainId, bool includeRoles)
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.GetSchemesForOrgUnit");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				DSSecurity ret = _security.GetSchemesForOrgUnit(ouId,domainId,includeRoles);

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}
		
		/// <summary>
		/// Unlike the Guid form, which takes a single domainId, this alias form takes both a domain
		/// alias and a data-domain alias and forwards the two separately.
		/// </summary>
		public virtual DSSecurity GetSchemesForOrgUnitByAlias(string ouAlias, string domainAlias, string dataDomainAlias, bool includeRoles)
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.GetSchemesForOrgUnitByAlias");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				// The four arguments keep their positions in the forwarded call, so a reorder of
				// the interface signature must be matched here.
				DSSecurity ret = _security.GetSchemesForOrgUnitByAlias(ouAlias,domainAlias,dataDomainAlias,includeRoles);

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			} 
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}
		
		/// <summary>
		/// Group lookup by Guid; the result is returned only after SetLatestTicket and the timing
		/// log have run.
		/// </summary>
		public virtual DSSecurity GetSchemesForGroup(Guid groupId, Guid domainId, bool includeRoles)
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.GetSchemesForGroup");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				DSSecurity ret = _security.GetSchemesForGroup(groupId,domainId,includeRoles);

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}
		
		/// <summary>
		/// Alias form of the group lookup, taking the same domain and data-domain alias pair as the
		/// org-unit alias method.
		/// </summary>
		public virtual DSSecurity GetSchemesForGroupByAlias(string groupAlias, string domainAlias, string dataDomainAlias, bool includeRoles)
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.GetSchemesForGroupByAlias");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				DSSecurity ret = _security.GetSchemesForGroupByAlias(groupAlias,domainAlias,dataDomainAlias,includeRoles);

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}

		/// <summary>
		/// Returns a bool rather than a data set; the caller's DSSecurity instance is handed to
		/// _security without being read or checked here.
		/// </summary>
		public virtual bool HasAccessToItem( DSSecurity ds, string Signature, string DomainAlias, string DataDomainAlias, string ServiceAlias, string ItemId)
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.HasAccessToItem");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				// The six arguments go through in the order received; the capitalised parameter
				// names do not affect the call.
				bool ret = _security.HasAccessToItem(ds,Signature,DomainAlias,DataDomainAlias,ServiceAlias,ItemId);

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				// If the access check throws, the exception propagates instead of a false result,
				// so callers must handle the failure separately from a denied check.
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}
		
		/// <summary>
		/// Single-item service lookup that takes both a group alias and an org-unit alias plus the
		/// signature and domain aliases; each is forwarded as given.
		/// </summary>
		public virtual DSSecurity GetServicesForItem(string signature, string groupAlias, string ouAlias, string domainAlias, string dataDomainAlias, string itemId)
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.GetServicesForItem");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				DSSecurity ret = _security.GetServicesForItem(signature,groupAlias,ouAlias,domainAlias,dataDomainAlias,itemId);

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}

		/// <summary>
		/// The itemIds array is forwarded as the same reference together with ignoreItemIds; this
		/// wrapper neither reads the array nor checks it for null or empty.
		/// </summary>
		public virtual DSSecurity GetServicesForItems(string signature, string groupAlias, string ouAlias, string domainAlias, string dataDomainAlias, string[] itemIds, bool ignoreItemIds)
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.GetServicesForItems");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				// The flag is passed next to the array it qualifies, and any interplay between the
				// two is left entirely to _security.
				DSSecurity ret = _security.GetServicesForItems(signature,groupAlias,ouAlias,domainAlias,dataDomainAlias,itemIds,ignoreItemIds);

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}
		
		/// <summary>
		/// Reverse of the item lookup: a single service alias yields the items, with the same
		/// signature, group, org-unit and domain arguments.
		/// </summary>
		public virtual DSSecurity GetItemsForService(string signature, string groupAlias, string ouAlias, string domainAlias, string dataDomainAlias, string serviceAlias)
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.GetItemsForService");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				DSSecurity ret = _security.GetItemsForService(signature,groupAlias,ouAlias,domainAlias,dataDomainAlias,serviceAlias);

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}
		
		/// <summary>
		/// The serviceAlias parameter is an array despite its singular name; it and andOperator are
		/// forwarded without being examined.
		/// </summary>
		public virtual DSSecurity GetItemsForServices(string signature, string groupAlias, string ouAlias, string domainAlias, string dataDomainAlias, string[] serviceAlias, bool andOperator)
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.GetItemsForServices");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				// The effect of andOperator on the combination of the listed services is decided
				// inside _security; this line only relays it.
				DSSecurity ret = _security.GetItemsForServices(signature,groupAlias,ouAlias,domainAlias,dataDomainAlias,serviceAlias,andOperator);

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}
		
		/// <summary>
		/// Role lookup for a data domain by Guid; includeRelatedConcepts is relayed unread.
		/// </summary>
		public virtual DSSecurity GetRolesForDataDomain(Guid domainId, bool includeRelatedConcepts)
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.GetRolesForDataDomain");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				DSSecurity ret = _security.GetRolesForDataDomain(domainId,includeRelatedConcepts);

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}
		
		/// <summary>
		/// Alias form of the data-domain role lookup; the alias string is the only key and is not
		/// checked here.
		/// </summary>
		public virtual DSSecurity GetRolesForDataDomainByAlias(string domainAlias, bool includeRelatedConcepts)
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.GetRolesForDataDomainByAlias");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				DSSecurity ret = _security.GetRolesForDataDomainByAlias(domainAlias,includeRelatedConcepts);

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}
		
		/// <summary>
		/// Roles are looked up by scheme Guid; the flag plays the same pass-through part as in the
		/// data-domain variants.
		/// </summary>
		public virtual DSSecurity GetRolesForScheme(Guid schemeId, bool includeRelatedConcepts)
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.GetRolesForScheme");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				DSSecurity ret = _security.GetRolesForScheme(schemeId,includeRelatedConcepts);

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}
		
		/// <summary>
		/// Takes no arguments, yet still runs GetLatestTicket and SetLatestTicket around the call
		/// like every keyed lookup.
		/// </summary>
		public virtual DSSecurity GetAllServices()
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.GetAllServices");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				DSSecurity ret = _security.GetAllServices();

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}
		
		/// <summary>
		/// Returns a plain System.Data.DataSet rather than DSSecurity, so callers receive whatever
		/// table shape _security supplies.
		/// </summary>
		public virtual System.Data.DataSet GetAllStations()
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.GetAllStations");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				// The local is typed as DataSet to match the return; the reference from _security
				// is returned without being copied.
				System.Data.DataSet ret = _security.GetAllStations();

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}

		/// <summary>
		/// Same DataSet-returning shape as the station list; only the trace name and the forwarded
		/// member differ.
		/// </summary>
		public virtual System.Data.DataSet GetAllCountries()
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.GetAllCountries");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				System.Data.DataSet ret = _security.GetAllCountries();

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}

		/// <summary>
		/// Region list, again a plain DataSet; an exception from _security is logged under the
		/// GetAllRegions name and rethrown.
		/// </summary>
		public virtual System.Data.DataSet GetAllRegions()
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.GetAllRegions");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				System.Data.DataSet ret = _security.GetAllRegions();

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}

		/// <summary>
		/// User services keyed by Guid; includeGroups is relayed so that any widening of the result
		/// to group memberships happens inside _security.
		/// </summary>
		public virtual DSSecurity GetServicesForUser(Guid userId, bool includeGroups)
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.GetServicesForUser");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				DSSecurity ret = _security.GetServicesForUser(userId,includeGroups);

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}
		
		/// <summary>
		/// Signature-based form of the user service lookup, which adds a domain alias that the Guid
		/// form does not take.
		/// </summary>
		public virtual DSSecurity GetServicesForUserBySignature(string signature, string domainAlias, bool includeGroups)
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.GetServicesForUserBySignature");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				DSSecurity ret = _security.GetServicesForUserBySignature(signature, domainAlias, includeGroups);

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}
		
		/// <summary>
		/// Group services by Guid; this differs from the scheme lookup for groups, which also takes
		/// a domain Guid and an includeRoles flag.
		/// </summary>
		public virtual DSSecurity GetServicesForGroup(Guid groupId, bool includeRelatedConcepts)
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.GetServicesForGroup");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				DSSecurity ret = _security.GetServicesForGroup(groupId,includeRelatedConcepts);

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}
		
		/// <summary>
		/// Alias form of the group service lookup, which adds the domain alias that the Guid form
		/// does not need.
		/// </summary>
		public virtual DSSecurity GetServicesForGroupByAlias(string groupAlias, string domainAlias, bool includeRelatedConcepts)
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.GetServicesForGroupByAlias");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				DSSecurity ret = _security.GetServicesForGroupByAlias(groupAlias,domainAlias,includeRelatedConcepts);

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}
		
		/// <summary>
		/// Role services keyed by Guid, with includeRelatedConcepts relayed as in the other role
		/// and group lookups.
		/// </summary>
		public virtual DSSecurity GetServicesForRole(Guid roleId, bool includeRelatedConcepts)
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.GetServicesForRole");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				DSSecurity ret = _security.GetServicesForRole(roleId,includeRelatedConcepts);

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}
		
		/// <summary>
		/// Alias form of the role service lookup; unlike the group alias form, no domain alias is
		/// taken.
		/// </summary>
		public virtual DSSecurity GetServicesForRoleByAlias(string roleAlias, bool includeRelatedConcepts)
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.GetServicesForRoleByAlias");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				DSSecurity ret = _security.GetServicesForRoleByAlias(roleAlias,includeRelatedConcepts);

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}

		/// <summary>
		/// The password reaches _security exactly as given; because LogException receives an empty
		/// detail string, this wrapper does not write the password into its exception log entry.
		/// </summary>
		public virtual bool ValidatePassword(string password, string signature)
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.ValidatePassword");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				// Argument order is password then signature, the same order as the parameters, and
				// the result is relayed as a bool.
				bool ret = _security.ValidatePassword(password, signature);

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}

		/// <summary>
		/// isInternal is relayed beside the signature; this wrapper does not branch on it.
		/// </summary>
		public virtual bool ValidateSignature(string signature, bool isInternal)
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.ValidateSignature");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				// A false result returns normally and is timed like a success; only an exception
				// takes the logging and rethrow path.
				bool ret = _security.ValidateSignature(signature, isInternal);

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}

		/// <summary>
		/// Returns a DateTime value; on failure no fallback time is produced, because the exception
		/// is rethrown after logging.
		/// </summary>
		public virtual System.DateTime GetSessionExpiryTime(Guid sessionId)
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.GetSessionExpiryTime");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				// The value from _security is returned unaltered; no time-zone or clock adjustment
				// is made here.
				DateTime ret = _security.GetSessionExpiryTime(sessionId);

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}

		/// <summary>
		/// The string from _security is returned unaltered, null included, since this wrapper never
		/// inspects it.
		/// </summary>
		public virtual string CheckLogin(Guid sessionId)
		{
			string methodName = GetTracePrefix(_security, "SecurityCF.CheckLogin");
			DateTime dtStart = DateTime.Now;
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			if (oldCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				// Like every other method, this still calls GetLatestTicket first, so the login
				// check runs with the same ticket handling as the data lookups.
				string ret = _security.CheckLogin(sessionId);

				SetLatestTicket();

				LogTimeSpan(methodName, dtStart, _traceSwitch);

				return ret;
			}
			catch(Exception ex) 
			{
				// A failed login check is logged and rethrown rather than turned into a return
				// value, so callers must catch the exception.
				LogException(methodName, "", ex, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (oldCursor != null) System.Windows.Forms.Cursor.Current = oldCursor;
			}
		}
	}
}
