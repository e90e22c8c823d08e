namespace GALDALOR.BRIX.Workflow
{
	/// <summary>
	/// Defines and looks up the worklists of groups.
	/// </summary>
	public class PMAdminWorklistController : PMActivityListController
	{
		/// <summary>
		/// Creates the group's worklist on the server; an existing one is kept.
		/// </summary>
		public DSWorkflow.CWorkList CreateWorklist(string responsibleName, string responsibleId)
		{
			return GetWorklistForResponsible(responsibleName, responsibleId, true, false);
		}

		/// <summary>
		/// True when the group has a worklist of its own.
		/// </summary>
		public bool HasGroupWorklist(string responsibleName, string responsibleId)
		{
			return GetWorklistForResponsible(responsibleName, responsibleId, false, false) != null;
		}
	}
}
