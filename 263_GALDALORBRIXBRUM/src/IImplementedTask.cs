using System;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Interface for the Implemented State
	/// </summary>
	public interface IImplementedTask : ITask
	{
		#region "Basic Properties"

		/// <summary>
		/// Reflect if the actual task is done.
		/// </summary>
		bool? IsAccepted { get; }
		/// <summary>
		/// Records that the implemented work was accepted, so IsAccepted becomes true rather than
		/// null.
		/// </summary>
		void SetAccepted();
		/// <summary>
		/// Records that the work was not accepted; IsAccepted then reads false, which differs from
		/// null (not yet judged).
		/// </summary>
		void SetNotAccepted();

		/// <summary>
		/// Date and Time when the Task was started.
		/// </summary>
		DateTime ImplementedOn { get; set; }

		/// <summary>
		/// Party that implented the Task.
		/// </summary>
		Party ImplementedBy { get; set; }

		/// <summary>
		/// Reflects if a cost was entered.
		/// </summary>
		bool HasImplementedCost { get; }
		
		/// <summary>
		/// Man hours entered directly on this task, as opposed to the bottom-up figure summed from
		/// subtasks.
		/// </summary>
		double ImplementedManHoursTopDown {get; set;}
		
		/// <summary>
		/// Read-only because it is filled by AggregateManhours from the subtasks.
		/// </summary>
		double ImplementedManHoursBottomUp {get;}

		/// <summary>
		/// Total cost for completing this task.
		/// </summary>
		Money ImplementedCost {get;}
		
		/// <summary>
		/// Increments the actual cost that were spent for the completion of this Task.
		/// </summary>
		///  <param name="cost">Added cost.</param>
		void AddImplementedCost(Money cost);
		
		/// <summary>
		/// Comment to the implementation of this Task.
		/// </summary>
		string Comment {get; set;}

		/// <summary>
		/// Completed percentage.
		/// </summary>
		double PercentageCompleteTopDown {get;}
		/// <summary>
		/// Completed percentage.
		/// </summary>
		double PercentageCompleteBottomUp {get;}

		/// <summary>
		/// Sets the completed percentage and returns a double; callers should use the returned
		/// value rather than assume the argument was stored unchanged.
		/// </summary>
		double SetPercentageComplete(double percentagecomplete);

		/// <summary>
		/// Filled by AggregateManhours from subtasks, hence read-only.
		/// </summary>
		double EstimatedRemainingManhoursBottomUp { get; }
		/// <summary>
		/// Entered directly, unlike the bottom-up figure.
		/// </summary>
		double EstimatedRemainingManhoursTopDown { get; set; }
		
		/// <summary>
		/// Returns whether the Task is suspended or not.
		/// </summary>
		bool IsSuspended { get; }

		/// <summary>
		/// Suspends the actual Task at the specified Date.
		/// </summary>
		/// <param name="suspendedOn">Time and Date of the suspension.</param>
		/// <returns>A reference to the Suspension.</returns>
		Suspension Suspend(DateTime suspendedOn);

		
		/// <summary>
		/// Collects the manhours from subtask and stores them into the attributes 
		/// ImplementedManHoursBottomUp or EstimatedRemainingBottumUp.
		/// </summary>
		void AggregateManhours();

		#endregion // Basic Members
	}
}
