using System;
using GALDALOR.BRIX.Basis;
using System.Web.Services;
using System.Windows.Forms;
using System.Xml.Serialization;
using GALDALOR.BRIX.Security;
using GALDALOR.BRIX.Security.Internal;

namespace GALDALOR.BRIX.Security.Internal
{
	/// <summary>
	/// Client facade for the Security business facade
	/// </summary>
	public partial class SecurityCF : GALDALOR.BRIX.Basis.ClientFacadeBase, GALDALOR.BRIX.Security.Internal.ISecurity, GALDALOR.BRIX.Basis.ISecurityAuth
	{
		/// Facade method for CreateSessionForUser
		/// <summary>
		/// Creates a session for a user
		/// </summary>
		/// <remarks> Creates a session and supplies the session id,
		/// that is used for all the security methods that require
		/// a session id.
		/// </remarks>
		/// <param name="userId">User id</param>
		/// <param name="provider">Provider ID (required when encrypting password)</param>
		/// <param name="providerUserId">Provider user id (required when encrypting password)</param>
		/// <returns>Session id</returns>
		public virtual System.Guid CreateSessionForUser(
			System.String userId, GALDALOR.BRIX.Security.Internal.AuthProviderEnum provider, System.String providerUserId) 
		{
			// Every method below follows the same pattern: get the ticket, make the call, store
			// the ticket, log the timing. Keep that order when adding a method, so the service
			// always sees the latest ticket and the one it hands back is the one kept.
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.CreateSessionForUser");
			// DateTime.Now is read before the cursor change and the ticket load, so the logged
			// span covers the whole wrapper, not just the remote call.
			System.DateTime timeStart = System.DateTime.Now;
			System.Guid returnValue;

			// The cursor is captured before any change, so the finally block can put back exactly
			// what the caller had rather than assuming the default arrow.
			Cursor previousCursor = Cursor.Current;

			// The wait cursor is shown only when a cursor was already set. With a null current
			// cursor, neither this step nor the restore in finally touches Cursor.Current.
			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				// The ticket has to be loaded before the remote call, because the call carries the
				// login ticket with it.
				GetLatestTicket();
				returnValue = _security.CreateSessionForUser(
					userId, provider, providerUserId);
				// This runs only after the call returns normally. If the call throws, the ticket
				// is not stored again and the ticket from before the call stays in effect.
				SetLatestTicket();
				// Timing is logged only on success. A failed call is logged through LogException
				// instead, so no call gets both entries.
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				// The empty string is the extra message argument. The exception goes to the log
				// before it is rethrown, so the failure is recorded even if the caller swallows
				// it.
				LogException(tracePrefix, "", e, _traceSwitch, true);
				// A bare throw keeps the original stack trace. Changing it to "throw e" would
				// reset the trace to this line.
				throw;
			}
			finally
			{
				// Restoring in finally means a failed call never leaves the wait cursor stuck on
				// screen. The same null check as above keeps the restore paired with the swap.
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}

			// returnValue is only assigned inside try, but the compiler accepts this because every
			// catch path rethrows, so this line is reached only after a successful call.
			return returnValue;
		}


		/// Facade method for CreateFixedSessionForUser
		/// <summary>
		/// Creates a session for a user
		/// </summary>
		/// <remarks> Creates a session with the supplied session id,
		/// that is used for all the security methods that require
		/// a session id.
		/// </remarks>
		/// <param name="userId">User id</param>
		/// <param name="provider">Provider ID (required when encrypting password)</param>
		/// <param name="providerUserId">Provider user id (required when encrypting password)</param>
		/// <param name="sessionId">Session id</param>
		public virtual void CreateFixedSessionForUser(
			System.String userId, GALDALOR.BRIX.Security.Internal.AuthProviderEnum provider, System.String providerUserId, System.Guid sessionId) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.CreateFixedSessionForUser");
			System.DateTime timeStart = System.DateTime.Now;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				// The caller supplies the session id. Nothing here checks it, so Guid.Empty or an
				// id already in use goes to the service unchanged.
				_security.CreateFixedSessionForUser(
					userId, provider, providerUserId, sessionId);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}
		}


		/// Facade method for ChangeExpiryTime
		/// <summary>
		/// Changes expiry time for session
		/// </summary>
		/// <remarks> Extends the expiry time of the specified session
		/// or revokes it (if required) by supplying a negative integer.
		/// </remarks>
		/// <param name="sessionId">Session to process</param>
		/// <param name="minutesToAdd">Number of minutes to add to session expiry time</param>
		public virtual void ChangeExpiryTime(
			System.Guid sessionId, System.Int32 minutesToAdd) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.ChangeExpiryTime");
			System.DateTime timeStart = System.DateTime.Now;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				// minutesToAdd is passed through as given. Per the remarks, a negative value
				// revokes the session rather than extending it, and zero reaches the service too.
				_security.ChangeExpiryTime(
					sessionId, minutesToAdd);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}
		}


		/// Facade method for SetPassword
		/// <summary>
		/// Sets password
		/// </summary>
		/// <remarks> Changes user in specifed domain and store in this domain
		/// </remarks>
		/// <param name="userName">User username</param>
		/// <param name="domainAlias">Domain alias</param>
		/// <param name="password">New user's password</param>
		/// <returns>Encrypted password</returns>
		public virtual System.String SetPassword(
			System.String userName, System.String domainAlias, System.String password) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.SetPassword");
			System.DateTime timeStart = System.DateTime.Now;
			// Declared without a value. The compiler allows this because the only way past the try
			// block without an exception is through the assignment.
			System.String returnValue;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				// The plain-text password is passed straight to the service. What comes back is
				// the encrypted form, which DecryptPassword accepts.
				returnValue = _security.SetPassword(
					userName, domainAlias, password);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}

			return returnValue;
		}


		/// Facade method for DecryptPassword
		/// <summary>
		/// Decrypts password
		/// </summary>
		/// <remarks> Decrypts password
		/// </remarks>
		/// <param name="password">Encrypted password</param>
		/// <returns>Decrypted password</returns>
		public virtual System.String DecryptPassword(
			System.String password) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.DecryptPassword");
			System.DateTime timeStart = System.DateTime.Now;
			System.String returnValue;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				// The ticket is refreshed before this call as well, so decryption goes through the
				// same authenticated path as the other methods.
				returnValue = _security.DecryptPassword(
					password);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}

			return returnValue;
		}


		/// Facade method for CreateScheme
		/// <summary>
		/// Creates a scheme
		/// </summary>
		/// <param name="domainId">Domain id that scheme belong to</param>
		/// <param name="filterId">Filter id</param>
		/// <param name="useFilters">Use or not filter</param>
		/// <param name="required">Required</param>
		/// <returns>Scheme id</returns>
		public virtual System.Guid CreateScheme(
			System.Guid domainId, System.Guid filterId, System.Boolean useFilters, System.Boolean required) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.CreateScheme");
			System.DateTime timeStart = System.DateTime.Now;
			System.Guid returnValue;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				// filterId is sent even when useFilters is false. Any decision about ignoring it
				// is left to the service.
				returnValue = _security.CreateScheme(
					domainId, filterId, useFilters, required);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}

			return returnValue;
		}


		/// Facade method for CreateItem
		/// <summary>
		/// Creates a item
		/// </summary>
		/// <remarks> Creates a item and returns a new item id.
		/// In this method we create new item in one domain and
		/// concept as well.
		/// </remarks>
		/// <param name="domainId">Domain id</param>
		/// <param name="conceptId">Concept id</param>
		/// <param name="conceptName">Concept name</param>
		/// <returns>Item id</returns>
		public virtual System.Guid CreateItem(
			System.Guid domainId, System.String conceptId, System.String conceptName) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.CreateItem");
			System.DateTime timeStart = System.DateTime.Now;
			System.Guid returnValue;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				// conceptId is a string here, unlike the Guid ids elsewhere, and both concept
				// values are forwarded without checks.
				returnValue = _security.CreateItem(
					domainId, conceptId, conceptName);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}

			return returnValue;
		}


		/// Facade method for CreateFilter
		/// <summary>
		/// Creates a filter
		/// </summary>
		/// <param name="domainId">Domain id</param>
		/// <param name="name">Filter name</param>
		/// <param name="description">Filter description</param>
		/// <param name="alias">Filter alias</param>
		/// <param name="sqlFunctionName">SQL function name</param>
		/// <param name="functionName">Function name</param>
		/// <param name="sqlFunctionBody">SQL function body</param>
		/// <param name="functionBody">Function body</param>
		/// <param name="filterType">Filter type</param>
		/// <param name="active">Active</param>
		/// <returns>Filter id</returns>
		public virtual System.Guid CreateFilter(
			System.Guid domainId, System.String name, System.String description, System.String alias, System.String sqlFunctionName, System.String functionName, System.String sqlFunctionBody, System.String functionBody, FilterTypeEnum filterType, System.Boolean active) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.CreateFilter");
			System.DateTime timeStart = System.DateTime.Now;
			System.Guid returnValue;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				// Both the SQL and the non-SQL function names and bodies are forwarded as raw
				// strings. This facade does not validate or escape them.
				returnValue = _security.CreateFilter(
					domainId, name, description, alias, sqlFunctionName, functionName, sqlFunctionBody, functionBody, filterType, active);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}

			return returnValue;
		}


		/// Facade method for CreateDataDomain
		/// <summary>
		/// Creates a data domain
		/// </summary>
		/// <remarks> Creates data domain and returns a new domain id.
		/// </remarks>
		/// <param name="name">Domain name. Only ASCII-7 characters are allowed</param>
		/// <param name="description">Domain description</param>
		/// <param name="alias">Domain alias. ASP.NET application virtual path cannot contain characters that require URL-encoding. Can be empty</param>
		/// <param name="conceptName">Predefined concept. Specifies location of all users and orgunits from this domain. If empty then any user in any domain can see users from any domain</param>
		/// <param name="conceptLocation">Predefined concept attribute name. Are used when predefined concept specified</param>
		/// <param name="active">Active</param>
		/// <returns>Domain id</returns>
		public virtual System.Guid CreateDataDomain(
			System.String name, System.String description, System.String alias, System.String conceptName, System.String conceptLocation, System.Boolean active) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.CreateDataDomain");
			System.DateTime timeStart = System.DateTime.Now;
			System.Guid returnValue;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				// The ASCII-7 rule on name and the URL-safe rule on alias in the parameter notes
				// are not enforced here. Values that break them reach the service as they are.
				returnValue = _security.CreateDataDomain(
					name, description, alias, conceptName, conceptLocation, active);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}

			return returnValue;
		}


		/// Facade method for CreateOrgUnit
		/// <summary>
		/// Creates a OrgUnit
		/// </summary>
		/// <remarks> Creates OrgUnit and returns a new OrgUnit id.
		/// </remarks>
		/// <param name="name">OrgUnit name</param>
		/// <param name="description">OrgUnit description</param>
		/// <param name="alias">OrgUnit alias</param>
		/// <param name="externalSource">External source</param>
		/// <param name="externalId">External id</param>
		/// <param name="created">Creation date</param>
		/// <param name="active">Active</param>
		/// <param name="domainAlias">Domain alias</param>
		/// <param name="country">Country</param>
		/// <param name="region">Region</param>
		/// <param name="station">Station</param>
		/// <param name="melvenixDomain">Domain</param>
		/// <param name="visibility">Visibility</param>
		/// <param name="adminPassword">Administrator password</param>
		/// <param name="adminEMail">Administrator e-mail</param>
		/// <returns>OrgUnit id</returns>
		public virtual System.Guid CreateOrgUnit(
			System.String name, System.String description, System.String alias, System.String externalSource, System.String externalId, System.DateTime created, System.Boolean active, System.String domainAlias, System.String country, System.String region, System.String station, System.String melvenixDomain, VisibilityEnum visibility, System.String adminPassword, System.String adminEMail) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.CreateOrgUnit");
			System.DateTime timeStart = System.DateTime.Now;
			System.Guid returnValue;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				// The argument order must match the service signature exactly. Several
				// neighbouring parameters are strings, so a swap would still compile.
				returnValue = _security.CreateOrgUnit(
					name, description, alias, externalSource, externalId, created, active, domainAlias, country, region, station, melvenixDomain, visibility, adminPassword, adminEMail);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}

			return returnValue;
		}


		/// Facade method for NewCreateOrgUnit
		/// <summary>
		/// Creates a OrgUnit
		/// </summary>
		/// <remarks> Creates OrgUnit and returns a new OrgUnit id.
		/// </remarks>
		/// <param name="name">OrgUnit name</param>
		/// <param name="description">OrgUnit description</param>
		/// <param name="alias">OrgUnit alias</param>
		/// <param name="externalSource">External source</param>
		/// <param name="externalId">External id</param>
		/// <param name="created">Creation date</param>
		/// <param name="active">Active</param>
		/// <param name="domainAlias">Domain alias</param>
		/// <param name="country">Country</param>
		/// <param name="region">Region</param>
		/// <param name="station">Station</param>
		/// <param name="melvenixDomain">Domain</param>
		/// <param name="visibility">Visibility</param>
		/// <param name="adminPassword">Administrator password</param>
		/// <param name="adminEMail">Administrator e-mail</param>
		/// <returns>OrgUnit id</returns>
		public virtual System.Guid NewCreateOrgUnit(
			System.String name, System.String description, System.String alias, System.String externalSource, System.String externalId, System.DateTime created, System.Boolean active, System.String domainAlias, System.String country, System.String region, System.String station, System.String melvenixDomain, VisibilityEnum visibility, System.String adminPassword, System.String adminEMail, string adminUsername, string adminExternalSource, string adminExternalId) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.NewCreateOrgUnit");
			System.DateTime timeStart = System.DateTime.Now;
			System.Guid returnValue;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				// This call takes the same arguments as CreateOrgUnit plus three admin account
				// fields on the end. Keep the shared prefix in the same order as CreateOrgUnit
				// when changing either one.
				returnValue = _security.NewCreateOrgUnit(
					name, description, alias, externalSource, externalId, created, active, domainAlias, country, region, station, melvenixDomain, visibility, adminPassword, adminEMail, adminUsername, adminExternalSource, adminExternalId);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}

			return returnValue;
		}


		/// Facade method for CreateCategory
		/// <summary>
		/// Creates a category
		/// </summary>
		/// <remarks> Creates a category. Category is used for grouping objects
		/// in visual applications.
		/// </remarks>
		/// <param name="name">Category name</param>
		/// <param name="description">Category description</param>
		/// <param name="alias">Category alias</param>
		/// <returns>Category id</returns>
		public virtual System.Guid CreateCategory(
			System.String name, System.String description, System.String alias) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.CreateCategory");
			System.DateTime timeStart = System.DateTime.Now;
			System.Guid returnValue;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				returnValue = _security.CreateCategory(
					name, description, alias);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}

			return returnValue;
		}


		/// Facade method for CreateGroup
		/// <summary>
		/// Creates a group
		/// </summary>
		/// <remarks> Creates a group.
		/// </remarks>
		/// <param name="orgUnitId">OrgUnit id</param>
		/// <param name="name">Group name</param>
		/// <param name="description">Description</param>
		/// <param name="alias">group alias</param>
		/// <param name="responsible">The person responsible for the group</param>
		/// <param name="administrator">Administrator</param>
		/// <param name="inheritRoles">Inherit roles from OrgUnit</param>
		/// <param name="active">Active</param>
		/// <returns>Group id</returns>
		public virtual System.Guid CreateGroup(
			System.Guid orgUnitId, System.String name, System.String description, System.String alias, System.String responsible, System.Boolean administrator, System.Boolean inheritRoles, System.Boolean active) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.CreateGroup");
			System.DateTime timeStart = System.DateTime.Now;
			System.Guid returnValue;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				// The two flags administrator and inheritRoles sit next to each other with the
				// same type. A swap here would compile silently.
				returnValue = _security.CreateGroup(
					orgUnitId, name, description, alias, responsible, administrator, inheritRoles, active);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}

			return returnValue;
		}


		/// Facade method for CreateUser
		/// <summary>
		/// Creates a user
		/// </summary>
		/// <remarks> Creates a user.
		/// </remarks>
		/// <param name="orgUnitId">OrgUnit id</param>
		/// <param name="lastName">Last name</param>
		/// <param name="firstName">First name</param>
		/// <param name="description">Description</param>
		/// <param name="signature">Signature</param>
		/// <param name="password">Password</param>
		/// <param name="externalSource">External source</param>
		/// <param name="externalId">External id</param>
		/// <param name="eMail">email</param>
		/// <param name="passwordExpires">Password expires</param>
		/// <param name="mustChangePassword">Must change password</param>
		/// <param name="passwordNeverExpires">Password never expires</param>
		/// <param name="passwordQuestion">Password question</param>
		/// <param name="passwordAnswer">Password question answer</param>
		/// <param name="active">Active</param>
		/// <param name="system">System</param>
		/// <param name="visibility">Visibility</param>
		/// <returns>User id</returns>
		public virtual System.Guid CreateUser(
			System.Guid orgUnitId, System.String lastName, System.String firstName, System.String description, System.String signature, System.String password, System.String externalSource, System.String externalId, System.String eMail, System.DateTime passwordExpires, System.Boolean mustChangePassword, System.Boolean passwordNeverExpires, System.String passwordQuestion, System.String passwordAnswer, System.Boolean active, System.Boolean system, VisibilityEnum visibility) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.CreateUser");
			System.DateTime timeStart = System.DateTime.Now;
			System.Guid returnValue;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				// Seventeen positional arguments, with runs of strings and booleans next to each
				// other. When the service signature changes, check the order by name, because the
				// compiler will not catch a swap.
				returnValue = _security.CreateUser(
					orgUnitId, lastName, firstName, description, signature, password, externalSource, externalId, eMail, passwordExpires, mustChangePassword, passwordNeverExpires, passwordQuestion, passwordAnswer, active, system, visibility);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}

			return returnValue;
		}


		/// Facade method for CreateRole
		/// <summary>
		/// Creates a role
		/// </summary>
		/// <remarks> Creates a role.
		/// </remarks>
		/// <param name="name">Role name</param>
		/// <param name="description">Role description</param>
		/// <param name="alias">Role alias</param>
		/// <param name="system">System</param>
		/// <returns>Role id</returns>
		public virtual System.Guid CreateRole(
			System.String name, System.String description, System.String alias, System.Boolean system) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.CreateRole");
			System.DateTime timeStart = System.DateTime.Now;
			System.Guid returnValue;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				returnValue = _security.CreateRole(
					name, description, alias, system);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}

			return returnValue;
		}


		/// Facade method for CreateService
		/// <summary>
		/// Creates a service
		/// </summary>
		/// <remarks> Services are used in custom applications.
		/// </remarks>
		/// <param name="name">Service name</param>
		/// <param name="description">Service description</param>
		/// <param name="alias">Service alias</param>
		/// <param name="system">System</param>
		/// <param name="application">Application</param>
		/// <returns>Service id</returns>
		public virtual System.Guid CreateService(
			System.String name, System.String description, System.String alias, System.Boolean system, System.String application) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.CreateService");
			System.DateTime timeStart = System.DateTime.Now;
			System.Guid returnValue;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				returnValue = _security.CreateService(
					name, description, alias, system, application);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}

			return returnValue;
		}


		/// Facade method for UpdateAccessProcedures
		/// <summary>
		/// Updates stored procedures that control access
		/// </summary>
		/// <remarks> Updates stored procedures that control access.
		/// </remarks>
		/// <returns>True if success</returns>
		public virtual System.Boolean UpdateAccessProcedures() 
		{
			// This method takes no arguments, but it still goes through the ticket and cursor
			// handling so the call is authorised and the wait cursor is shown.
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.UpdateAccessProcedures");
			System.DateTime timeStart = System.DateTime.Now;
			System.Boolean returnValue;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				// The boolean result is returned as is. A false result is not treated as an error
				// and is logged as a normal timed call.
				returnValue = _security.UpdateAccessProcedures();
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}

			return returnValue;
		}


		/// Facade method for UpdateGroupInDomain
		/// <summary>
		/// Updates a group in the domain
		/// </summary>
		/// <remarks> Updates/rebuilds domain disconnection for the group.
		/// </remarks>
		/// <param name="ds">Data set</param>
		/// <param name="groupInDomainId">Group in domain id</param>
		public virtual void UpdateGroupInDomain(
			GALDALOR.BRIX.Security.Internal.DSSecurity ds, System.Guid groupInDomainId) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.UpdateGroupInDomain");
			System.DateTime timeStart = System.DateTime.Now;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				// The data set is forwarded by reference to the service. Whatever the service does
				// with its rows is not reflected back here beyond that shared reference.
				_security.UpdateGroupInDomain(
					ds, groupInDomainId);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}
		}


		/// Facade method for UpdateScheme
		/// <summary>
		/// Updates a scheme
		/// </summary>
		/// <remarks> Updates a scheme
		/// </remarks>
		/// <param name="ds">DataSet</param>
		/// <param name="schemeId">Id of a scheme</param>
		public virtual void UpdateScheme(
			GALDALOR.BRIX.Security.Internal.DSSecurity ds, System.Guid schemeId) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.UpdateScheme");
			System.DateTime timeStart = System.DateTime.Now;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				_security.UpdateScheme(
					ds, schemeId);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}
		}


		/// Facade method for UpdateFilter
		/// <summary>
		/// Updates a filter
		/// </summary>
		/// <remarks> Updates a filter
		/// </remarks>
		/// <param name="ds">DataSet</param>
		/// <param name="filterId">Id of a filter</param>
		public virtual void UpdateFilter(
			GALDALOR.BRIX.Security.Internal.DSSecurity ds, System.Guid filterId) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.UpdateFilter");
			System.DateTime timeStart = System.DateTime.Now;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				_security.UpdateFilter(
					ds, filterId);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}
		}


		/// Facade method for UpdateDataDomain
		/// <summary>
		/// Updates a domain
		/// </summary>
		/// <remarks> Updates domain.
		/// </remarks>
		/// <param name="ds">Data set</param>
		/// <param name="domainId">Domain id</param>
		public virtual void UpdateDataDomain(
			GALDALOR.BRIX.Security.Internal.DSSecurity ds, System.Guid domainId) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.UpdateDataDomain");
			System.DateTime timeStart = System.DateTime.Now;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				_security.UpdateDataDomain(
					ds, domainId);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}
		}


		/// Facade method for UpdateOrgUnit
		/// <summary>
		/// Updates a OrgUnit
		/// </summary>
		/// <remarks> Updates OrgUnit.
		/// </remarks>
		/// <param name="ds">Data set</param>
		/// <param name="orgUnitId">OrgUnit id</param>
		public virtual void UpdateOrgUnit(
			GALDALOR.BRIX.Security.Internal.DSSecurity ds, System.Guid orgUnitId) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.UpdateOrgUnit");
			System.DateTime timeStart = System.DateTime.Now;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				// The id travels next to the data set, so the service knows which row to use.
				// Here, nothing checks that the data set actually contains that id.
				_security.UpdateOrgUnit(
					ds, orgUnitId);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}
		}


		/// Facade method for UpdateUser
		/// <summary>
		/// Updates a user
		/// </summary>
		/// <remarks> Updates user.
		/// </remarks>
		/// <param name="ds">Data set</param>
		/// <param name="userId">User id</param>
		public virtual void UpdateUser(
			GALDALOR.BRIX.Security.Internal.DSSecurity ds, System.Guid userId) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.UpdateUser");
			System.DateTime timeStart = System.DateTime.Now;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				_security.UpdateUser(
					ds, userId);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}
		}


		/// Facade method for UpdateGroup
		/// <summary>
		/// Updates a group
		/// </summary>
		/// <remarks> Updates a group.
		/// </remarks>
		/// <param name="ds">Data set</param>
		/// <param name="groupId">Group id</param>
		public virtual void UpdateGroup(
			GALDALOR.BRIX.Security.Internal.DSSecurity ds, System.Guid groupId) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.UpdateGroup");
			System.DateTime timeStart = System.DateTime.Now;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				_security.UpdateGroup(
					ds, groupId);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}
		}


		/// Facade method for UpdateRole
		/// <summary>
		/// Updates a role
		/// </summary>
		/// <remarks> Updates a role.
		/// </remarks>
		/// <param name="ds">Data set</param>
		/// <param name="roleId">Role id</param>
		public virtual void UpdateRole(
			GALDALOR.BRIX.Security.Internal.DSSecurity ds, System.Guid roleId) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.UpdateRole");
			System.DateTime timeStart = System.DateTime.Now;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				_security.UpdateRole(
					ds, roleId);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}
		}


		/// Facade method for UpdateCategory
		/// <summary>
		/// Updates a category
		/// </summary>
		/// <remarks> Updates a category.
		/// </remarks>
		/// <param name="ds">Data set</param>
		/// <param name="catId">Category id</param>
		public virtual void UpdateCategory(
			GALDALOR.BRIX.Security.Internal.DSSecurity ds, System.Guid catId) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.UpdateCategory");
			System.DateTime timeStart = System.DateTime.Now;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				_security.UpdateCategory(
					ds, catId);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}
		}


		/// Facade method for UpdateService
		/// <summary>
		/// Updates a service
		/// </summary>
		/// <remarks> Updates a service.
		/// </remarks>
		/// <param name="ds">Data set</param>
		/// <param name="serviceId">Service id</param>
		public virtual void UpdateService(
			GALDALOR.BRIX.Security.Internal.DSSecurity ds, System.Guid serviceId) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.UpdateService");
			System.DateTime timeStart = System.DateTime.Now;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				_security.UpdateService(
					ds, serviceId);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}
		}


		/// Facade method for DeleteScheme
		/// <summary>
		/// Deletes a scheme
		/// </summary>
		/// <param name="schemeId">Scheme id</param>
		/// <returns>True if the scheme was deleted</returns>
		public virtual System.Boolean DeleteScheme(
			System.Guid schemeId) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.DeleteScheme");
			System.DateTime timeStart = System.DateTime.Now;
			System.Boolean returnValue;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				// A false result means the scheme was not deleted, and it reaches the caller
				// without an exception. Only a thrown error goes to LogException.
				returnValue = _security.DeleteScheme(
					schemeId);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}

			return returnValue;
		}


		/// Facade method for DeleteItem
		/// <summary>
		/// Deletes a item
		/// </summary>
		/// <param name="itemId">Item id</param>
		/// <returns>True if the item was deleted</returns>
		public virtual System.Boolean DeleteItem(
			System.Guid itemId) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.DeleteItem");
			System.DateTime timeStart = System.DateTime.Now;
			System.Boolean returnValue;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				// As with the other deletes, a false result is logged as a normal timed call, not
				// as a failure.
				returnValue = _security.DeleteItem(
					itemId);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}

			return returnValue;
		}


		/// Facade method for DeleteFilter
		/// <summary>
		/// Deletes a filter
		/// </summary>
		/// <param name="filterId">Filter id</param>
		/// <param name="alias">Sql function alias</param>
		/// <returns>True if the filter was deleted</returns>
		public virtual System.Boolean DeleteFilter(
			System.Guid filterId, System.String alias) 
		{
			string tracePrefix = GetTracePrefix(_security, "SecurityCF.DeleteFilter");
			System.DateTime timeStart = System.DateTime.Now;
			System.Boolean returnValue;

			Cursor previousCursor = Cursor.Current;

			if (previousCursor != null)
				Cursor.Current = Cursors.WaitCursor;

			try
			{
				GetLatestTicket();
				// The alias is sent along with the id. This method does not check that the two
				// refer to the same filter.
				returnValue = _security.DeleteFilter(
					filterId, alias);
				SetLatestTicket();
				LogTimeSpan(tracePrefix, timeStart, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(tracePrefix, "", e, _traceSwitch, true);
				// The rethrow happens after logging, so callers still get the original exception
				// type to handle.
				throw;
			}
			finally
			{
				// The cursor is restored even for deletes that return false, because that is a
				// normal return and passes through finally.
				if (previousCursor != null)
					Cursor.Current = previousCursor;
			}

			return returnValue;
		}
	}
}
