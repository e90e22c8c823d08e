using System;
using System.Data;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow
{
	/// <summary>
	/// Holds one process, the one holding the PLAItemId activity of the tool context; the process
	/// is fetched on the first read of the data set and again on LoadProcess.
	/// </summary>
	public class PMProcessController : PMActivityListController
	{
		private Guid _currentActivityId = Guid.Empty;

		public override DataSet DataSet
		{
			get
			{
				if (_ds == null)
					LoadProcess();
				return _ds;
			}
		}

		/// <summary>
		/// The activity the tool context names, Guid.Empty when it names none.
		/// </summary>
		public Guid ItemId
		{
			get { return BxContext.GetGuidValueFromContext("PLAItemId", ToolContext, Guid.Empty); }
		}

		/// <summary>
		/// (Re)reads the process of the current activity, or of the tool context's item, from the
		/// facade; without a facade or an id the data set stays empty.
		/// </summary>
		public void LoadProcess()
		{
			Guid id = _currentActivityId != Guid.Empty ? _currentActivityId : ItemId;
			DSWorkflow process = null;
			if (id != Guid.Empty && ClientFacade != null)
				process = ClientFacade.GetProcess(id, true);

			_ds = null;
			MergeDataSet(process ?? new DSWorkflow());
		}

		/// <summary>
		/// The activity the tools show; defaults to the tool context's item.
		/// </summary>
		public Guid CurrentActivityId
		{
			get { return _currentActivityId != Guid.Empty ? _currentActivityId : ItemId; }
			set { _currentActivityId = value; }
		}

		public DSWorkflow.CActivity CurrentActivity
		{
			get { return WorkflowDataSet.CActivityTable.FindByC_OID(CurrentActivityId); }
		}

		public DSWorkflow.CActivity RootActivity
		{
			get { return ActivityDSF.FindRoot(WorkflowDataSet); }
		}

		/// <summary>
		/// Gives the role of the process to a new responsible, and with updateActivities also the
		/// activities already reassigned away from it; the process is read again afterwards.
		/// </summary>
		public void UpdateRoleMap(string roleName, string responsibleName, string responsibleId, string comment, bool updateActivities)
		{
			DSWorkflow.CActivity root = RootActivity;
			if (ClientFacade == null || root == null)
				return;

			ClientFacade.AssignResponsibleToRole(root.C_OID, roleName, responsibleName, responsibleId, updateActivities, GetCommentWithNameAndDate(comment));
			LoadProcess();
		}
	}
}
