/*
 * Wraps group, role, service and user lookups on _security, and the password change and log-in
 * calls on _securityAuth, in one fixed sequence per public method. Each method builds a trace name
 * with GetTracePrefix, stamps the start time and switches a non-null current cursor to the wait
 * cursor. It then calls GetLatestTicket, the delegated member and SetLatestTicket, in that order.
 * On success it logs the elapsed span with LogTimeSpan and hands back the delegate's result
 * unchanged. On any exception it logs through LogException and rethrows, and the finally block
 * puts back the saved cursor on both paths.
 */
using System;
using System.Windows.Forms;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Security;

namespace GALDALOR.BRIX.Security.Internal
{
	public partial class SecurityCF : ClientFacadeBase, ISecurity, ISecurityAuth
	{
		#region Public methods


	/// <summary>
	/// Forwards serviceAlias and includeRelatedConcepts to the member of the same name on _security
	/// and returns its DSSecurity. No argument is checked here, so a null or empty alias reaches
	/// _security exactly as given.
	/// </summary>
	public virtual DSSecurity GetUsersForServiceByAlias(string serviceAlias, bool includeRelatedConcepts)
	{
		// The trace name joins a prefix derived from _security with a fixed method label. The same
		// string is handed to both LogTimeSpan and LogException, so every log entry for one call
		// carries the same name.
		string _traceName = GetTracePrefix (_security, "SecurityCF.GetUsersForServiceByAlias");
		// Captured before GetLatestTicket, so the start time passed to LogTimeSpan precedes both
		// ticket calls as well as the delegated call. DateTime.Now is local wall-clock time, so a
		// clock change during the call shifts the measured span.
		DateTime _traceStartTime = DateTime.Now;
		// The cursor is saved before it is changed so that finally can restore it. When this runs
		// inside another wrapped call, the saved value is already the wait cursor. The inner
		// restore then leaves the outer call's wait cursor in place, and the outer finally brings
		// back the original.
		Cursor _currentCursor = Cursor.Current;
		// A null current cursor is left alone. The matching null test in finally then skips the
		// restore, so setting and restoring always happen as a pair.
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		// Both ticket calls sit inside the try along with the delegated call. A failure in any of
		// the three is therefore logged, and the cursor is still restored.
		try
		{
			// On every path, GetLatestTicket runs before the delegated call. If it throws,
			// _security is never called and control goes straight to the catch block.
			GetLatestTicket ();
			// The returned DSSecurity is not inspected, so a null result would be timed and
			// returned like any other.
			DSSecurity _result = _security.GetUsersForServiceByAlias(serviceAlias, includeRelatedConcepts);
			// Runs only when the delegated call returned normally; an exception from _security
			// skips it.
			SetLatestTicket ();
			// Timing is logged only on success. A failed call gets an exception entry instead and
			// no timing entry.
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			// Every call site in these wrappers passes an empty second argument and the same
			// _traceSwitch used for LogTimeSpan.
			LogException (_traceName, "", _ex, _traceSwitch, true);
			// A bare throw rethrows the same exception object with its original stack trace.
			// Callers therefore see the failure from _security or a ticket call, not a new
			// exception raised by this wrapper.
			throw;
		}
		finally
		{
			// Runs on both success and failure, including when LogException itself throws.
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// Same sequence as above, forwarding groupId and includeUsers to _security.GetGroup. Guid is a
	/// value type, so Guid.Empty rather than null is the only blank id that can arrive, and it is
	/// forwarded without a check.
	/// </summary>
	public virtual DSSecurity GetGroup(System.Guid groupId, bool includeUsers)
	{
		string _traceName = GetTracePrefix (_security, "SecurityCF.GetGroup");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			DSSecurity _result = _security.GetGroup(groupId, includeUsers);
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// Both alias and domainAlias go to _security unvalidated, in the order received, together with
	/// includeUsers.
	/// </summary>
	public virtual DSSecurity GetGroupByAlias(string alias, string domainAlias, bool includeUsers)
	{
		string _traceName = GetTracePrefix (_security, "SecurityCF.GetGroupByAlias");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			DSSecurity _result = _security.GetGroupByAlias(alias, domainAlias, includeUsers);
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// The widest query here. Four pattern strings, roleAlias, the serviceAlias array, includeUsers
	/// and a QueryCondition are forwarded in declaration order. How these filters combine is
	/// decided by _security, not here.
	/// </summary>
	public virtual DSSecurity GetGroups(string aliasLike, string nameLike, string descriptionLike, string responsibleLike, string roleAlias, string[] serviceAlias, bool includeUsers, GALDALOR.BRIX.Security.QueryCondition condition)
	{
		string _traceName = GetTracePrefix (_security, "SecurityCF.GetGroups");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			// Arrays are reference types, so _security receives the same serviceAlias array
			// instance the caller holds, not a copy made by this method.
			DSSecurity _result = _security.GetGroups(aliasLike, nameLike, descriptionLike, responsibleLike, roleAlias, serviceAlias, includeUsers, condition);
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// Id-keyed counterpart of GetGroupsForRoleByAlias. Both run the identical wrapper and differ
	/// only in the key and trace label passed on.
	/// </summary>
	public virtual DSSecurity GetGroupsForRole(System.Guid roleId, bool includeRelatedConcepts)
	{
		string _traceName = GetTracePrefix (_security, "SecurityCF.GetGroupsForRole");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			DSSecurity _result = _security.GetGroupsForRole(roleId, includeRelatedConcepts);
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// Forwards roleAlias and includeRelatedConcepts; a null alias is not caught here and reaches
	/// _security as given.
	/// </summary>
	public virtual DSSecurity GetGroupsForRoleByAlias(string roleAlias, bool includeRelatedConcepts)
	{
		string _traceName = GetTracePrefix (_security, "SecurityCF.GetGroupsForRoleByAlias");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			DSSecurity _result = _security.GetGroupsForRoleByAlias(roleAlias, includeRelatedConcepts);
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// Keyed by serviceId. A failure inside _security is logged under the label GetGroupsForService
	/// before being rethrown.
	/// </summary>
	public virtual DSSecurity GetGroupsForService(System.Guid serviceId, bool includeRelatedConcepts)
	{
		string _traceName = GetTracePrefix (_security, "SecurityCF.GetGroupsForService");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			DSSecurity _result = _security.GetGroupsForService(serviceId, includeRelatedConcepts);
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// Alias-keyed counterpart of GetGroupsForService, with the same ticket bracketing and cursor
	/// handling.
	/// </summary>
	public virtual DSSecurity GetGroupsForServiceByAlias(string serviceAlias, bool includeRelatedConcepts)
	{
		string _traceName = GetTracePrefix (_security, "SecurityCF.GetGroupsForServiceByAlias");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			DSSecurity _result = _security.GetGroupsForServiceByAlias(serviceAlias, includeRelatedConcepts);
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// Takes only roleId. Unlike most lookups in this file, it has no include flag to forward.
	/// </summary>
	public virtual DSSecurity GetRole(System.Guid roleId)
	{
		string _traceName = GetTracePrefix (_security, "SecurityCF.GetRole");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			DSSecurity _result = _security.GetRole(roleId);
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// Single-argument alias lookup; the DSSecurity from _security.GetRoleByAlias is returned
	/// without further processing.
	/// </summary>
	public virtual DSSecurity GetRoleByAlias(string alias)
	{
		string _traceName = GetTracePrefix (_security, "SecurityCF.GetRoleByAlias");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			DSSecurity _result = _security.GetRoleByAlias(alias);
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// Forwards groupId and includeRelatedConcepts to _security.GetRolesForGroup.
	/// </summary>
	public virtual DSSecurity GetRolesForGroup(System.Guid groupId, bool includeRelatedConcepts)
	{
		string _traceName = GetTracePrefix (_security, "SecurityCF.GetRolesForGroup");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			DSSecurity _result = _security.GetRolesForGroup(groupId, includeRelatedConcepts);
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// Mirrors GetGroupByAlias in needing both a group alias and a domainAlias, which are forwarded
	/// in that order.
	/// </summary>
	public virtual DSSecurity GetRolesForGroupByAlias(string groupAlias, string domainAlias, bool includeRelatedConcepts)
	{
		string _traceName = GetTracePrefix (_security, "SecurityCF.GetRolesForGroupByAlias");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			DSSecurity _result = _security.GetRolesForGroupByAlias(groupAlias, domainAlias, includeRelatedConcepts);
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// Keyed by userId. As with every method here, the wait cursor stays up for the whole of both
	/// ticket calls and the delegated call.
	/// </summary>
	public virtual DSSecurity GetRolesForUser(System.Guid userId, bool includeRelatedConcepts)
	{
		string _traceName = GetTracePrefix (_security, "SecurityCF.GetRolesForUser");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			DSSecurity _result = _security.GetRolesForUser(userId, includeRelatedConcepts);
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// Identifies the user by signature plus domainAlias instead of an id. Both strings are
	/// forwarded unchanged.
	/// </summary>
	public virtual DSSecurity GetRolesForUserBySignature(string signature, string domainAlias, bool includeRelatedConcepts)
	{
		string _traceName = GetTracePrefix (_security, "SecurityCF.GetRolesForUserBySignature");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			DSSecurity _result = _security.GetRolesForUserBySignature(signature, domainAlias, includeRelatedConcepts);
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// Forwards serviceId and includeRelatedConcepts to _security.GetRolesForService.
	/// </summary>
	public virtual DSSecurity GetRolesForService(System.Guid serviceId, bool includeRelatedConcepts)
	{
		string _traceName = GetTracePrefix (_security, "SecurityCF.GetRolesForService");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			DSSecurity _result = _security.GetRolesForService(serviceId, includeRelatedConcepts);
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// Alias-keyed counterpart of GetRolesForService.
	/// </summary>
	public virtual DSSecurity GetRolesForServiceByAlias(string serviceAlias, bool includeRelatedConcepts)
	{
		string _traceName = GetTracePrefix (_security, "SecurityCF.GetRolesForServiceByAlias");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			DSSecurity _result = _security.GetRolesForServiceByAlias(serviceAlias, includeRelatedConcepts);
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// Forwards orgUnitId and includeRelatedConcepts to _security.GetRolesForOrgUnit.
	/// </summary>
	public virtual DSSecurity GetRolesForOrgUnit(System.Guid orgUnitId, bool includeRelatedConcepts)
	{
		string _traceName = GetTracePrefix (_security, "SecurityCF.GetRolesForOrgUnit");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			DSSecurity _result = _security.GetRolesForOrgUnit(orgUnitId, includeRelatedConcepts);
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// Takes catId as the id for the category lookup and forwards it unchanged.
	/// </summary>
	public virtual DSSecurity GetRolesForOrgUnitCategory(System.Guid catId, bool includeRelatedConcepts)
	{
		string _traceName = GetTracePrefix (_security, "SecurityCF.GetRolesForOrgUnitCategory");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			DSSecurity _result = _security.GetRolesForOrgUnitCategory(catId, includeRelatedConcepts);
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// Alias-keyed counterpart of GetRolesForOrgUnitCategory. Unlike GetRolesForOrgUnitByAlias, it
	/// takes no domainAlias.
	/// </summary>
	public virtual DSSecurity GetRolesForOrgUnitCategoryByAlias(string alias, bool includeRelatedConcepts)
	{
		string _traceName = GetTracePrefix (_security, "SecurityCF.GetRolesForOrgUnitCategoryByAlias");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			DSSecurity _result = _security.GetRolesForOrgUnitCategoryByAlias(alias, includeRelatedConcepts);
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// Needs orgUnitAlias together with domainAlias, matching the other alias lookups here that
	/// also take a domain.
	/// </summary>
	public virtual DSSecurity GetRolesForOrgUnitByAlias(string orgUnitAlias, string domainAlias, bool includeRelatedConcepts)
	{
		string _traceName = GetTracePrefix (_security, "SecurityCF.GetRolesForOrgUnitByAlias");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			DSSecurity _result = _security.GetRolesForOrgUnitByAlias(orgUnitAlias, domainAlias, includeRelatedConcepts);
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// Forwards three pattern strings and a QueryCondition. It has no role, service or include
	/// arguments, unlike GetGroups.
	/// </summary>
	public virtual DSSecurity GetRoles(string aliasLike, string nameLike, string descriptionLike, GALDALOR.BRIX.Security.QueryCondition condition)
	{
		string _traceName = GetTracePrefix (_security, "SecurityCF.GetRoles");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			// Any matching of the pattern strings happens inside _security; this method passes
			// them through as they are.
			DSSecurity _result = _security.GetRoles(aliasLike, nameLike, descriptionLike, condition);
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// The only parameterless query in this file. The size of the DSSecurity it returns depends
	/// entirely on _security, and the wait cursor stays up until that returns.
	/// </summary>
	public virtual DSSecurity GetAllRoles()
	{
		string _traceName = GetTracePrefix (_security, "SecurityCF.GetAllRoles");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			DSSecurity _result = _security.GetAllRoles();
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// Id lookup forwarded to _security.GetService, with the same try, catch and finally layout as
	/// every other method here.
	/// </summary>
	public virtual DSSecurity GetService(System.Guid serviceId)
	{
		string _traceName = GetTracePrefix (_security, "SecurityCF.GetService");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			DSSecurity _result = _security.GetService(serviceId);
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// Alias-keyed counterpart of GetService.
	/// </summary>
	public virtual DSSecurity GetServiceByAlias(string alias)
	{
		string _traceName = GetTracePrefix (_security, "SecurityCF.GetServiceByAlias");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			DSSecurity _result = _security.GetServiceByAlias(alias);
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// Forwards four pattern strings, including applicationLike, plus a QueryCondition to
	/// _security.GetServices.
	/// </summary>
	public virtual DSSecurity GetServices(string aliasLike, string nameLike, string descriptionLike, string applicationLike, GALDALOR.BRIX.Security.QueryCondition condition)
	{
		string _traceName = GetTracePrefix (_security, "SecurityCF.GetServices");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			DSSecurity _result = _security.GetServices(aliasLike, nameLike, descriptionLike, applicationLike, condition);
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// Delegates to _securityAuth rather than _security. It returns nothing, so success is
	/// signalled only by returning without an exception. The encrypt flag is forwarded as given.
	/// </summary>
	public virtual void ChangePassword(string userName, string domain, string oldPassword, string newPassword, bool encrypt)
	{
		// The trace prefix is derived from _securityAuth, the object actually called, not from
		// _security.
		string _traceName = GetTracePrefix (_securityAuth, "SecurityCF.ChangePassword");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			// None of the password arguments is passed to LogTimeSpan or LogException by this
			// method; only the trace name, an empty string and the exception reach the logging
			// calls.
			_securityAuth.ChangePassword(userName, domain, oldPassword, newPassword, encrypt);
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// Returns the bool from _securityAuth.LogIn as is. A false result is a normal return, so it is
	/// timed, SetLatestTicket runs and the cursor is restored just as for true.
	/// </summary>
	public virtual bool LogIn(string userName, string password)
	{
		string _traceName = GetTracePrefix (_securityAuth, "SecurityCF.LogIn");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			bool _result = _securityAuth.LogIn(userName, password);
			// If SetLatestTicket throws here, the caller gets that exception rather than the
			// result, even though _securityAuth.LogIn has already returned.
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// sessionId is an out parameter handed straight to the delegate, which satisfies the
	/// definite-assignment rule on the success path. On an exception the rethrow means the method
	/// does not return normally, so no value has to be assigned.
	/// </summary>
	public virtual bool LogInWithSession(string userName, string password, out System.Guid sessionId)
	{
		string _traceName = GetTracePrefix (_securityAuth, "SecurityCF.LogInWithSession");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			bool _result = _securityAuth.LogInWithSession(userName, password, out sessionId);
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}
	/// <summary>
	/// Unlike LogInWithSession, the caller supplies sessionId by value and gets no id back. The
	/// bool from _securityAuth is the only output.
	/// </summary>
	public virtual bool LogInWithFixedSession(string userName, string password, System.Guid sessionId)
	{
		string _traceName = GetTracePrefix (_securityAuth, "SecurityCF.LogInWithFixedSession");
		DateTime _traceStartTime = DateTime.Now;
		Cursor _currentCursor = Cursor.Current;
		if (_currentCursor != null)
			Cursor.Current = Cursors.WaitCursor;
		try
		{
			GetLatestTicket ();
			// The supplied sessionId is forwarded unchanged. Guid.Empty is not treated specially
			// here.
			bool _result = _securityAuth.LogInWithFixedSession(userName, password, sessionId);
			SetLatestTicket ();
			LogTimeSpan (_traceName, _traceStartTime, _traceSwitch);
			return _result;
		}
		catch (Exception _ex)
		{
			LogException (_traceName, "", _ex, _traceSwitch, true);
			throw;
		}
		finally
		{
			if (_currentCursor != null)
				Cursor.Current = _currentCursor;
		}
	}

		#endregion Public methods
	}
}
