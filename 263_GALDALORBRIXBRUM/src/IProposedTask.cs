using System;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Interface for the proposed State
	/// </summary>
	public interface IProposedTask : ITask
	{
		#region Basic Members
		/// <summary>
		/// Date and Time when it is estimated when this Task will be done.
		/// </summary>
		DateTime ProposedOn {get; set;}

		/// <summary>
		/// Date and Time when it is estimated that the Task will be started.
		/// </summary>
		DateTime EstimatedImplementedOn {get; set;}

		/// <summary>
		/// The time window the task is scheduled in; the Schedule overloads return one of its
		/// kinds.
		/// </summary>
		TimeWindow TimeWindow {get; set;}

		/// <summary>
		/// Date and Time when the Task will be concluded.
		/// </summary>
		DateTime EstimatedCompletedOn {get; set;}

		/// <summary>
		/// Party name that proposed this Task.
		/// </summary>
		Party ProposedBy {get; set;}

		/// <summary>
		/// CsProposedBy.
		/// </summary>
		string ProposedByName{ get;}

		/// <summary>
		/// Party that implements this Task.
		/// </summary>
		Party ProposedImplementedBy {get;set;}

		/// <summary>
		/// NYI: Estimated labor that will be needed for completing this Task.
		/// </summary>
		double ProposedManHoursTopDown {get;set;}

		/// <summary>
		/// Summed from subtasks by AggregateManhours, unlike the top-down figure that is entered
		/// directly.
		/// </summary>
		double ProposedManHoursBottomUp {get;set;}

		/// <summary>
		/// Estimated remaining hours, summed from subtasks.
		/// </summary>
		double EstimatedRemainingManhoursBottomUp {get;}
		/// <summary>
		/// Estimated remaining hours entered on this task directly.
		/// </summary>
		double EstimatedRemainingManhoursTopDown {get;}
		/// <summary>
		/// NYI: Estimated cost for completing this Task.
		/// </summary>
		Money ProposedCost {get; set;}

		/// <summary>
		/// Reflects whether a cost was set or not.
		/// </summary>
		bool HasProposedCost {get;}

		/// <summary>
		/// Comment to the Task.
		/// </summary>
		string Comment {get; set;}

		/// <summary>
		/// Completed percentage.
		/// </summary>
		double PercentageComplete {get;}

		/// <summary>
		/// Only filled when the parent of this task is a plan.
		/// </summary>
		BusinessObjectCollection<Plan.Reference> References{get;} //Loaded if Parent is Plan

		/// <summary>
		/// Returns whether the Task is scheduled or not.
		/// </summary>
		bool IsScheduled { get; }
		#endregion // Basic Members

		#region Public Members
		/// <summary>
		/// Schedules between two absolute dates.
		/// </summary>
		TimeWindow Schedule(DateTime startDate, DateTime endDate);
		/// <summary>
		/// Schedules with start and end given as offsets from the reference date.
		/// </summary>
		RelativeTimeWindow Schedule(DateTime relativeTo, int start, int end);
		/// <summary>
		/// Schedules at an offset from a milestone date.
		/// </summary>
		RelativeMilestoneTimeWindow Schedule(DateTime milestoneDate, int relativeDate);
		/// <summary>
		/// Sets a estimated proposed cost for the Task
		/// </summary>
		/// <param name="cost">Cost.</param>
		void SetProposedCost(Money cost);
		
		/// <summary>
		/// Collects the manhours from subtask and stores them into the attributes 
		/// ProposedManHoursBottomUp or EstimatedRemainingBottumUp.
		/// </summary>
		void AggregateManhours();

		#endregion // Public Members

	}
}
