/*
 * Gives callers one IExplorer for reading, searching, creating, updating and deleting custom
 * layout profiles. Each call is forwarded to whatever _explorer holds: an in-process ExplorerBF
 * after CreateDirectConnections, or the ExplorerWS SOAP proxy after CreateSOAPConnections. Every
 * public method wraps its call the same way: show the wait cursor, push the current ticket into
 * the proxy header, make the call, pull the possibly renewed ticket back, log the elapsed time,
 * and on failure log and rethrow. The ticket travels through _wsProxy.UserInfoSoapHeaderValue, so
 * GetLatestTicket has to run before the call and SetLatestTicket after it.
 */
namespace GALDALOR.BRIX.Explorer
{
	using System;
	using System.Diagnostics;
	using System.Windows.Forms;

	using GALDALOR.BRIX.Basis;

	/// <summary>Client facade for the ExplorerBF.</summary>

	public class ExplorerCF : ClientFacadeBase, IExplorer
	{
		/// <summary>
		/// Target of every forwarded call; it stays unset until one of the Create...Connections
		/// overrides assigns it.
		/// </summary>
		protected IExplorer _explorer;
		/// <summary>
		/// Set only in SOAP mode; the ticket helpers use its null state to tell direct mode apart
		/// and skip the header work.
		/// </summary>
		protected WSProxies.ExplorerWS _wsProxy = null;

		/// <summary>
		/// Static, so all instances share one switch, and it uses the same switch name as
		/// OfflineCF, so one configured setting controls tracing for both facades.
		/// </summary>
		protected static TraceSwitch _traceSwitch = new TraceSwitch("GALDALOR.CF", "Client facade tracing for GALDALOR components");

		/// <summary>
		/// Passes an empty session id; the three-argument overload below passes the caller's one
		/// through instead.
		/// </summary>
		public ExplorerCF(BFConnectionType connectionType, IUserInfo userInfo) :
			base(connectionType, userInfo, "")
		{
		}

		public ExplorerCF(BFConnectionType connectionType, IUserInfo userInfo, string sessionId) :
			base(connectionType, userInfo, sessionId)
		{
		}

		protected override void CreateDirectConnections()
		{
			_explorer = new ExplorerBF(UserInfo);
		}

		protected override void CreateOfflineConnections(OfflineSession session)
		{
			throw new NotImplementedException("Offline support not implemented");
		}

		protected override void CreateSOAPConnections()
		{
			// The proxy adopts or copies UserInfo as its SOAP header, so the ticket state used by
			// the helpers below lives there.
			_wsProxy = new WSProxies.ExplorerWS(UserInfo);

			// Gets the base address for the web application, then appends the fixed service path
			// on the next line.
			string sURI = DataObjectUtility.GetServiceString("BRIXWeb", "http://localhost/BRIXWeb");
			sURI += "/BRIXWebServices/ExplorerWS.asmx";

			_wsProxy.Url = sURI;
			// Timeout is in milliseconds, so 1200000 ms lets each call run for up to 20 minutes.
			_wsProxy.Timeout = 1200000;
			// The proxy itself implements IExplorer, so the public methods need no SOAP-specific
			// branch.
			_explorer = _wsProxy;
		}

		protected override void GetLatestTicket()
		{
			// The base step runs first so UserInfo.Ticket is current before it is copied into the
			// outgoing header.
			base.GetLatestTicket();
			if (_wsProxy != null)
			{
				_wsProxy.UserInfoSoapHeaderValue.Ticket = UserInfo.Ticket;
			}
		}

		protected virtual void SetLatestTicket()
		{
			if (_wsProxy != null)
			{
				// The header is InOut, so after a call it holds whatever ticket and expiry the
				// service returned; both are handed to the base overload.
				SetLatestTicket(_wsProxy.UserInfoSoapHeaderValue.Ticket, _wsProxy.UserInfoSoapHeaderValue.TicketExpires);
			}
		}

		/// <summary>Retrieves the complete custom layout profile for a given
		/// profile object identity (OID).</summary>
		public virtual ExplorerDataSet GetProfile(Guid profileOID)
		{
			// The prefix is built before any work so the timing log and the exception log carry
			// the same label.
			string sTracePrefix = GetTracePrefix(_explorer, "ExplorerCF.GetProfile");
			DateTime start = DateTime.Now;
			Cursor OldCursor = Cursor.Current;
			// The cursor is swapped only when one is current, and the finally block restores it
			// under the same condition, so the two steps stay paired.
			if (OldCursor != null) {Cursor.Current = Cursors.WaitCursor;}
			try
			{
				// Order matters: ticket out, call, ticket back. If the call throws,
				// SetLatestTicket is skipped and any returned ticket is not stored.
				GetLatestTicket();
				ExplorerDataSet ret = _explorer.GetProfile(profileOID);
				SetLatestTicket();
				LogTimeSpan(sTracePrefix, start, _traceSwitch);

				return ret;
			}
			catch (Exception e)
			{
				// Logs with true as the last argument, then rethrows with a bare throw, which
				// keeps the original stack trace for the caller.
				LogException(sTracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				// Runs on success and failure alike, so the wait cursor is always put back when
				// the call ends.
				if (OldCursor != null) {Cursor.Current = OldCursor;}
			}
		}

		/// <summary>Retrieves the complete custom layout profile for a given
		/// profile name,version combination.</summary>
		public virtual ExplorerDataSet GetProfileByName(string name, string version)
		{
			// Same wrapper as GetProfile; name and version are forwarded unchanged.
			string sTracePrefix = GetTracePrefix(_explorer, "ExplorerCF.GetProfileByName");
			DateTime start = DateTime.Now;
			Cursor OldCursor = Cursor.Current;
			if (OldCursor != null) {Cursor.Current = Cursors.WaitCursor;}
			try
			{
				GetLatestTicket();
				ExplorerDataSet ret = _explorer.GetProfileByName(name, version);
				SetLatestTicket();
				LogTimeSpan(sTracePrefix, start, _traceSwitch);

				return ret;
			}
			catch (Exception e)
			{
				LogException(sTracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (OldCursor != null) {Cursor.Current = OldCursor;}
			}
		}

		/// <summary>Retrieves all profiles.</summary>
		public virtual ExplorerDataSet GetAllProfiles()
		{
			string sTracePrefix = GetTracePrefix(_explorer, "ExplorerCF.GetAllProfiles");
			DateTime start = DateTime.Now;
			Cursor OldCursor = Cursor.Current;
			if (OldCursor != null) {Cursor.Current = Cursors.WaitCursor;}
			try
			{
				GetLatestTicket();
				ExplorerDataSet ret = _explorer.GetAllProfiles();
				SetLatestTicket();
				LogTimeSpan(sTracePrefix, start, _traceSwitch);

				return ret;
			}
			catch (Exception e)
			{
				LogException(sTracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (OldCursor != null) {Cursor.Current = OldCursor;}
			}
		}

		/// <summary>Searches for profiles using the given values and match types.</summary>
		public virtual ExplorerDataSet SearchProfiles( 
			string name, MatchType nameMatch,
			string version, MatchType versionMatch,
			string group, MatchType groupMatch,
			bool active, MatchType activeMatch )
		{
			// All eight search values and match types go through unchanged; the facade adds no
			// filtering of its own.
			string sTracePrefix = GetTracePrefix(_explorer, "ExplorerCF.SearchProfiles");
			DateTime start = DateTime.Now;
			Cursor OldCursor = Cursor.Current;
			if (OldCursor != null) {Cursor.Current = Cursors.WaitCursor;}
			try
			{
				GetLatestTicket();
				ExplorerDataSet ret = _explorer.SearchProfiles(name, nameMatch, version, versionMatch, group, groupMatch, active, activeMatch);
				SetLatestTicket();
				LogTimeSpan(sTracePrefix, start, _traceSwitch);

				return ret;
			}
			catch (Exception e)
			{
				LogException(sTracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (OldCursor != null) {Cursor.Current = OldCursor;}
			}
		}

		/// <summary>Creates a new custom layout profile.</summary>
		public virtual Guid CreateProfile(ExplorerDataSet ds)
		{
			string sTracePrefix = GetTracePrefix(_explorer, "ExplorerCF.CreateProfile");
			DateTime start = DateTime.Now;
			Cursor OldCursor = Cursor.Current;
			if (OldCursor != null) {Cursor.Current = Cursors.WaitCursor;}
			try
			{
				GetLatestTicket();
				// The new profile's Guid comes from the target, not from the facade.
				Guid ret = _explorer.CreateProfile(ds);
				SetLatestTicket();
				LogTimeSpan(sTracePrefix, start, _traceSwitch);

				return ret;
			}
			catch (Exception e)
			{
				LogException(sTracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (OldCursor != null) {Cursor.Current = OldCursor;}
			}
		}

		/// <summary>Deletes the profile for the given profile OID.</summary>
		public virtual void DeleteProfile(Guid profileOID)
		{
			string sTracePrefix = GetTracePrefix(_explorer, "ExplorerCF.DeleteProfile");
			DateTime start = DateTime.Now;
			Cursor OldCursor = Cursor.Current;
			if (OldCursor != null) {Cursor.Current = Cursors.WaitCursor;}
			try
			{
				GetLatestTicket();
				// There is no result to return, so success shows only as the timing log and the
				// absence of an exception.
				_explorer.DeleteProfile(profileOID);
				SetLatestTicket();
				LogTimeSpan(sTracePrefix, start, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(sTracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (OldCursor != null) {Cursor.Current = OldCursor;}
			}
		}

		/// <summary>Update profile settings.</summary>
		public virtual void UpdateProfile(Guid profileOID, string name, string version, bool active, string group, string serviceId)
		{
			string sTracePrefix = GetTracePrefix(_explorer, "ExplorerCF.UpdateProfile");
			DateTime start = DateTime.Now;
			Cursor OldCursor = Cursor.Current;
			if (OldCursor != null) {Cursor.Current = Cursors.WaitCursor;}
			try
			{
				GetLatestTicket();
				// Forwards the settings in the interface's order, and the proxy sends them to the
				// service in that same order.
				_explorer.UpdateProfile(profileOID, name, version, active, group, serviceId);
				SetLatestTicket();
				LogTimeSpan(sTracePrefix, start, _traceSwitch);
			}
			catch (Exception e)
			{
				LogException(sTracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (OldCursor != null) {Cursor.Current = OldCursor;}
			}
		}
	}
}
