/*
 * Forwards each ISecurity operation in this part of SecurityCF to the _security object, with the
 * arguments unchanged, and returns its result as is. These operations delete entities, link
 * schemes, roles, org units and users, and look up ids and org unit data. Every method wraps the
 * forwarded call in the same sequence: it builds a trace prefix, records a start time and shows
 * the wait cursor. It then calls GetLatestTicket, makes the call, calls SetLatestTicket, passes
 * the start time to LogTimeSpan and finally restores the cursor. On failure the exception goes to
 * LogException and is rethrown unchanged, so callers still receive it. The helpers and
 * _traceSwitch come from the rest of the class or from ClientFacadeBase.
 */
namespace GALDALOR.BRIX.Security.Internal {
	using System;
	using System.Web.Services;
	using GALDALOR.BRIX.Basis;
	using GALDALOR.BRIX.Security;


	public partial class SecurityCF : ClientFacadeBase, ISecurity, ISecurityAuth
	{
		#region ISecurity Members

	
		/// <summary>
		/// Like every wrapper here it is virtual, so a subclass can replace the whole sequence. The
		/// boolean comes straight from _security.DeleteDataDomain and is neither inspected nor
		/// altered on the way back.
		/// </summary>
		public virtual bool DeleteDataDomain(Guid domainId, string alias)
		{
			// The literal method name is the label used by both LogTimeSpan and LogException. If a
			// wrapper is copied and this literal is not updated, its timings and errors are
			// reported under the wrong operation.
			string prefix = GetTracePrefix(_security, "SecurityCF.DeleteDataDomain");
			// DateTime.Now gives local time. It is read before the cursor and ticket steps, so the
			// start value later handed to LogTimeSpan precedes GetLatestTicket, the forwarded call
			// and SetLatestTicket.
			DateTime timestamp = DateTime.Now;
			// Cursor.Current is shared UI state for the application. The current value is saved so
			// that the finally block puts back exactly what was showing before, rather than a
			// default cursor.
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			// When no cursor is current, the wait cursor is not set, and the matching null check
			// in finally then leaves the cursor alone. Setting and restoring stay paired on the
			// same saved value.
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				// GetLatestTicket runs before the forwarded call, and SetLatestTicket runs only
				// after that call returns normally. If _security throws, control jumps straight to
				// catch, so SetLatestTicket is not run for a failed call.
				GetLatestTicket();
				bool returnValue = _security.DeleteDataDomain(domainId, alias);
				SetLatestTicket();
				// This point is reached only when the call and SetLatestTicket both succeed. A
				// failed call produces no LogTimeSpan entry from this method and is reported
				// through LogException instead.
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				// No extra message text is supplied here. The prefix and the exception object are
				// what LogException receives to identify the failure.
				LogException(prefix, "", e, _traceSwitch, true);
				// A bare throw rethrows the same exception object with its original stack trace.
				// Callers can therefore still catch and handle the failure after it has been
				// logged here.
				throw;
			}
			finally
			{
				// This runs on both the success path and the exception path, so a failed call
				// cannot leave the wait cursor showing.
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}
	
		/// <summary>
		/// The org unit is identified by its id plus the org unit alias and the domain alias. All
		/// three are forwarded in the same order, with no argument checks in this wrapper.
		/// </summary>
		public virtual bool DeleteOrgUnit(Guid orgUnitId, string orgUnitAlias, string domainAlias)
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.DeleteOrgUnit");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				// Both aliases are strings, so swapping them at a call site still compiles but
				// sends a different identification to _security.
				bool returnValue = _security.DeleteOrgUnit(orgUnitId, orgUnitAlias, domainAlias);
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}

	
		/// <summary>
		/// Follows the same sequence as DeleteDataDomain. groupAlias and domainAlias are passed in
		/// that order, and any handling of null or empty aliases is left to _security.
		/// </summary>
		public virtual bool DeleteGroup(Guid groupId, string groupAlias, string domainAlias)
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.DeleteGroup");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				bool returnValue = _security.DeleteGroup(groupId, groupAlias, domainAlias);
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}

	
		/// <summary>
		/// The user is addressed by id, signature and domain alias, all forwarded unchanged. The
		/// boolean result is returned without interpretation.
		/// </summary>
		public virtual bool DeleteUser(Guid userId, string signature, string domainAlias)
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.DeleteUser");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				bool returnValue = _security.DeleteUser(userId, signature, domainAlias);
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}

	
		/// <summary>
		/// Takes an id and an alias only, with no domain alias. Whatever boolean
		/// _security.DeleteRole yields is passed straight back.
		/// </summary>
		public virtual bool DeleteRole(Guid roleId, string alias)
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.DeleteRole");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				bool returnValue = _security.DeleteRole(roleId, alias);
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}

	
		/// <summary>
		/// The parameter catId is forwarded as the first argument of DeleteCategory. Exceptions
		/// follow the same log-then-rethrow path as every other wrapper here.
		/// </summary>
		public virtual bool DeleteCategory(Guid catId, string alias)
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.DeleteCategory");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				bool returnValue = _security.DeleteCategory(catId, alias);
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}

	
		/// <summary>
		/// Same wrapper sequence. The cursor is restored in finally even when DeleteService throws.
		/// </summary>
		public virtual bool DeleteService(Guid serviceId, string alias)
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.DeleteService");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				bool returnValue = _security.DeleteService(serviceId, alias);
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}

	
		/// <summary>
		/// Both parameters are Guids, so their order is checked only by position. itemId goes first
		/// and schemeId second, exactly as in the call below.
		/// </summary>
		public virtual bool AddItemToScheme(Guid itemId, Guid schemeId)
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.AddItemToScheme");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				bool returnValue = _security.AddItemToScheme(itemId, schemeId);
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}

	
		/// <summary>
		/// schemeId comes first and catId second. Exchanging two Guids at a call site compiles
		/// without complaint and links the wrong pair.
		/// </summary>
		public virtual bool AddSchemeToCategory(Guid schemeId, Guid catId)
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.AddSchemeToCategory");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				bool returnValue = _security.AddSchemeToCategory(schemeId, catId);
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}

	
		/// <summary>
		/// Keeps the scheme-first order used by the other AddSchemeTo wrappers. The org unit id is
		/// forwarded as ouId.
		/// </summary>
		public virtual bool AddSchemeToOrgUnit(Guid schemeId, Guid ouId)
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.AddSchemeToOrgUnit");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				bool returnValue = _security.AddSchemeToOrgUnit(schemeId, ouId);
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}

	
		/// <summary>
		/// Again schemeId is first and groupId second. The boolean result is returned unchanged.
		/// </summary>
		public virtual bool AddSchemeToGroup(Guid schemeId, Guid groupId)
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.AddSchemeToGroup");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				bool returnValue = _security.AddSchemeToGroup(schemeId, groupId);
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}

	
		/// <summary>
		/// This is the single-role variant; AddSchemeToRoles below takes an array of role ids
		/// instead.
		/// </summary>
		public virtual bool AddSchemeToRole(Guid schemeId, Guid roleId)
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.AddSchemeToRole");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				bool returnValue = _security.AddSchemeToRole(schemeId, roleId);
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}

	
		/// <summary>
		/// The roleIds array is handed to _security as the same reference. This wrapper does not
		/// check it for null, emptiness or repeated ids.
		/// </summary>
		public virtual bool AddSchemeToRoles(Guid schemeId, Guid[] roleIds)
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.AddSchemeToRoles");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				bool returnValue = _security.AddSchemeToRoles(schemeId, roleIds);
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}

	
		/// <summary>
		/// Guids and aliases alternate here: role id, role alias, category id, category alias. They
		/// are forwarded in that exact order.
		/// </summary>
		public virtual bool AddRoleToCategory(Guid roleId, string roleAlias, Guid categoryId, string categoryAlias)
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.AddRoleToCategory");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				bool returnValue = _security.AddRoleToCategory(roleId, roleAlias, categoryId, categoryAlias);
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}

	
		/// <summary>
		/// The five arguments are org unit id, org unit alias, domain alias, category id and
		/// category alias, passed through positionally. The three aliases are all strings, so their
		/// order matters.
		/// </summary>
		public virtual bool AddOrgUnitToCategory(Guid orgUnitId, string orgUnitAlias, string domainAlias, Guid categoryId, string categoryAlias)
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.AddOrgUnitToCategory");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				bool returnValue = _security.AddOrgUnitToCategory(orgUnitId, orgUnitAlias, domainAlias, categoryId, categoryAlias);
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}

	
		/// <summary>
		/// This has the same shape as AddOrgUnitToCategory, but with a role id and role alias as
		/// the target. No argument checks are made here.
		/// </summary>
		public virtual bool AddOrgUnitToRole(Guid orgUnitId, string orgUnitAlias, string domainAlias, Guid roleId, string roleAlias)
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.AddOrgUnitToRole");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				bool returnValue = _security.AddOrgUnitToRole(orgUnitId, orgUnitAlias, domainAlias, roleId, roleAlias);
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}

	
		/// <summary>
		/// roleIds and roleAliases are forwarded as two separate arrays. No comparison of their
		/// lengths or contents happens in this wrapper.
		/// </summary>
		public virtual bool AddOrgUnitToRoles(Guid orgUnitId, string orgUnitAlias, string domainAlias, Guid[] roleIds, string[] roleAliases)
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.AddOrgUnitToRoles");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				bool returnValue = _security.AddOrgUnitToRoles(orgUnitId, orgUnitAlias, domainAlias, roleIds, roleAliases);
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}

	
		/// <summary>
		/// userId goes first and groupId second, both as Guids. The boolean from _security is
		/// returned unchanged.
		/// </summary>
		public virtual bool AddUserToGroup(Guid userId, Guid groupId)
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.AddUserToGroup");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				bool returnValue = _security.AddUserToGroup(userId, groupId);
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}

	
		/// <summary>
		/// groupIds is passed on as the same array reference, including a null or empty array. Any
		/// handling of those cases is left to _security.
		/// </summary>
		public virtual bool AddUserToGroups(Guid userId, Guid[] groupIds)
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.AddUserToGroups");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				bool returnValue = _security.AddUserToGroups(userId, groupIds);
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}

	
		/// <summary>
		/// Returns whatever Guid _security yields. Guid.Empty and every other value are handed back
		/// the same way, so any not-found check is up to the caller.
		/// </summary>
		public virtual Guid GetUserId(string userName, string domainAlias)
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.GetUserId");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				Guid returnValue = _security.GetUserId(userName, domainAlias);
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}

	
		/// <summary>
		/// Lookup by group alias within a domain alias. The Guid result is passed through with no
		/// check for Guid.Empty.
		/// </summary>
		public virtual Guid GetGroupId(string groupAlias, string domainAlias)
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.GetGroupId");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				Guid returnValue = _security.GetGroupId(groupAlias, domainAlias);
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}

	
		/// <summary>
		/// Takes a role alias only, with no domain alias. The result is returned without
		/// interpretation.
		/// </summary>
		public virtual Guid GetRoleId(string roleAlias)
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.GetRoleId");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				Guid returnValue = _security.GetRoleId(roleAlias);
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}

	
		/// <summary>
		/// Lookup by service alias. Errors are logged and rethrown, and no default Guid is
		/// substituted on failure.
		/// </summary>
		public virtual Guid GetServiceId(string serviceAlias)
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.GetServiceId");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				Guid returnValue = _security.GetServiceId(serviceAlias);
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}

	
		/// <summary>
		/// The org unit alias and the domain alias are both strings and are forwarded in this
		/// order.
		/// </summary>
		public virtual Guid GetOrgUnitId(string orgUnitAlias, string domainAlias)
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.GetOrgUnitId");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				Guid returnValue = _security.GetOrgUnitId(orgUnitAlias, domainAlias);
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}

	
		/// <summary>
		/// Takes a single alias and returns the Guid that _security gives for it. The cursor and
		/// ticket steps are the same as in every other wrapper.
		/// </summary>
		public virtual Guid GetOrgUnitCategoryId(string alias)
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.GetOrgUnitCategoryId");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				Guid returnValue = _security.GetOrgUnitCategoryId(alias);
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}

		
		/// <summary>
		/// The thirteen string filters and the condition are forwarded positionally. Because all of
		/// the filters are strings, reordering them here or in the call below still compiles but
		/// applies a filter to the wrong field.
		/// </summary>
		public virtual Guid[] GetOrgUnitIds(string aliasLike, string nameLike, string descriptionLike, 
			string stationLike, string regionLike, string countryLike, string domainLike, 
			string externalSourceLike, string externalIdLike, 
			string categoryAlias, string roleAlias, string serviceAlias, 
			string signatureLike, QueryCondition condition)
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.GetOrgUnitIds");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				// The argument list must match the parameter list above one for one. The line
				// breaks follow the same grouping as the signature so the two lists can be
				// compared at a glance.
				Guid[] returnValue = _security.GetOrgUnitIds(
					aliasLike, nameLike, descriptionLike, 
					stationLike, regionLike, countryLike, domainLike,
					externalSourceLike, externalIdLike,
					categoryAlias, roleAlias, serviceAlias,
					signatureLike, condition);
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}

	
		/// <summary>
		/// Takes no arguments. The array reference from _security is returned as is, whether it is
		/// null, empty or filled.
		/// </summary>
		public virtual Guid[] GetAllOrgUnitIds()
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.GetAllOrgUnitIds");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				Guid[] returnValue = _security.GetAllOrgUnitIds();
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}

		
		/// <summary>
		/// This wrapper uses the same thirteen string filters as GetOrgUnitIds, plus includeGroups
		/// and includeUsers placed between signatureLike and condition. It returns a DSSecurity
		/// object instead of an id array.
		/// </summary>
		public virtual DSSecurity GetOrgUnits(string aliasLike, string nameLike, string descriptionLike, 
			string stationLike, string regionLike, string countryLike, string domainLike, 
			string externalSourceLike, string externalIdLike, 
			string categoryAlias, string roleAlias, string serviceAlias, 
			string signatureLike, bool includeGroups, bool includeUsers, QueryCondition condition)
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.GetOrgUnits");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				// The two booleans must stay in this position. Swapping includeGroups and
				// includeUsers still compiles but exchanges their meaning in the request.
				DSSecurity returnValue = _security.GetOrgUnits(
					aliasLike, nameLike, descriptionLike, 
					stationLike, regionLike, countryLike, domainLike,
					externalSourceLike, externalIdLike,
					categoryAlias, roleAlias, serviceAlias,
					signatureLike, includeGroups, includeUsers, condition);
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}

	
		/// <summary>
		/// This is the unfiltered counterpart of GetOrgUnits; only the two include flags are
		/// forwarded.
		/// </summary>
		public virtual DSSecurity GetAllOrgUnits(bool includeGroups, bool includeUsers)
		{
			string prefix = GetTracePrefix(_security, "SecurityCF.GetAllOrgUnits");
			DateTime timestamp = DateTime.Now;
			System.Windows.Forms.Cursor initialCursor = System.Windows.Forms.Cursor.Current;
			if (initialCursor != null) System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try 
			{
				GetLatestTicket();
				// The DSSecurity instance is returned exactly as _security produced it, with no
				// copying or post-processing here.
				DSSecurity returnValue = _security.GetAllOrgUnits(includeGroups, includeUsers);
				SetLatestTicket();
				LogTimeSpan(prefix, timestamp, _traceSwitch);
				return returnValue;
			}
			catch (Exception e)
			{
				LogException(prefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				// As in every wrapper, the cursor is restored only when one was saved at entry.
				if (initialCursor != null) System.Windows.Forms.Cursor.Current = initialCursor;
			}
		}
		#endregion
	}
}
