using System;
using System.Collections;
using System.Collections.Generic;
using log4net;


namespace GALDALOR.BRIX.BRUM
{
	public class ProposedTask : TaskRole, IProposedTask
	{
		#region Attributes
		private DateTime proposedOn = DateTime.Now;
		private DateTime estimatedImplementedOn;		
		private TimeWindow timeWindow;			
		private DateTime estimatedCompletedOn;
		private string comment = "";
		private Party proposedBy;
		private Party proposedImplementedBy;
		private Money proposedCost;		
		private double proposedManHoursTopDown;
		private double proposedManHoursBottomUp;
		private double percentageComplete;

		private BusinessObjectCollection<GALDALOR.BRIX.BRUM.Plan.Reference> references;

		private string proposedByName;
		private bool aggregatingCost;
		#endregion Attributes
		internal ProposedTask(Guid oid, TaskCore aCore, IUnitOfWork unitOfWork) : base(oid, aCore, unitOfWork)
		{
			this.references = new BusinessObjectCollection<GALDALOR.BRIX.BRUM.Plan.Reference>(new References(this));
			this.references.MarkLoaded();
		}

		internal ProposedTask(Guid anOid, IUnitOfWork unitOfWork) : base(anOid, unitOfWork)
		{
			this.references = new BusinessObjectCollection<GALDALOR.BRIX.BRUM.Plan.Reference>(new References(this));
		}

		internal ProposedTask(TaskCore aCore, IUnitOfWork unitOfWork) : base(aCore, unitOfWork)
		{
			this.references = new BusinessObjectCollection<GALDALOR.BRIX.BRUM.Plan.Reference>(new References(this));
		}
		

		public BusinessObjectCollection<GALDALOR.BRIX.BRUM.Plan.Reference> References
		{
			get 
			{
				Load();
				return references;
			}
		}

		public double PercentageComplete
		{
			get
			{
				Load();
				return percentageComplete;
			}
			set
			{
				Load();
				markDirty(percentageComplete == value);
				if (value >= 0 && value <= 100)
					percentageComplete = value;
				else
				{
					if (value > 100) 
						percentageComplete = 100;
					else
						percentageComplete = 0;
				}
			}
		}
				
		/// <summary>
		/// Date when the Proposed Task was added
		/// </summary>
		public DateTime ProposedOn
		{
			get
			{
				Load();
				return proposedOn;
			}
			set
			{
				Load();
				this.markDirty(proposedOn == value);
				proposedOn = value;
			}
		}

		/// <summary>
		/// Estimated date when the task should have been implemented
		/// </summary>
		public DateTime EstimatedImplementedOn
		{
			get
			{
				Load();
				return estimatedImplementedOn;
			}
			set
			{
				Load();
				markDirty(estimatedImplementedOn == value);
				estimatedImplementedOn = value;
			}
		}
		/// <summary>
		/// Permitted time window when the task can be commenced and completed.
		/// </summary>
		public TimeWindow TimeWindow
		{
			get
			{
				Load();
				return timeWindow;
			}
			set
			{
				Load();
				// Equal references return before anything is marked dirty or any handler is moved,
				// so re-assigning the same window fires no aggregation.
				bool changed = timeWindow == value;
				if (changed) return;

				markDirty(changed); // don't mark dirty if the item is the same

                // Unhook the old window before replacing it, or its later changes would still
                // trigger aggregation on this task.
                if (timeWindow != null)
                    timeWindow.OnChanged -= new TimeWindow.TimeWindowChangedEvent(timeWindowChanged);

				timeWindow = value;
                if (timeWindow != null)
                    timeWindow.OnChanged += new TimeWindow.TimeWindowChangedEvent(timeWindowChanged);

                // A new window always propagates upward, including when it is set to null.
                timeWindowChanged(true, timeWindow);
			}
		}

		protected internal void timeWindowChanged(bool checkComponents)
		{
			timeWindowChanged(checkComponents, this.TimeWindow);
		}

		private void timeWindowChanged(bool checkComponents, TimeWindow window)
		{
			// Only a loaded task aggregates; during loading the setters run before IsLoaded is
			// true, so parents are not touched and not marked dirty.
			if (IsLoaded)
			{
				markDirty();

				// The parent's answer becomes this task's inconsistency flag, so one
				// non-aggregatable parent marks every child that changes.
				if (Parent != null && Parent.isProposed())
					IsInconsistent = ((Parent.ProposedTask as ProposedTask)).AggregateTimeWindow(checkComponents, window);
			}
		}

		internal bool AggregateTimeWindow(bool checkComponents, TimeWindow window)
		{
			// when the components schedule changes create a window if it doesn't exist
			if (window != null && this.TimeWindow == null)
			{
				// This task's window is null at this point, so the unhook is a no-op; it keeps the
				// handler pairing symmetric.
				if (timeWindow != null)
					timeWindow.OnChanged -= new TimeWindow.TimeWindowChangedEvent(timeWindowChanged);

				// A parent with no window gets one starting at the child's start and open-ended at
				// DateTime.MaxValue, which the bottom-up pass treats as having no real end.
				timeWindow = new TimeWindow(window.StartTimeWindow, DateTime.MaxValue);

				if (timeWindow != null)
					timeWindow.OnChanged += new TimeWindow.TimeWindowChangedEvent(timeWindowChanged);
			}

			// With aggregation off or components not checked, the task is flagged inconsistent
			// instead of recomputed.
			if (IsAggregateable && checkComponents)
			{
				AggregateBottomUp(TimeWindow);
			}
			else
			{
				// we aren't aggregating anymore
				IsInconsistent = true;
			}
			
			markDirty();
			return IsInconsistent;
		}

		protected void AggregateBottomUp(TimeWindow window)
		{
			if (window == null) return;

			// Seeds for a min/max search: earliest starts high and latest starts low so the first
			// qualifying child replaces both.
			DateTime earliestEndBottomUp = DateTime.MaxValue;
			DateTime latestEndBottomUp = DateTime.MinValue;

			if (TaskState == TaskState.Proposed || (TaskState == TaskState.Implemented && this.TimeWindow != null))
			{
				earliestEndBottomUp = TimeWindow.EndTimeWindow;
				// Ends at or past the year 9990 are treated as the default "no end" and must not
				// count as a latest end; otherwise every parent would get a latest end near
				// 9999-12-31.
				if (this.TimeWindow.EndTimeWindow < new DateTime(9990, 1, 1)) // defaults are at system max == 9999-12-31 23:59:59:999
					latestEndBottomUp = timeWindow.EndTimeWindow;
			}

			foreach (ITask task in Components)
			{
				// A single non-aggregatable component flags the whole task inconsistent, but the
				// remaining components are still folded in.
				if (!task.IsAggregateable)
					IsInconsistent = true;
				else if ((task.TaskState == TaskState.Proposed || task.TaskState == TaskState.Implemented) && 
					task.isProposed() &&
					task.ProposedTask.TimeWindow != null)
				{
					// The parent start only moves earlier, never later, so it always covers its
					// earliest child.
					if (TimeWindow.StartTimeWindow > task.ProposedTask.TimeWindow.StartTimeWindow)
						TimeWindow.StartTimeWindow = task.ProposedTask.TimeWindow.StartTimeWindow;

					if (earliestEndBottomUp > task.ProposedTask.TimeWindow.EarliestEndTimeWindowBottomUp)
						earliestEndBottomUp = task.ProposedTask.TimeWindow.EarliestEndTimeWindowBottomUp;

					if (latestEndBottomUp < task.ProposedTask.TimeWindow.LatestEndTimeWindowBottomUp)
						latestEndBottomUp = task.ProposedTask.TimeWindow.LatestEndTimeWindowBottomUp;
				}
			}

			// set the time window
			TimeWindow.EarliestEndTimeWindowBottomUp = earliestEndBottomUp;
			TimeWindow.LatestEndTimeWindowBottomUp = latestEndBottomUp;
		}

		/// <summary>
		/// Determines if the task is scheduled
		/// </summary>
		public bool IsScheduled
		{
			get
			{
				return TimeWindow != null;
			}
		}
		/// <summary>
		/// Schedules the task within the specified start & end (inclusive).
		/// </summary>
		/// <param name="startDate">Date when task can start</param>
		/// <param name="endDate">Latest date when task must be completed</param>
		/// <returns>Just created time window</returns>
		public TimeWindow Schedule(DateTime startDate, DateTime endDate)
		{
			return Schedule(new TimeWindow(startDate, endDate));
		}

		/// <summary>
		/// Schedules the task with the specified timewindow.
		/// </summary>
		/// <param name="window">Time window for task</param>
		/// <returns>Time window used for this task</returns>
		public TimeWindow Schedule(TimeWindow window)
		{
			// Re-scheduling with the same window instance does nothing and leaves children
			// untouched.
			if (this.TimeWindow == window) return this.TimeWindow;
			this.TimeWindow = window;
			markDirty();

            // schedule all the child tasks based off their protocols
            // this only does it for the first level of children
            foreach (ITask task in Components)
            {
                if (task.Protocol != null)
                {
                    Protocol.Occurrence pco = task.Protocol.ProtocolOccurrence;

                    if (pco != null)
                    {
                        // pco.Offset is number of days after window.StartTimeWindow
                        // this will be the beginning time window for this subtask

                        IProposedTask pt = task.Propose();
                        DateTime start = window.StartTimeWindow;
                        // Ticks of zero means DateTime.MinValue, an unset start; negative offsets
                        // or durations are skipped. Example: start 1 March, Offset 3, Duration 2
                        // gives a child window of 4 March to 6 March.
                        if (start.Ticks > 0 && pco.Offset >= 0 && pco.Duration >= 0)
                        {
                            pt.Schedule(start.AddDays(pco.Offset), start.AddDays(pco.Offset + pco.Duration));
                        }
                    }
                }
            }

			return this.TimeWindow;
		}

		/// <summary>
		/// Convenience method to Schedule the task with the specified relative date.
		/// </summary>		
		/// <param name="relativeTo">Date to base calculation on</param>
		/// <param name="start">Time window start time relative to the provided date</param>
		/// <param name="end">Time window end time relative to the provided date</param>
		/// <returns>A RelativeTimeWindow that has been created and set</returns>
		public RelativeTimeWindow Schedule(DateTime relativeTo, int start, int end)
		{
			// Comparing by Date rejects any time on the minimum day, not just the exact minimum
			// value.
			if (relativeTo.Date == DateTime.MinValue.Date)
				throw new ApplicationException("Relative date can not be DateTime.Min");

			TimeWindow = new RelativeTimeWindow(start, end, relativeTo);
			markDirty();
			return TimeWindow as RelativeTimeWindow;
		}

		/// <summary>
		/// Convenience method to Schedule the task with the specified relative date.
		/// </summary>		
		/// <param name="milestoneDate">Date to base calculation on, used as MilestoneDate of the TimeWindow.</param>
		/// <param name="relativeDate">Timewindow start and end date relative to the MilestoneDate</param>
		/// <returns>A RelativeMilestoneTimeWindow that has been created and set</returns>
		public RelativeMilestoneTimeWindow Schedule(DateTime milestoneDate, int relativeDate)
		{
			TimeWindow = new RelativeMilestoneTimeWindow(relativeDate, milestoneDate);
			markDirty();
			return TimeWindow as RelativeMilestoneTimeWindow;
		}

		#region EstimatedCompletedOn
		/// <summary>
		/// Estimated time when the task (and all subtasks), will be completed.
		/// </summary>
		public DateTime EstimatedCompletedOn
		{
			get
			{
				Load();
				return estimatedCompletedOn;
			}
			set
			{
				Load();
				this.markDirty(estimatedCompletedOn == value);
				estimatedCompletedOn = value;
				CheckEstimatedCompletedOnConsistency(value);
			}
		}
		private bool CheckEstimatedCompletedOnConsistency(DateTime date)
		{		
			// Unloaded objects and unset dates (MinValue) are reported as consistent without
			// checking the parent.
			if (IsLoaded && date != DateTime.MinValue)
			{
				if (Parent != null)
				{
					if (Parent.isProposed())
					{  // aggregate estimated completedOn
						// The parent is only pushed later when it already has a date; a parent
						// with MinValue is left unset. Setting the parent's date recurses upward
						// through its own setter.
						if (this.Parent.ProposedTask.EstimatedCompletedOn < date && this.Parent.ProposedTask.EstimatedCompletedOn != DateTime.MinValue)
						{
							if (Parent.IsAggregateable)
							{
								Parent.ProposedTask.EstimatedCompletedOn = date;
							}
							else
								IsInconsistent = Parent.IsInconsistent = true;
						}
					}					
				}			
			}
			else
				return true;
			return IsInconsistent;
		}
		#endregion EstimatedCompletedOn

		/// <summary>
		/// The person that defined this task
		/// </summary>
		public Party ProposedBy
		{
			get
			{
				Load();
				return proposedBy;
			}
			set
			{
				Load();
				this.markDirty(proposedBy == value);
				proposedBy = value;
				// The cached display name is refreshed only when loaded and non-null, so clearing
				// the party keeps the old name.
				if (IsLoaded && proposedBy != null)
					proposedByName = proposedBy.Name;
			}
		}

		/// <summary>
		/// Provides the name of the Party that proposed this Task.
		/// This may be used for display.
		/// </summary>
		public string ProposedByName
		{
			get
			{
				Load();
				return proposedByName;
			}
			set
			{
				Load();
				this.markDirty(proposedByName == value);
				proposedByName = value;
			}
		}

		/// <summary>
		/// A person that manages implementation of this task (site foreman, superintendent, etc...)
		/// </summary>
		public Party ProposedImplementedBy
		{
			get
			{
				Load();
				return proposedImplementedBy;
			}
			set
			{
				Load();
				this.markDirty(proposedImplementedBy == value);
				proposedImplementedBy = value;
			}
		}

		/// <summary>
		/// Estimated amount of man-hours for a task
		/// </summary>
		public double ProposedManHoursBottomUp
		{
			get
			{
				Load();
				return proposedManHoursBottomUp;
			}
			set
			{
				Load();
				if (proposedManHoursBottomUp != value)
				{
					this.markDirty();
					proposedManHoursBottomUp = value;
				}
			}
		}

		/// <summary>
		/// Estimated amount of man-hours for all tasks including aggregating/summary tasks
		///  task = the plan (driving urge in the head)
		///  aggregating/summary task = contains lower level tasks (to drive what distance etc.)
		///                conceptual grouping with timeline blocking
		/// </summary>
		public double ProposedManHoursTopDown
		{
			get
			{
				Load();
				return proposedManHoursTopDown;
			}
			set
			{
				Load();
				if (proposedManHoursTopDown != value)
				{
					this.markDirty();
					proposedManHoursTopDown = value;
					// Changing the top-down hours rolls them into this task's bottom-up total and
					// on up the parents.
					AggregateManhours();
				}
			}
		}

		public double EstimatedRemainingManhoursBottomUp
		{
			get
			{
				Load();
				return proposedManHoursBottomUp;
			}
		}

		public double EstimatedRemainingManhoursTopDown
		{
			get
			{
				Load();
				return proposedManHoursTopDown;
			}
		}
		

		public void AggregateManhours()
		{
			if (!IsLoaded) return;

			double totalManhours = 0;
			// Only proposed, non-abandoned children count; the non-short-circuit & still evaluates
			// IsAbandoned for every child.
			foreach (ITask task in Components.Data.Values)
			{
				if (task.isProposed() & !task.IsAbandoned())
					totalManhours += task.ProposedTask.ProposedManHoursBottomUp;
			}
			// The own top-down estimate is added to the children's bottom-up sums. Example:
			// children 10 and 5 hours, own 3, gives 18.
			totalManhours += this.ProposedManHoursTopDown;

			// update my manhours - if different
			if (ProposedManHoursBottomUp == totalManhours)
				return;

			ProposedManHoursBottomUp = totalManhours;
			if (Parent != null && Parent.isProposed())
					Parent.ProposedTask.AggregateManhours();

			if (Parent != null && Parent.isImplemented())
					Parent.ImplementedTask.AggregateManhours();
		}

		public Money ProposedCost
		{
			get
			{
				Load();
				return proposedCost;
			}
			set
			{
				Load();
				this.markDirty(proposedCost == value);
				proposedCost = value;
			}
		}

		public bool HasProposedCost
		{
			get
			{
				return proposedCost != null;
			}
		}

		public string Comment
		{
			get
			{
				Load();
				return comment;
			}

			set
			{
				Load();
				markDirty(comment == value);
				comment = value;
			}
		}

		public void SetProposedCost(Money cost)
		{
			if (ProposedCost == cost) return;

			// Cost is only set on leaf tasks; aggregated parents receive it through the roll-up
			// below.
			if (!aggregatingCost && core.Components.Data.Values.Count > 0) 
				throw new Exception("Can't set cost on aggregated tasks");

			// The new cost replaces any existing one; the parent receives only the difference.
			Money previous = proposedCost;
			proposedCost = cost;

			if (core.Parent != null)
			{
				if (Parent.isProposed())
				{
					if (Parent.ProposedTask.ProposedCost == null)
					{
						setAggregatedCost(Parent.ProposedTask, cost);
					}
					else if (cost.Unit == Parent.ProposedTask.ProposedCost.Unit)
					{
						// Example: a child cost of 100 added to a parent at 250 in the same
						// currency gives 350, which then climbs further up.
						Money newValue = new Money(cost.Amount + Parent.ProposedTask.ProposedCost.Amount, cost.Unit as Currency);
						if (previous != null)
							newValue = new Money(newValue.Amount - previous.Amount, cost.Unit as Currency);
						setAggregatedCost(Parent.ProposedTask, newValue);
					}
					else 
						throw new Exception("Can't aggregate costs with different currencies yet");
				}
			}

			markDirty();
		}

		private static void setAggregatedCost(IProposedTask task, Money cost)
		{
			ProposedTask parent = (ProposedTask)task;
			parent.aggregatingCost = true;
			try
			{
				parent.SetProposedCost(cost);
			}
			finally
			{
				parent.aggregatingCost = false;
			}
		}

		/// <overrides> TaskRole.ImplementedTask </overrides>
		public override IImplementedTask ImplementedTask 
		{
			get{ return core.ImplementedTask; }
			set{ core.ImplementedTask = value; }
		}

		#region ToString methods
		public override string ToString()
		{
			return Name + "\n" + EstimatedImplementedOn.ToLongDateString() + "\n" + Description;
		}
		#endregion ToString
	}

	public class ProposedTaskComparer : IComparer<IProposedTask>
	{
		public ProposedTaskComparer()
		{
		}

		public int Compare(IProposedTask x, IProposedTask y)
		{
			if (x == null && y == null)
				return 0;
			// Nulls sort after all tasks; non-null tasks sort by ProposedOn, oldest first.
			if (x == null)
				return 1;
			if (y == null)
				return -1;

			if (x != null && y != null)
				return x.ProposedOn.CompareTo(y.ProposedOn);
			throw new Exception("One of the parameters to the sort function was neither null nor an IProposedTask!");
		}
	}

	public class ProposedTasks : BusinessObjectList<IProposedTask>
	{
        #region Constructors
        public ProposedTasks(BusinessObject reference) : base(reference){}
		public ProposedTasks():base(){}
        #endregion Constructors

	}

	public class Protocols : BusinessObjectList<Protocol>
	{
		public Protocols(BusinessObject reference) : base(reference){}
		public Protocols():base(){}

		public override BusinessObjectList<Protocol> FindAll(IUnitOfWork unitOfWork)
		{
			IProtocolFinder finder = (IProtocolFinder) unitOfWork.Finder("IProtocolFinder");
			return new BusinessObjectList<Protocol>(finder.Find());
		}
	}

	public class References : BusinessObjectList<GALDALOR.BRIX.BRUM.Plan.Reference> 
	{
		#region Constructors
		public References(BusinessObject reference) : base(reference){}
		public References():base(){}
		#endregion Constructors
	}

	/// <summary>
	/// Derived class for Milestones... schedules the task relative to the milestone date
	/// </summary>	
	public class RelativeMilestoneTimeWindow : TimeWindow
	{
		#region attributes
		private int relativeDays=0;
		private DateTime milestoneDate = DateTime.MinValue;
		#endregion

		public RelativeMilestoneTimeWindow(int relativeDays, DateTime relativeTo)
		{
			this.relativeDays = relativeDays;
			this.milestoneDate = relativeTo;
		}

		#region new properties

		public int RelativeDays
		{
			get 
			{				
				return relativeDays;
			}
			set 
			{
				// NotifyChange receives whether the value differed, so listeners can ignore no-op
				// assignments.
				bool changed = relativeDays != value;
				relativeDays = value;
				NotifyChange(changed);
			}
		}

		public DateTime MilestoneDate
		{
			get
			{				
				return milestoneDate;
			}
			set
			{				
				bool changed = milestoneDate != value;
				milestoneDate = value;
				NotifyChange(changed);
			}
		}

 		/// <summary>
 		/// The date that this window represents
 		/// </summary>
 		public DateTime Date
 		{
 			// A milestone window is a single day: start and end both resolve to the milestone plus
 			// RelativeDays.
 			get { return MilestoneDate.AddDays(RelativeDays); }
 			// Days truncates toward zero, so any time of day under a full day is dropped; 2.5 days
 			// becomes 2.
 			set { RelativeDays = value.Subtract(MilestoneDate).Days; }
 		}
		#endregion

		#region overrides
		/// <summary>
		/// The date that this window starts on
		/// </summary>
		/// <remarks>
		/// Override this property in specific derivations of this class to provide a relative window
		/// </remarks>
		public override DateTime StartTimeWindow
		{
			get{ return Date; }
            // Setting start or end moves the whole one-day window, as both map to the same
            // RelativeDays.
            set { RelativeDays = value.Subtract(MilestoneDate).Days; }
		}

		/// <summary>
		/// The date that this window ends on
		/// </summary>
		/// <remarks>
		/// Override this property in specific derivations of this class to provide a relative window
		/// </remarks>
		public override DateTime EndTimeWindow
		{
			get{ return Date; }
            set { RelativeDays = value.Subtract(MilestoneDate).Days; }
		}
		#endregion
	}

	public class Suspension : BusinessObject
	{
		private string name;
		private DateTime suspendedOn;
		private DateTime suspensionLiftedOn;
		private ITask task;
		
		#region Constructors
		public Suspension()
		{
		}
		public Suspension(IUnitOfWork unitOfWork):base(unitOfWork){}

		internal Suspension(Guid oid, IUnitOfWork unitOfWork):base(oid, unitOfWork){}
		#endregion

		public string Name
		{
			get
			{
				Load();
				return name;
			}
			set
			{
				Load();
				name = value;
				markDirty();
			}
		}
		public DateTime SuspendedOn
		{
			get
			{
				Load();
				return suspendedOn;
			}
			set
			{
				Load();
				suspendedOn = value;
				markDirty();
			}
		}
		public DateTime SuspensionLiftedOn
		{
			get
			{
				Load();
				return suspensionLiftedOn;
			}
			set
			{
				Load();
				suspensionLiftedOn = value;
				markDirty();
			}
		}

		public bool SuspensionLifted
		{
			get
			{
				// MinValue stands for a suspension that has not been lifted.
				return SuspensionLiftedOn != DateTime.MinValue;
			}
		}

		public Suspension Lift(DateTime liftedOn)
		{
			// Lifting twice keeps the first lift date.
			if (!SuspensionLifted)
				SuspensionLiftedOn = liftedOn;
			return this;
		}

		public ITask Task
		{
			get { return task; }
			set{ task = value; }
		}

	}	
	public class Suspensions : BusinessObjectList<Suspension>
	{		
		public Suspensions(){}
        public Suspensions(BusinessObject reference) : base(reference) { }
	}	
}
