/*
 * Wraps each call to the _security back end in the same client-side routine: it builds a trace
 * prefix, records the start time, shows the wait cursor and calls GetLatestTicket. It then
 * forwards the arguments unchanged, calls SetLatestTicket, logs the elapsed time and returns the
 * back end's result. If the back end call throws, the exception is logged with LogException and
 * rethrown, and SetLatestTicket and LogTimeSpan are skipped for that call. The finally block puts
 * back whatever cursor was current before, so a failed call does not leave the wait cursor
 * showing. None of these methods inspects or changes the arguments or the result, so any checks on
 * them happen behind _security.
 */
using System;
using System.Windows.Forms;

using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Security;

namespace GALDALOR.BRIX.Security.Internal
{
	public partial class SecurityCF : ClientFacadeBase, ISecurity, ISecurityAuth
	{
		#region ISecurity Members

		/// <summary>
		/// Passes both ids and both aliases through to _security; the boolean returned is exactly
		/// the back end's, with no interpretation here.
		/// </summary>
		public virtual bool RemoveDataDomainFromCategory(Guid dataDomainId,  string dataDomainAlias, Guid catId,  string categoryAlias)
		{
			// The prefix is built from _security and the method's qualified name. Both LogTimeSpan
			// and LogException use it, so success and failure entries for one call share the same
			// label.
			string funcName = GetTracePrefix(_security, "SecurityCF.RemoveDataDomainFromCategory");

			// Taken before the cursor changes and before GetLatestTicket, so the logged span
			// covers ticket handling and the back end call, not just the remote work. For example,
			// a one-second back end call logs slightly over one second.
			DateTime startTime = DateTime.Now;

			// Saved so the finally block can restore exactly this cursor instead of assuming a
			// default one.
			Cursor currCursor = Cursor.Current;
			
			// When no cursor is current, the cursor is left alone here and is also not restored
			// later, because both steps test the same saved value.
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				// Must run before the back end call; with SetLatestTicket afterwards it brackets
				// the forwarded call.
				GetLatestTicket();

				bool result = _security.RemoveDataDomainFromCategory(dataDomainId,  dataDomainAlias, catId,  categoryAlias);

				// Reached only when the back end returned normally; if the call throws, this step
				// does not happen.
				SetLatestTicket();

				// Timing is logged only on success; a failing call produces a LogException entry
				// instead.
				LogTimeSpan(funcName, startTime, _traceSwitch);
			

				return result;
			} 
			catch(Exception e) 
			{
				// An empty string is passed as the extra message, so the entry carries only the
				// prefix and the exception itself.
				LogException(funcName, "", e, _traceSwitch, true);

				// A bare throw rethrows the same exception object with its original stack trace,
				// so callers see the back end's failure rather than one raised here.
				throw;
			}
			finally
			{
				// Runs on success and failure alike, so the cursor shown before the call comes
				// back even when the exception propagates.
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// Same wrapping as RemoveDataDomainFromCategory; role and category are each given by id
		/// and alias, forwarded in the order received.
		/// </summary>
		public virtual bool RemoveRoleFromCategory(Guid roleId,  string roleAlias, Guid categoryId,  string categoryAlias)
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.RemoveRoleFromCategory");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				bool result = _security.RemoveRoleFromCategory(roleId,  roleAlias, categoryId,  categoryAlias);

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			

				return result;
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// The org unit is identified by three values, its id, its alias and the alias of its
		/// domain, all forwarded as given; the category follows as id and alias.
		/// </summary>
		public virtual bool RemoveOrgUnitFromCategory(Guid orgUnitId,  string orgUnitAlias,  string domainAlias, Guid categoryId,  string categoryAlias)
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.RemoveOrgUnitFromCategory");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				bool result = _security.RemoveOrgUnitFromCategory(orgUnitId,  orgUnitAlias,  domainAlias, categoryId,  categoryAlias);

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			

				return result;
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// Differs from RemoveOrgUnitFromCategory only in the target, which is a role given by id
		/// and alias.
		/// </summary>
		public virtual bool RemoveOrgUnitFromRole(Guid orgUnitId,  string orgUnitAlias,  string domainAlias, Guid roleId,  string roleAlias)
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.RemoveOrgUnitFromRole");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				bool result = _security.RemoveOrgUnitFromRole(orgUnitId,  orgUnitAlias,  domainAlias, roleId,  roleAlias);

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			

				return result;
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// Batch form of RemoveOrgUnitFromRole. Both arrays go through as single arguments, so any
		/// pairing between roleIds and roleAliases, and the handling of null, empty or
		/// unequal-length arrays, is decided by _security, not here.
		/// </summary>
		public virtual bool RemoveOrgUnitFromRoles(Guid orgUnitId,  string orgUnitAlias,  string domainAlias, Guid[] roleIds,  string[] roleAliases)
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.RemoveOrgUnitFromRoles");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				// The whole batch is one back end call, so one ticket exchange and one timing
				// entry cover all roles.
				bool result = _security.RemoveOrgUnitFromRoles(orgUnitId,  orgUnitAlias,  domainAlias, roleIds,  roleAliases);

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			

				return result;
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// Users and groups are identified by id only, unlike the alias-carrying removals above.
		/// </summary>
		public virtual bool RemoveUserFromGroup(Guid userId, Guid groupId)
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.RemoveUserFromGroup");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				bool result = _security.RemoveUserFromGroup(userId, groupId);

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			

				return result;
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// As in RemoveOrgUnitFromRoles, the groupIds array is handed over untouched in one call,
		/// so a null or empty array reaches _security as is.
		/// </summary>
		public virtual bool RemoveUserFromGroups(Guid userId, Guid[] groupIds)
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.RemoveUserFromGroups");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				bool result = _security.RemoveUserFromGroups(userId, groupIds);

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			

				return result;
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// Removes by group id and role id only; the boolean is the back end's answer without
		/// change.
		/// </summary>
		public virtual bool RemoveGroupFromRole(Guid groupId, Guid roleId)
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.RemoveGroupFromRole");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				bool result = _security.RemoveGroupFromRole(groupId, roleId);

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			

				return result;
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// One back end call covers all roleIds, giving a single GetLatestTicket/SetLatestTicket
		/// pair and one logged span for the whole batch.
		/// </summary>
		public virtual bool RemoveGroupFromRoles(Guid groupId, Guid[] roleIds)
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.RemoveGroupFromRoles");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				bool result = _security.RemoveGroupFromRoles(groupId, roleIds);

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			

				return result;
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// Role-to-service counterpart of RemoveGroupFromRole, forwarding two ids.
		/// </summary>
		public virtual bool RemoveRoleFromService(Guid roleId, Guid serviceId)
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.RemoveRoleFromService");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				bool result = _security.RemoveRoleFromService(roleId, serviceId);

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			

				return result;
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// Batch form of RemoveRoleFromService, following the same single-call pattern as the other
		/// array-taking methods.
		/// </summary>
		public virtual bool RemoveRoleFromServices(Guid roleId, Guid[] serviceIds)
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.RemoveRoleFromServices");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				bool result = _security.RemoveRoleFromServices(roleId, serviceIds);

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			

				return result;
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// Despite the Set prefix, it follows the same path as the removals. The group is given by
		/// its alias plus a domain alias, the data domain by its alias, and conceptIds passes
		/// through as a string array.
		/// </summary>
		public virtual bool SetItemAccessForGroupByAlias(string groupAlias, string domainAlias, string dataDomainAlias, string[] conceptIds)
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.SetItemAccessForGroupByAlias");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				bool result = _security.SetItemAccessForGroupByAlias(groupAlias, domainAlias, dataDomainAlias, conceptIds);

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			

				return result;
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// Alias-based counterpart of SetItemAccessForGroupByAlias that takes no concept list and
		/// forwards only the three aliases.
		/// </summary>
		public virtual bool RemoveItemAccessForGroupByAlias(string groupAlias, string domainAlias, string dataDomainAlias)
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.RemoveItemAccessForGroupByAlias");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				bool result = _security.RemoveItemAccessForGroupByAlias(groupAlias, domainAlias, dataDomainAlias);

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			

				return result;
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// Id-based form of SetItemAccessForGroupByAlias; here a single domainId replaces the
		/// separate domain and data-domain aliases.
		/// </summary>
		public virtual bool SetItemAccessForGroup(Guid groupId, Guid domainId, string[] conceptIds)
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.SetItemAccessForGroup");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				bool result = _security.SetItemAccessForGroup(groupId, domainId, conceptIds);

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			

				return result;
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// Id-based counterpart of RemoveItemAccessForGroupByAlias, forwarding groupId and
		/// domainId.
		/// </summary>
		public virtual bool RemoveItemAccessForGroup(Guid groupId, Guid domainId)
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.RemoveItemAccessForGroup");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				bool result = _security.RemoveItemAccessForGroup(groupId, domainId);

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			

				return result;
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// The only method here with no return value. It still runs the full ticket, timing and
		/// cursor routine, and the only outcome the caller can observe is whether it throws.
		/// </summary>
		public virtual void InheritAllSchemesFromOuToGroups(Guid domainId, Guid ouId)
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.InheritAllSchemesFromOuToGroups");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				// With nothing to return, the try block falls through to its end after the time is
				// logged.
				_security.InheritAllSchemesFromOuToGroups(domainId, ouId);

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// Looks up a Guid by alias. Whatever Guid the back end returns is passed back unchecked,
		/// so a not-found case follows the back end's own convention.
		/// </summary>
		public virtual Guid GetDataDomainId(string alias)
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.GetDataDomainId");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				Guid result = _security.GetDataDomainId(alias);

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			

				return result;
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// Same lookup shape as GetDataDomainId, applied to filters.
		/// </summary>
		public virtual Guid GetFilterId(string alias)
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.GetFilterId");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				Guid result = _security.GetFilterId(alias);

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			
				return result;
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// Takes no arguments; the DSSecurity returned by the back end goes to the caller as
		/// received.
		/// </summary>
		public virtual DSSecurity GetAllDataDomains()
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.GetAllDataDomains");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				DSSecurity result = _security.GetAllDataDomains();

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			
				return result;
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// The includeRelatedConcepts flag is not read here; it only travels to _security, which
		/// decides what extra data the DSSecurity carries.
		/// </summary>
		public virtual DSSecurity GetDataDomainsForCategory(Guid categoryId, bool includeRelatedConcepts)
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.GetDataDomainsForCategory");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				DSSecurity result = _security.GetDataDomainsForCategory(categoryId, includeRelatedConcepts);

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			
				return result;
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// Alias form of GetDataDomainsForCategory; the flag passes through in the same position.
		/// </summary>
		public virtual DSSecurity GetDataDomainsForCategoryByAlias(string categoryAlias, bool includeRelatedConcepts)
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.GetDataDomainsForCategoryByAlias");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				DSSecurity result = _security.GetDataDomainsForCategoryByAlias(categoryAlias, includeRelatedConcepts);

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			
				return result;
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// Org unit variant keyed by ouId, with the same pass-through flag.
		/// </summary>
		public virtual DSSecurity GetDataDomainsForOrgUnit(Guid ouId, bool includeRelatedConcepts)
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.GetDataDomainsForOrgUnit");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				DSSecurity result = _security.GetDataDomainsForOrgUnit(ouId, includeRelatedConcepts);

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			
				return result;
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// Needs both the org unit alias and the domain alias, matching how the removal methods
		/// above identify an org unit.
		/// </summary>
		public virtual DSSecurity GetDataDomainsForOrgUnitByAlias(string ouAlias, string domainAlias, bool includeRelatedConcepts)
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.GetDataDomainsForOrgUnitByAlias");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				DSSecurity result = _security.GetDataDomainsForOrgUnitByAlias(ouAlias, domainAlias, includeRelatedConcepts);

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			
				return result;
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// Group variant keyed by groupId, otherwise identical to the org unit form.
		/// </summary>
		public virtual DSSecurity GetDataDomainsForGroup(Guid groupId, bool includeRelatedConcepts)
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.GetDataDomainsForGroup");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				DSSecurity result = _security.GetDataDomainsForGroup(groupId, includeRelatedConcepts);

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			
				return result;
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// Alias form for groups; like the org unit alias form, it pairs groupAlias with
		/// domainAlias.
		/// </summary>
		public virtual DSSecurity GetDataDomainsForGroupByAlias(string groupAlias, string domainAlias, bool includeRelatedConcepts)
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.GetDataDomainsForGroupByAlias");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				DSSecurity result = _security.GetDataDomainsForGroupByAlias(groupAlias, domainAlias, includeRelatedConcepts);

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			
				return result;
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// The two flags, includeFilters and includeSchemes, are forwarded in order. Because both
		/// are bool, swapping them at a call site would still compile, so argument order matters.
		/// </summary>
		public virtual DSSecurity GetDataDomain(Guid domainId, bool includeFilters, bool includeSchemes)
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.GetDataDomain");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				DSSecurity result = _security.GetDataDomain(domainId, includeFilters, includeSchemes);

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			
				return result;
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// Alias form of GetDataDomain with the same two bool flags in the same order.
		/// </summary>
		public virtual DSSecurity GetDataDomainByAlias(string domainAlias, bool includeFilters, bool includeSchemes)
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.GetDataDomainByAlias");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				DSSecurity result = _security.GetDataDomainByAlias(domainAlias, includeFilters, includeSchemes);

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			
				return result;
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// Fetches one scheme; includeRoles goes straight to _security.
		/// </summary>
		public virtual DSSecurity GetScheme(Guid schemeId, bool includeRoles)
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.GetScheme");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				DSSecurity result = _security.GetScheme(schemeId, includeRoles);

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			
				return result;
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		/// <summary>
		/// Single-argument fetch by filterId; as with the other getters, a failure reaches the
		/// caller as the original exception after being logged.
		/// </summary>
		public virtual DSSecurity GetFilter(Guid filterId)
		{
			string funcName = GetTracePrefix(_security, "SecurityCF.GetFilter");

			DateTime startTime = DateTime.Now;

			Cursor currCursor = Cursor.Current;
			
			if(currCursor != null) Cursor.Current = Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();

				DSSecurity result = _security.GetFilter(filterId);

				SetLatestTicket();

				LogTimeSpan(funcName, startTime, _traceSwitch);
			
				return result;
			} 
			catch(Exception e) 
			{
				LogException(funcName, "", e, _traceSwitch, true);

				throw;
			}
			finally
			{
				if(currCursor != null) Cursor.Current = currCursor;
			}
		}

		#endregion ISecurity Members
	}
}
