using System;
using System.Data;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow
{
	/// <summary>
	/// Lists the audit log entries of one activity, alone or with its hierarchy. While
	/// LoadAuditLogEntries is off the data set stays empty and nothing is fetched.
	/// </summary>
	public class PMAuditLogController : PMActivityListController
	{
		public enum AuditLogSelectionEnum
		{
			CurrentActivity,
			ActivityIncludingHierarchy
		}

		private AuditLogSelectionEnum _auditLogSelection = AuditLogSelectionEnum.CurrentActivity;
		private Guid _currentActivityId = Guid.Empty;
		private bool _loadAuditLogEntries = true;

		/// <summary>
		/// The entries are fetched on the first read after a change of activity or selection.
		/// </summary>
		public override DataSet DataSet
		{
			get
			{
				if (_ds == null && LoadAuditLogEntries)
					GetAuditLogEntries();
				else if (_ds == null)
					MergeDataSet(new DSWorkflow());
				return _ds;
			}
		}

		public bool LoadAuditLogEntries
		{
			get { return _loadAuditLogEntries; }
			set { _loadAuditLogEntries = value; }
		}

		public AuditLogSelectionEnum AuditLogSelection
		{
			get { return _auditLogSelection; }
			set
			{
				if (_auditLogSelection != value)
					_ds = null;
				_auditLogSelection = value;
			}
		}

		/// <summary>
		/// The activity whose log is shown; while none is set, the tool context's PLAItemId.
		/// </summary>
		public Guid CurrentActivityId
		{
			get
			{
				if (_currentActivityId != Guid.Empty)
					return _currentActivityId;
				return BxContext.GetGuidValueFromContext("PLAItemId", ToolContext, Guid.Empty);
			}
			set
			{
				_currentActivityId = value;
				_ds = null;
			}
		}

		/// <summary>
		/// Reads the entries again from the facade; without a facade or activity the list is empty.
		/// </summary>
		public DSWorkflow GetAuditLogEntries()
		{
			Guid activityId = CurrentActivityId;
			DSWorkflow entries = null;
			if (ClientFacade != null && activityId != Guid.Empty)
				entries = ClientFacade.GetAuditLogEntries(activityId, AuditLogSelection == AuditLogSelectionEnum.ActivityIncludingHierarchy);

			_ds = null;
			return MergeDataSet(entries ?? new DSWorkflow());
		}
	}
}
