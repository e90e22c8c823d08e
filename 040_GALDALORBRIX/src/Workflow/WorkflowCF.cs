/*
 * Wraps the workflow operations for a Windows Forms client. Each public method forwards its
 * arguments to one of two backing interfaces: _workflow for the IWorkflow members, and
 * _workflowQueries for the two IWorkflowQueries members. The three Create…Connections overrides
 * point these interfaces at a direct business facade, an offline facade or a SOAP proxy. Around
 * each forwarded call the class shows a wait cursor and pushes the current ticket into the SOAP
 * header. After the call it reads the ticket back and logs the elapsed time; on failure it logs
 * the exception and rethrows it. Only the SOAP path sets the proxy field, so on the other two
 * paths the header copying is skipped.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Workflow;
using GALDALOR.BRIX.Workflow.WSProxies;

namespace GALDALOR.BRIX.Workflow
{
	/// <summary>
	/// Client facade for Workflow component
	/// </summary>
	public class WorkflowCF : ClientFacadeBase, IWorkflow, IWorkflowQueries
	{
		#region Attributes

		// Trace switch
		protected static TraceSwitch _traceSwitch = new TraceSwitch("GALDALOR.CF", "Client facade tracing for GALDALOR components");

		// Business facade connections
		protected IWorkflow _workflow;
		/// <summary>
		/// Only GetActivities and GetWorklists use this field; every other public method goes
		/// through _workflow. Both fields stay null until one of the Create…Connections overrides
		/// has run. A public method called before then would throw NullReferenceException on its
		/// forwarding line inside the try block, and that exception is logged and rethrown like any
		/// other.
		/// </summary>
		protected IWorkflowQueries _workflowQueries;
		/// <summary>
		/// Only CreateSOAPConnections sets this field. GetLatestTicket and SetLatestTicket test it
		/// for null to decide whether there is a SOAP header to keep in step. On direct and offline
		/// connections the ticket handling therefore stops at the base class.
		/// </summary>
		protected WorkflowWS _wsProxy = null;

		#endregion

		#region Constructors

		/// <summary>
		/// Passes an empty string to the base as the session id; use the three-argument overload
		/// when a real session id must reach ClientFacadeBase. No connection object is built here,
		/// so _workflow, _workflowQueries and _wsProxy keep their null defaults after construction.
		/// </summary>
		public WorkflowCF(BFConnectionType connectionType, IUserInfo userInfo) : base(connectionType, userInfo, "")
		{
		}

		/// <summary>
		/// Same as the two-argument constructor, except that the caller's sessionId is handed to
		/// the base class as given instead of an empty string.
		/// </summary>
		public WorkflowCF(BFConnectionType connectionType, IUserInfo userInfo, string sessionId) : base(connectionType, userInfo, sessionId)
		{
		}

		#endregion

		#region Connections

		// Create direct connection
		protected override void CreateDirectConnections()
		{
			// Direct mode builds two separate WorkflowBF instances, one per interface, both bound
			// to the same UserInfo. The two interfaces therefore share no instance fields:
			// anything WorkflowBF keeps per instance after a _workflow call cannot be seen through
			// _workflowQueries.
			this._workflow = new WorkflowBF(base.UserInfo);
			this._workflowQueries = new WorkflowBF(base.UserInfo);
		}

		// Create offline connection
		protected override void CreateOfflineConnections(OfflineSession session)
		{
			// Offline mode builds a single WorkflowOfflineBF for both roles. The session argument
			// is not used in this method.
			this._workflow = new WorkflowOfflineBF(base.UserInfo);
			// The as cast gives the same object when WorkflowOfflineBF implements
			// IWorkflowQueries, and null when it does not. With null, GetActivities and
			// GetWorklists would throw on their forwarding call.
			this._workflowQueries = this._workflow as IWorkflowQueries;
		}

		// Create SOAP connection
		protected override void CreateSOAPConnections()
		{
			// The proxy is created first and kept in _wsProxy so the ticket methods can reach its
			// UserInfoSoapHeaderValue later. Its Url and Timeout are set on this same object just
			// below.
			_wsProxy = new WorkflowWS(base.UserInfo);

			// Get the service URL and append the service
			string url = DataObjectUtility.GetServiceString("BRIXWeb", "http://localhost/BRIXWeb");
			// The .asmx path is joined by plain string concatenation, so the configured base is
			// expected to have no trailing slash. A base ending in '/' would leave a doubled slash
			// in the final service URL.
			url += "/BRIXWebServices/WorkflowWS.asmx";
			
			this._wsProxy.Url = url;
			// The value is in milliseconds: 1,200,000 ms is 1,200 seconds, or 20 minutes, before a
			// call through the proxy gives up. Long operations such as hierarchy completion or
			// check-in go through this same limit.
			this._wsProxy.Timeout = 1200000;

			// Both interface fields refer to the one proxy object. IWorkflow and IWorkflowQueries
			// calls therefore share its URL, timeout and SOAP header, including the ticket written
			// by GetLatestTicket.
			this._workflow = this._wsProxy;
			this._workflowQueries = this._wsProxy;
		}

		#endregion

		#region Ticket handling

		// GetLatestTicket  
		protected override void GetLatestTicket()
		{
			// Get latest ticket from base
			 base.GetLatestTicket();

			// Set this single information in the UserInfoSoapHeaderValue in the web service object
			// we do this after the Get.. to ensure that we have a valid ticket
			if (this._wsProxy != null)
			{
				// Only the ticket string is pushed into the header. Nothing in this class writes
				// TicketExpires; SetLatestTicket only reads it back. Moving this line above
				// base.GetLatestTicket would send whatever UserInfo held before the base refreshed
				// it.
				this._wsProxy.UserInfoSoapHeaderValue.Ticket = base.UserInfo.Ticket;
			}
		}

		// SetLatestTicket: protected and not public since we don't want users to be able to 
		// do this directly. Note that tickets are handled automatically in ClientFacadeBase
		// and this method: SetLatestTicket() 
		protected virtual void SetLatestTicket()
		{
			// Runs after a successful forwarded call. It takes the ticket and its expiry out of
			// the SOAP header and passes both to the two-argument SetLatestTicket overload, so a
			// value the server changed is picked up before the next call. When the forwarded call
			// throws, this step never runs, so no header change from the failed call is read back.
			if (this._wsProxy != null)
			{
				// Get the modified ticket info from the UserInfoSoapHeaderValue in the web service object
				this.SetLatestTicket(this._wsProxy.UserInfoSoapHeaderValue.Ticket, this._wsProxy.UserInfoSoapHeaderValue.TicketExpires);
			}
		}

		#endregion

		#region IWorkflow Members

		/// <summary>
		/// Returns the template data set from the active connection. Every public method below has
		/// the same body; they differ only in the label given to GetTracePrefix, the member they
		/// forward to, and their arguments, return value and out values.
		/// </summary>
		public virtual DSWorkflow GetAllTemplates()
		{
			// The prefix is computed before the try block. An exception raised here therefore
			// bypasses LogException and is thrown before the cursor has been touched.
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.GetAllTemplates");
			// The start time is taken before the cursor change and the ticket step. The logged
			// span therefore covers ticket handling and the forwarded call, not just the work done
			// by the connection.
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			// Cursor.Current is shared by the whole process, so the old value is kept in
			// currentCursor for the finally block to put back. When there is no current cursor,
			// nothing is changed and nothing is restored. A nested call made while a wait cursor
			// is already shown captures that wait cursor and restores it, so the outer caller's
			// cursor is unaffected.
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			// Everything that can fail because of the connection sits inside this try block, so
			// the finally below restores the cursor on every exit path, exceptions included.
			try
			{
				// The ticket must be pushed before the forwarded call so the SOAP header carries
				// the current value. On direct and offline connections only the base-class step
				// does anything.
				this.GetLatestTicket();
				// The call goes to _workflow, whichever of the three connection kinds it currently
				// points at. This class neither adds nor removes arguments.
				DSWorkflow returnCode = this._workflow.GetAllTemplates();
				// Reached only when the forwarded call returns normally. On an exception both the
				// ticket read-back and the timing log are skipped.
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				// The data set is returned exactly as received. This layer does not check it for
				// null and does not filter it.
				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				// A bare throw rethrows the original exception with its stack trace, so callers
				// see the connection's own exception type rather than a wrapped one. The last
				// argument to LogException is true here and in every other method.
				throw;
			}
			finally 
			{
				// Runs on success and on failure, so the wait cursor cannot stay on screen after
				// an exception. The null test matches the one that decided whether the cursor was
				// changed at all.
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Forwards to _workflow.GetAllProcesses with no arguments and returns its data set. The
		/// label WorkflowCF.GetAllProcesses is what identifies these entries in the timing and
		/// exception logs.
		/// </summary>
		public virtual DSWorkflow GetAllProcesses()
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.GetAllProcesses");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				DSWorkflow returnCode = this._workflow.GetAllProcesses();
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Looks up one process by activityId. includeWorkItems is passed through unchanged, so
		/// what it does is decided entirely by the connection. An empty Guid is not rejected at
		/// this layer.
		/// </summary>
		public virtual DSWorkflow GetProcess(Guid activityId, bool includeWorkItems)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.GetProcess");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				DSWorkflow returnCode = this._workflow.GetProcess(activityId, includeWorkItems);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Works like GetProcess, but also hands back a ServiceAccess array through userAccess. The
		/// array is produced by the connection, not built here.
		/// </summary>
		public virtual DSWorkflow GetProcessWithAccess(Guid activityId, bool includeWorkItems, out ServiceAccess[] userAccess)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.GetProcessWithAccess");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				// The forwarded call assigns userAccess. If that call throws, the exception leaves
				// this method and the caller never gets a usable out value.
				DSWorkflow returnCode = this._workflow.GetProcessWithAccess(activityId, includeWorkItems, out userAccess);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Forwards activityId and includeHierarchy in that order and returns the resulting data
		/// set; no client-side filtering or sorting is applied.
		/// </summary>
		public virtual DSWorkflow GetAuditLogEntries(Guid activityId, bool includeHierarchy)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.GetAuditLogEntries");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				DSWorkflow returnCode = this._workflow.GetAuditLogEntries(activityId, includeHierarchy);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Returns the Guid array exactly as the connection produced it. Whatever array the
		/// connection returns, including an empty one or null, reaches the caller unchanged.
		/// </summary>
		public virtual Guid[] GetRelatedChildProcessIds(Guid activityId)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.GetRelatedChildProcessIds");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				Guid[] returnCode = this._workflow.GetRelatedChildProcessIds(activityId);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Returns a single Guid by value. How a process without a parent is represented is decided
		/// by the connection, not by this wrapper.
		/// </summary>
		public virtual Guid GetRelatedParentProcessId(Guid activityId)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.GetRelatedParentProcessId");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				Guid returnCode = this._workflow.GetRelatedParentProcessId(activityId);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Forwards activityId and returns the related-process data set without inspecting it.
		/// Compare GetRelatedChildProcessIds and GetRelatedParentProcessId above, which return only
		/// ids.
		/// </summary>
		public virtual DSWorkflow GetRelatedProcesses(Guid activityId)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.GetRelatedProcesses");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				DSWorkflow returnCode = this._workflow.GetRelatedProcesses(activityId);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// The id array is handed over as is. No null, empty or duplicate check is made at this
		/// layer, so the connection sees exactly what the caller passed.
		/// </summary>
		public virtual DSWorkflow GetActivitiesByIds(Guid[] activityOIDs)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.GetActivitiesByIds");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				DSWorkflow returnCode = this._workflow.GetActivitiesByIds(activityOIDs);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Keyed by projectInfoId rather than an activity id; apart from that it uses the same
		/// forward, time and restore sequence.
		/// </summary>
		public virtual DSWorkflow GetProjectInfo(Guid projectInfoId)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.GetProjectInfo");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				DSWorkflow returnCode = this._workflow.GetProjectInfo(projectInfoId);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// A parameterless forward on _workflow. GetWorklists near the end of the class takes a
		/// responsible's name and id and goes through _workflowQueries instead, so under direct
		/// connections the two use different WorkflowBF instances.
		/// </summary>
		public virtual DSWorkflow GetAllWorklists()
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.GetAllWorklists");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				DSWorkflow returnCode = this._workflow.GetAllWorklists();
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// The responsible is passed as two separate strings, name then id, followed by
		/// includeWorkItems. Neither string is validated, trimmed or checked for null here.
		/// </summary>
		public virtual DSWorkflow GetAllWorklistsAccessibleForResponsible(string responsibleName, string responsibleId, bool includeWorkItems)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.GetAllWorklistsAccessibleForResponsible");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				DSWorkflow returnCode = this._workflow.GetAllWorklistsAccessibleForResponsible(responsibleName, responsibleId, includeWorkItems);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Fetches one worklist by worklistId; includeWorkItems is forwarded unchanged.
		/// </summary>
		public virtual DSWorkflow GetWorklist(Guid worklistId, bool includeWorkItems)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.GetWorklist");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				DSWorkflow returnCode = this._workflow.GetWorklist(worklistId, includeWorkItems);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Four arguments are forwarded in declaration order. The create flag is interpreted only
		/// by the connection, and name and id are both strings, so swapping them would still
		/// compile.
		/// </summary>
		public virtual DSWorkflow GetWorklistForResponsible(string responsibleName, string responsibleId, bool create, bool includeWorkItems)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.GetWorklistForResponsible");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				DSWorkflow returnCode = this._workflow.GetWorklistForResponsible(responsibleName, responsibleId, create, includeWorkItems);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Forwards templateId and returns the Guid the connection hands back. Guid is a value
		/// type, so the caller receives exactly that value.
		/// </summary>
		public virtual Guid CopyProcessTemplate(Guid templateId)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.CopyProcessTemplate");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				Guid returnCode = this._workflow.CopyProcessTemplate(templateId);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// The data set argument is passed to the connection as a reference. On direct and offline
		/// connections, any change the facade makes to ds is therefore visible to the caller
		/// afterwards. The returned Guid is passed back as is.
		/// </summary>
		public virtual Guid CreateProcessTemplate(DSWorkflow ds)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.CreateProcessTemplate");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				Guid returnCode = this._workflow.CreateProcessTemplate(ds);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Forwards dsSource and then the responsible's name and id, and returns the Guid produced
		/// by the connection; this layer does not inspect dsSource.
		/// </summary>
		public virtual Guid ImportProcessInstance(DSWorkflow dsSource, string responsibleName, string responsibleId)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.ImportProcessInstance");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				Guid returnCode = this._workflow.ImportProcessInstance(dsSource, responsibleName, responsibleId);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Six arguments are forwarded in declaration order. dueDate is passed as the same DateTime
		/// value, with no conversion between local and universal time here.
		/// </summary>
		public virtual Guid InstantiateProcessFromTemplate(Guid templateId, string responsibleName, string responsibleId, DateTime dueDate, DSWorkflow ds, Guid projectInfoId)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.InstantiateProcessFromTemplate");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				Guid returnCode = this._workflow.InstantiateProcessFromTemplate(templateId, responsibleName, responsibleId, dueDate, ds, projectInfoId);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// The order is parent activity, the two names, template, responsible name and id, then due
		/// date. Several arguments share the types Guid or string, so a reordering of this
		/// signature must be matched in the forwarding call; the compiler will not catch swapped
		/// arguments.
		/// </summary>
		public virtual Guid InstantiateSubProcessFromTemplate(Guid parentActivityId, string activityName, string activityLongName, Guid templateId, string responsibleName, string responsibleId, DateTime dueDate)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.InstantiateSubProcessFromTemplate");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				Guid returnCode = this._workflow.InstantiateSubProcessFromTemplate(parentActivityId, activityName, activityLongName, templateId, responsibleName, responsibleId, dueDate);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Takes the template as a data set plus templateActivityId instead of a stored template
		/// id. All eight arguments are forwarded in order, and the new Guid is returned.
		/// </summary>
		public virtual Guid InstantiateSubProcessFromAdHocTemplate(Guid parentActivityId, string activityName, string activityLongName, DSWorkflow dsTemplate, Guid templateActivityId, string responsibleName, string responsibleId, DateTime dueDate)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.InstantiateSubProcessFromAdHocTemplate");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				Guid returnCode = this._workflow.InstantiateSubProcessFromAdHocTemplate(parentActivityId, activityName, activityLongName, dsTemplate, templateActivityId, responsibleName, responsibleId, dueDate);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Nine arguments, including copyProjectInfoFromParent and the free-text type, are
		/// forwarded as given. This layer does not reconcile projectInfoId with the copy flag; that
		/// is left to the connection.
		/// </summary>
		public virtual Guid InstantiateRelatedProcessFromTemplate(Guid templateId, Guid parentProcessId, string responsibleName, string responsibleId, DateTime dueDate, DSWorkflow ds, Guid projectInfoId, bool copyProjectInfoFromParent, string type)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.InstantiateRelatedProcessFromTemplate");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				Guid returnCode = this._workflow.InstantiateRelatedProcessFromTemplate(templateId, parentProcessId, responsibleName, responsibleId, dueDate, ds, projectInfoId, copyProjectInfoFromParent, type);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Returns the int from the connection unchanged. Its meaning is set by the connection;
		/// this wrapper does not check it.
		/// </summary>
		public virtual int CreateRelatedProcessRelationship(Guid parentProcessId, Guid childProcessId, string type)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.CreateRelatedProcessRelationship");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				int returnCode = this._workflow.CreateRelatedProcessRelationship(parentProcessId, childProcessId, type);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Start, Complete, Unstart, Suspend, Resume and Terminate share one shape. Each takes an
		/// activity id, returns an int and hands back a changes data set through an out parameter.
		/// </summary>
		public virtual int Start(Guid activityId, out DSWorkflow changes)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.Start");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				// The forwarded call writes changes. If that call throws, the method exits through
				// the rethrow, so the caller never gets a value it can use.
				int returnCode = this._workflow.Start(activityId, out changes);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Forwards activityId and returns the int from the connection. The changes data set comes
		/// back only when the call succeeds.
		/// </summary>
		public virtual int Complete(Guid activityId, out DSWorkflow changes)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.Complete");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				int returnCode = this._workflow.Complete(activityId, out changes);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Same shape as Start and Complete. The int result and changes come straight from the
		/// connection, with nothing merged or checked on the client side.
		/// </summary>
		public virtual int Unstart(Guid activityId, out DSWorkflow changes)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.Unstart");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				int returnCode = this._workflow.Unstart(activityId, out changes);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Suspend forwards activityId unchanged. Timing is logged only when it succeeds, so a
		/// failed suspend leaves just the exception log entry.
		/// </summary>
		public virtual int Suspend(Guid activityId, out DSWorkflow changes)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.Suspend");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				int returnCode = this._workflow.Suspend(activityId, out changes);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Resume forwards activityId and passes back the int result and the changes data set as
		/// the connection supplies them.
		/// </summary>
		public virtual int Resume(Guid activityId, out DSWorkflow changes)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.Resume");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				int returnCode = this._workflow.Resume(activityId, out changes);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Terminate forwards activityId. As with the other state changes, a failure skips the
		/// ticket read-back, so the next call pushes the ticket held before this one.
		/// </summary>
		public virtual int Terminate(Guid activityId, out DSWorkflow changes)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.Terminate");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				int returnCode = this._workflow.Terminate(activityId, out changes);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// The three start flags are forwarded in the order notStarted, completed, terminated. All
		/// three are bool, so swapping them would compile. The connection fills errorMsg alongside
		/// the bool result.
		/// </summary>
		public virtual bool StartHierarchy(Guid activityOID, bool startNotStarted, bool startCompleted, bool startTerminated, out string errorMsg)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.StartHierarchy");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				bool returnCode = this._workflow.StartHierarchy(activityOID, startNotStarted, startCompleted, startTerminated, out errorMsg);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Forwards activityOID and returns the bool result together with errorMsg. It is a
		/// separate member from CompleteHierarchy below, with its own trace label.
		/// </summary>
		public virtual bool CompleteHierarchy2(Guid activityOID, out string errorMsg)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.CompleteHierarchy2");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				bool returnCode = this._workflow.CompleteHierarchy2(activityOID, out errorMsg);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Here the out text is named message; in CompleteHierarchy2 it is errorMsg. In both cases
		/// it is simply whatever value the connection assigns.
		/// </summary>
		public virtual bool CompleteHierarchy(Guid parentActivityId, out string message)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.CompleteHierarchy");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				bool returnCode = this._workflow.CompleteHierarchy(parentActivityId, out message);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// ds and the dataItemIds array are forwarded together with activityId. No check is made
		/// here that the ids occur in ds, or that the array is non-null or free of duplicates.
		/// </summary>
		public virtual int UpdateDataItems(Guid activityId, DSWorkflow ds, Guid[] dataItemIds, out DSWorkflow changes)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.UpdateDataItems");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				int returnCode = this._workflow.UpdateDataItems(activityId, ds, dataItemIds, out changes);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Two Guids in predecessor-then-successor order. Since both are Guid, a swapped pair would
		/// still compile. The bool result comes straight from the connection.
		/// </summary>
		public virtual bool NotifySuccessor(Guid predecessorId, Guid successorId)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.NotifySuccessor");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				bool returnCode = this._workflow.NotifySuccessor(predecessorId, successorId);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// The name, long name, comment and status strings go through as given, nulls included.
		/// UpdateActivity2 below forwards the same values plus icon, clrType and config.
		/// </summary>
		public virtual int UpdateActivity(Guid activityOid, string name, string longName, string comment, string status, out DSWorkflow changes)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.UpdateActivity");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				int returnCode = this._workflow.UpdateActivity(activityOid, name, longName, comment, status, out changes);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Extends UpdateActivity with three more strings. All eight inputs are forwarded
		/// positionally, and the changes data set is returned through the out parameter.
		/// </summary>
		public virtual int UpdateActivity2(Guid activityOid, string name, string longName, string comment, string status, string icon, string clrType, string config, out DSWorkflow changes)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.UpdateActivity2");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				int returnCode = this._workflow.UpdateActivity2(activityOid, name, longName, comment, status, icon, clrType, config, out changes);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// delta is not range-checked here; zero, negative and large values all reach the
		/// connection exactly as passed.
		/// </summary>
		public virtual bool MoveActivity(Guid activityOID, int delta, out DSWorkflow changes)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.MoveActivity");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				bool returnCode = this._workflow.MoveActivity(activityOID, delta, out changes);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Sixteen parameters, fifteen inputs plus the changes out value, are forwarded by
		/// position. Most inputs are strings, so swapping two of them would not be flagged by the
		/// compiler.
		/// </summary>
		public virtual int UpdateProjectInfo(Guid projectInfoId, string id, string name, string targetName, string targetId, Guid targetOID, Guid externalOID, string orderId, string customerName, string customerId, string location, string description, string status, string icon, string offlineIcon, out DSWorkflow changes)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.UpdateProjectInfo");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				int returnCode = this._workflow.UpdateProjectInfo(projectInfoId, id, name, targetName, targetId, targetOID, externalOID, orderId, customerName, customerId, location, description, status, icon, offlineIcon, out changes);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// A void method: its output is only the changes data set. The explicit return still leaves
		/// through the finally block, so the cursor is restored as in the methods that return a
		/// value.
		/// </summary>
		public virtual void UpdateProjectInfoCreatedDate(Guid projectInfoId, DateTime date, out DSWorkflow changes)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.UpdateProjectInfoCreatedDate");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				this._workflow.UpdateProjectInfoCreatedDate(projectInfoId, date, out changes);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Same as UpdateProjectInfoCreatedDate but targets the start date member. date is
		/// forwarded without conversion.
		/// </summary>
		public virtual void UpdateProjectInfoStartDate(Guid projectInfoId, DateTime date, out DSWorkflow changes)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.UpdateProjectInfoStartDate");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				this._workflow.UpdateProjectInfoStartDate(projectInfoId, date, out changes);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Completion-date variant of the same forward. Success is shown only by the absence of an
		/// exception and by the changes data set.
		/// </summary>
		public virtual void UpdateProjectInfoCompletionDate(Guid projectInfoId, DateTime date, out DSWorkflow changes)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.UpdateProjectInfoCompletionDate");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				this._workflow.UpdateProjectInfoCompletionDate(projectInfoId, date, out changes);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Verification-date variant. It has the same void shape as the three date updates above.
		/// </summary>
		public virtual void UpdateProjectInfoVerificationDate(Guid projectInfoId, DateTime date, out DSWorkflow changes)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.UpdateProjectInfoVerificationDate");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				this._workflow.UpdateProjectInfoVerificationDate(projectInfoId, date, out changes);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Forwards the onHold flag together with onHoldNote. The note is passed even when onHold
		/// is false; this layer does not clear it.
		/// </summary>
		public virtual void UpdateProjectInfoOnHold(Guid projectInfoId, bool onHold, string onHoldNote, out DSWorkflow changes)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.UpdateProjectInfoOnHold");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				this._workflow.UpdateProjectInfoOnHold(projectInfoId, onHold, onHoldNote, out changes);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Returns nothing and has no out data set, so a caller learns of success only because no
		/// exception was thrown.
		/// </summary>
		public virtual void UpdateTemplateAdministrationInfo(Guid activityId, string category, string version, bool isActive)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.UpdateTemplateAdministrationInfo");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				this._workflow.UpdateTemplateAdministrationInfo(activityId, category, version, isActive);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Forwards ds and workItemId and returns the int from the connection, with changes through
		/// the out parameter.
		/// </summary>
		public virtual int UpdateWorkItemComment(DSWorkflow ds, Guid workItemId, out DSWorkflow changes)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.UpdateWorkItemComment");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				int returnCode = this._workflow.UpdateWorkItemComment(ds, workItemId, out changes);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Returns a bool and a result string through the out parameter. The activityIds array and
		/// the responsible strings are not checked here for null, emptiness or duplicates.
		/// </summary>
		public virtual bool ReassignActivities(Guid[] activityIds, string responsibleName, string responsibleId, string comment, out string result)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.ReassignActivities");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				bool returnCode = this._workflow.ReassignActivities(activityIds, responsibleName, responsibleId, comment, out result);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// updateReassignedAvctivities is forwarded under that name. The method is void, so a
		/// failure shows only as the rethrown exception.
		/// </summary>
		public virtual void AssignResponsibleToRole(Guid rootProcessId, string roleName, string responsibleName, string responsibleId, bool updateReassignedAvctivities, string comment)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.AssignResponsibleToRole");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				this._workflow.AssignResponsibleToRole(rootProcessId, roleName, responsibleName, responsibleId, updateReassignedAvctivities, comment);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Applies one dueDate and comment to the whole activityIds array in a single forwarded
		/// call. The bool result and the result text come from the connection.
		/// </summary>
		public virtual bool ChangeDueDate(Guid[] activityIds, DateTime dueDate, string comment, out string result)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.ChangeDueDate");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				bool returnCode = this._workflow.ChangeDueDate(activityIds, dueDate, comment, out result);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Forwards ds and activityId and returns the int status. changes is filled only on
		/// success.
		/// </summary>
		public virtual int AddActivity(DSWorkflow ds, Guid activityId, out DSWorkflow changes)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.AddActivity");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				int returnCode = this._workflow.AddActivity(ds, activityId, out changes);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Forwards activityId and returns the int status plus changes. This wrapper does not
		/// prompt for or confirm the deletion.
		/// </summary>
		public virtual int DeleteActivity(Guid activityId, out DSWorkflow changes)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.DeleteActivity");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				int returnCode = this._workflow.DeleteActivity(activityId, out changes);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// dataItemvalue is typed object and passed through without conversion or copying. Ten
		/// inputs, from activityOID to rProducing, go in declaration order, and the new Guid comes
		/// back with changes.
		/// </summary>
		public virtual Guid AddDataItem(Guid activityOID, string name, string description, UsageTypeEnum usageType, bool visibleToChildren, bool requiredIn, bool requiredOut, object dataItemvalue, string displayValue, Guid rProducing, out DSWorkflow changes)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.AddDataItem");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				Guid returnCode = this._workflow.AddDataItem(activityOID, name, description, usageType, visibleToChildren, requiredIn, requiredOut, dataItemvalue, displayValue, rProducing, out changes);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Void method: the connection's only output is the changes data set. A failure shows only
		/// as the rethrown exception.
		/// </summary>
		public virtual void DeleteDataItem(Guid activityOID, Guid dataItemOID, out DSWorkflow changes)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.DeleteDataItem");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				this._workflow.DeleteDataItem(activityOID, dataItemOID, out changes);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// useOfflineId and offlineId are always forwarded together. This layer does not drop
		/// offlineId when useOfflineId is false; the connection decides how to use it.
		/// </summary>
		public virtual DSWorkflow CheckOutActivities(Guid rootActivityOID, Guid[] activityOIDs, bool useOfflineId, Guid offlineId)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.CheckOutActivities");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				DSWorkflow returnCode = this._workflow.CheckOutActivities(rootActivityOID, activityOIDs, useOfflineId, offlineId);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Hands the offlineCache data set to the connection by reference and returns the data set
		/// the connection produces.
		/// </summary>
		public virtual DSWorkflow CheckInActivities(Guid rootActivityOID, DSWorkflow offlineCache)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.CheckInActivities");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				DSWorkflow returnCode = this._workflow.CheckInActivities(rootActivityOID, offlineCache);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Takes the same rootActivityOID and offlineCache pair as CheckInActivities. It forwards
		/// to the discard member and returns the resulting data set.
		/// </summary>
		public virtual DSWorkflow DiscardCheckedOutActivities(Guid rootActivityOID, DSWorkflow offlineCache)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.DiscardCheckedOutActivities");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				DSWorkflow returnCode = this._workflow.DiscardCheckedOutActivities(rootActivityOID, offlineCache);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Unlike DiscardCheckedOutActivities, this variant takes an offlineId instead of the
		/// cached data set and forwards both arguments unchanged.
		/// </summary>
		public virtual DSWorkflow DiscardCheckedOutActivitiesForced(Guid rootActivityOID, Guid offlineId)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.DiscardCheckedOutActivitiesForced");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				DSWorkflow returnCode = this._workflow.DiscardCheckedOutActivitiesForced(rootActivityOID, offlineId);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Returns a bool together with message. The caller must read both, since a false result is
		/// not turned into an exception here.
		/// </summary>
		public virtual bool DeleteProcess(Guid rootActivityId, out string message)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.DeleteProcess");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				bool returnCode = this._workflow.DeleteProcess(rootActivityId, out message);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Forwards activityOID and returns a bool plus message. As with DeleteProcess, a false
		/// result is passed back as is.
		/// </summary>
		public virtual bool MigrateJobData(Guid activityOID, out string message)
		{
			string tracePrefix = base.GetTracePrefix(this._workflow, "WorkflowCF.MigrateJobData");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				bool returnCode = this._workflow.MigrateJobData(activityOID, out message);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		#endregion

		#region IWorkflowQueries Members

		/// <summary>
		/// A query member: both the trace prefix and the forwarding call use _workflowQueries.
		/// searchCriteria is passed as a raw string, and the andCondition and template flags are
		/// forwarded unchanged.
		/// </summary>
		public virtual DSWorkflow GetActivities(string searchCriteria, bool andCondition, bool template)
		{
			string tracePrefix = base.GetTracePrefix(this._workflowQueries, "WorkflowCF.GetActivities");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				DSWorkflow returnCode = this._workflowQueries.GetActivities(searchCriteria, andCondition, template);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		/// <summary>
		/// Goes through _workflowQueries. With a direct connection this is a different WorkflowBF
		/// instance from the one behind GetAllWorklists; with SOAP it is the same proxy.
		/// </summary>
		public virtual DSWorkflow GetWorklists(string responsibleName, string responsibleId)
		{
			string tracePrefix = base.GetTracePrefix(this._workflowQueries, "WorkflowCF.GetWorklists");
			DateTime start = DateTime.Now;

			// Prevent flickering
			Cursor currentCursor = Cursor.Current;
			if (currentCursor != null)
			{
				Cursor.Current = Cursors.WaitCursor;
			}

			try
			{
				this.GetLatestTicket();
				DSWorkflow returnCode = this._workflowQueries.GetWorklists(responsibleName, responsibleId);
				this.SetLatestTicket();

				// record execution time
				this.LogTimeSpan(tracePrefix, start, _traceSwitch);

				return returnCode;
			}
			catch (Exception e)
			{
				// Log details and re-throw
				this.LogException(tracePrefix, "", e, _traceSwitch, true);
				throw;
			}
			finally 
			{
				if (currentCursor != null)
				{
					Cursor.Current = currentCursor;
				}
			}
		}

		#endregion
	}
}
