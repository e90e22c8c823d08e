/*
 * Exposes ISynchronize through either an in-process OfflineBF or the OfflineWS SOAP proxy,
 * depending on which Create...Connections override fills _synchronize. IsOnline and
 * ProcessTransaction use the same wrapper as the Explorer facade: wait cursor, ticket into the
 * proxy header, call, ticket back, timing log, and log-and-rethrow on failure.
 */
namespace GALDALOR.BRIX.Offline
{
	using System;
	using System.Diagnostics;
	using System.Windows.Forms;

	using GALDALOR.BRIX.Basis;

	/// <summary>Client facade for the OfflineBF.</summary>

	public class OfflineCF : ClientFacadeBase, ISynchronize
	{
		protected ISynchronize _synchronize;
		/// <summary>
		/// Non-null only in SOAP mode; when it is null, the ticket helpers leave the header alone.
		/// </summary>
		protected WSProxies.OfflineWS _wsProxy = null;

		protected static TraceSwitch _traceSwitch = new TraceSwitch("GALDALOR.CF", "Client facade tracing for GALDALOR components");

		public OfflineCF(BFConnectionType connectionType, IUserInfo userInfo) :
			base(connectionType, userInfo, "")
		{
		}

		public OfflineCF(BFConnectionType connectionType, IUserInfo userInfo, string sessionId) :
			base(connectionType, userInfo, sessionId)
		{
		}

		protected override void CreateDirectConnections()
		{
			_synchronize = new OfflineBF(UserInfo);
		}

		protected override void CreateOfflineConnections(OfflineSession session)
		{
			throw new NotImplementedException("Offline support not implemented");
		}

		protected override void CreateSOAPConnections()
		{
			_wsProxy = new WSProxies.OfflineWS(UserInfo);

			string sURI = DataObjectUtility.GetServiceString("BRIXWeb", "http://localhost/BRIXWeb");
			sURI += "/BRIXWebServices/OfflineWS.asmx";

			_wsProxy.Url = sURI;
			// At 1200000 ms, each call may run for up to 20 minutes.
			_wsProxy.Timeout = 1200000;
			_synchronize = _wsProxy;
		}

		protected override void GetLatestTicket()
		{
			base.GetLatestTicket();
			if (_wsProxy != null)
			{
				// Copies the refreshed ticket into the outgoing header so the next call carries
				// it.
				_wsProxy.UserInfoSoapHeaderValue.Ticket = UserInfo.Ticket;
			}
		}

		protected virtual void SetLatestTicket()
		{
			if (_wsProxy != null)
			{
				// Stores the ticket and expiry that the service sent back in the InOut header.
				SetLatestTicket(_wsProxy.UserInfoSoapHeaderValue.Ticket, _wsProxy.UserInfoSoapHeaderValue.TicketExpires);
			}
		}

		public virtual string IsOnline()
		{
			string sTracePrefix = GetTracePrefix(_synchronize, "OfflineCF.IsOnline");
			DateTime start = DateTime.Now;
			Cursor OldCursor = Cursor.Current;
			if (OldCursor != null) {Cursor.Current = Cursors.WaitCursor;}
			try
			{
				GetLatestTicket();
				string ret = _synchronize.IsOnline();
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

		public virtual void ProcessTransaction(byte[] transactionString, byte[][] transactionOpStrings, int nOps)
		{
			string sTracePrefix = GetTracePrefix(_synchronize, "OfflineCF.ProcessTransaction");
			DateTime start = DateTime.Now;
			Cursor OldCursor = Cursor.Current;
			if (OldCursor != null) {Cursor.Current = Cursors.WaitCursor;}
			try
			{
				GetLatestTicket();
				// Both byte arrays and nOps are forwarded unchanged; the facade checks none of
				// them.
				_synchronize.ProcessTransaction(transactionString, transactionOpStrings, nOps);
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
