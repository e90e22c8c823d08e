using System;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// The Plan State
	/// </summary>
	public interface IPlan : ITask
	{
		#region ProposedTask Collection
		/// <summary>
		/// Creates a Reference to a new added ProposedTask.
		/// </summary>
		/// <param name="pTask">The ProposedTask which will be added.</param>
		/// <returns>A reference to the added ProposedTask, used to remove it.</returns>
		Plan.Reference ReferProposedTask(IProposedTask pTask);
		/// <summary>
		/// Removes a proposed task earlier added through ReferProposedTask.
		/// </summary>
		void RemoveProposedTask(IProposedTask proposedTask);

		/// <summary>
		/// The proposed tasks in this plan, including nested ones; FirstLevelProposedTasks filters
		/// these.
		/// </summary>
		BusinessObjectCollection<IProposedTask> ProposedTasks {get;}
		/// <summary>
		/// Loads the proposed tasks and signals the given wait handle when done.
		/// </summary>
		void GetProposedTasksAsync(System.Threading.WaitHandle notifier);
		/// <summary>
		/// Filters all project task from the collection.
		/// </summary>
		BusinessObjectList<IProposedTask> FirstLevelProposedTasks {get;}

		
		#endregion //ProposedTask Collection

		/// <summary>
		/// The link objects that join this plan to its proposed tasks.
		/// </summary>
		BusinessObjectCollection<Plan.Reference> References {get;}

		#region Calculated Members
		
		/// <summary>
		/// Computed on each call from the plan's tasks, not stored.
		/// </summary>
		Money CalculateCost();

		/// <summary>
		/// Completion of the plan, computed from its tasks.
		/// </summary>
		double CalculateCompletion();

		
		/// <summary>
		/// Total planned man hours, computed from the plan's tasks.
		/// </summary>
		double CalculatePlannedManHours();

		#endregion // Calculated Members

		#region ProposedTask Members

		/// <summary>
		/// Estimated start and end dates for the plan as a whole.
		/// </summary>
		System.DateTime EstimatedImplementedOn {get; set;}
		System.DateTime EstimatedCompletedOn {get; set;}

		#endregion // ProposedTask Members


	}
}
