/*
 * Holds the implementation stage of a task role: who implemented it and when, its cost, its
 * man-hours, completion percentages, suspensions and acceptance. Each property loads the object
 * before reading or writing, and most setters mark it dirty. Changes climb through Parent: an
 * earlier implementation date, added cost, recomputed man-hour totals and a not-accepted flag are
 * each pushed onto an implemented parent. This keeps the aggregated figures of a task tree in step
 * as its leaves are edited.
 */
using System;

namespace GALDALOR.BRIX.BRUM
{
	public class ImplementedTask : TaskRole, IImplementedTask
	{
		// Members
		private Party implementedBy;
		private Money implementedCost;
		private double implementedManHoursBottomUp;
		private double implementedManHoursTopDown;
		private double percentageCompleteTopDown;
		private double percentageCompleteBottomUp;
		private double estimatedRemainingManhoursBottomUp;
		private double estimatedRemainingManhoursTopDown;
		private DateTime implementedOn  = DateTime.Today;
		private string comment  = "";
		/// <summary>
		/// Null means acceptance is still undecided; SetAccepted and SetNotAccepted turn it into
		/// true or false.
		/// </summary>
		private bool? isAccepted = null;


		internal ImplementedTask(Guid oid, TaskCore aCore, IUnitOfWork unitOfWork) : base(oid, aCore, unitOfWork)
		{}

		internal ImplementedTask(Guid anOid, IUnitOfWork unitOfWork): base(anOid, unitOfWork)
		{}

		internal ImplementedTask(TaskCore aCore, IUnitOfWork unitOfWork): base(aCore, unitOfWork)
		{}

		public Party ImplementedBy
		{
			get{Load();
				return implementedBy;}
			set{Load();
				implementedBy = value;
				markDirty();}
		}

		public DateTime ImplementedOn
		{
			get{Load();
				return implementedOn;}
			// A MinValue date is ignored. On a loaded proposed task with no completion estimate
			// and a protocol whose duration is not negative, the estimate becomes this date plus
			// that many days. The parent is implemented with this date if it is not implemented
			// yet, and its date is moved back when it is later, so the earliest child date wins up
			// the tree.
			set
			{
				if (value == DateTime.MinValue)
					return; //doesnt make sense
				Load();
				implementedOn = value;
				//adjust completion date for proposed based on protocol
				if (IsLoaded && isProposed())
					if (this.ProposedTask.EstimatedCompletedOn == DateTime.MinValue &&
						this.Protocol != null)
						if (this.Protocol.ProtocolOccurrence.Duration > -1)
							this.ProposedTask.EstimatedCompletedOn = value.AddDays(this.Protocol.ProtocolOccurrence.Duration);
				//jump back to parent
				if (IsLoaded && Parent != null)
				{
					//if not implemented parent, implement parent
					if (!Parent.isImplemented())
						Parent.Implement(value);
					//if parent implemented after (earlier dates win )this childnew implement date , give parent new child date.
					if (Parent.isImplemented() && Parent.ImplementedTask.ImplementedOn > value)
						Parent.ImplementedTask.ImplementedOn = value;
				}
				markDirty();}
		}

		public bool HasImplementedCost
		{
			get
			{
				Load();
				return !(implementedCost == null);
			}
		}

		public Money ImplementedCost
		{	get
			{	Load();
				return implementedCost;
			}
			set
			{	Load();
				implementedCost = value;
				markDirty();
			}
		}


		/// <summary>
		/// Only leaf tasks take cost directly. The first cost is stored as a copy, recorded once at
		/// its own amount. Units must match, and the same cost is added to each implemented ancestor.
		/// </summary>
		public void AddImplementedCost(Money cost)
		{
			Load();
			//are the no children to auto-update the costs from
			if (core.Components.Data.Values.Count > 0)
				throw new Exception("Can't add cost to aggregated tasks");
			AddToImplementedCost(cost);
		}

		/// <summary>
		/// The first cost is copied into a new Money, and later costs must share its unit. The same
		/// amount is then added to each implemented ancestor in turn. For example, leaves adding 20
		/// and 30 to a parent that starts with no cost leave that parent at 50.
		/// </summary>
		private void AddToImplementedCost(Money cost)
		{
			Load();
			if (implementedCost == null)
				implementedCost = new Money(cost.Amount, cost.Unit as Currency);
			//if different units/currency,
			else if (implementedCost.Unit != cost.Unit)
				throw new Exception("Different currencies");
			else
				implementedCost.Amount += cost.Amount;

			//update parent costing, only implemented parents
			if (Parent != null && Parent.isImplemented())
				((ImplementedTask)Parent.ImplementedTask).AddToImplementedCost(cost);

			markDirty();
		}

		public double ImplementedManHoursBottomUp
		{	get
			{	Load(); return implementedManHoursBottomUp;}
			set
			{	Load();
				// Only a real change starts aggregation, so storing an equal value never begins
				// another round of AggregateManhours.
				if (implementedManHoursBottomUp != value)
				{	markDirty(implementedManHoursBottomUp == value);
					implementedManHoursBottomUp = value;
					AggregateManhours();
				}
			}
		}

		public double ImplementedManHoursTopDown
		{
			get
			{
				Load(); return implementedManHoursTopDown;
			}
			set
			{
				Load();
				if (implementedManHoursTopDown != value)
				{
					markDirty(implementedManHoursTopDown == value);
					implementedManHoursTopDown = value;
					AggregateManhours();
				}
			}
		}

		public double EstimatedRemainingManhoursBottomUp
		{
			get
			{
				Load();
				return estimatedRemainingManhoursBottomUp;
			}
			set
			{
				Load();
				// Unlike the man-hours setters, this one re-aggregates even when the value is
				// unchanged.
				markDirty(estimatedRemainingManhoursBottomUp == value);
				estimatedRemainingManhoursBottomUp = value;
				AggregateManhours();

			}
		}

		public double EstimatedRemainingManhoursTopDown
		{
			get
			{
				Load();
				return estimatedRemainingManhoursTopDown;
			}
			set
			{
				Load();
				markDirty(estimatedRemainingManhoursTopDown == value);
				estimatedRemainingManhoursTopDown = value;
				AggregateManhours();
			}
		}

		public void AggregateManhours()
		{
			// Totals are only computed on loaded objects. Implemented hours add up the bottom-up
			// hours of implemented, non-abandoned, aggregateable components, plus this task's own
			// top-down figure. Remaining hours also take in the estimates of proposed components.
			// For example, children with 3 and 5 hours and an own top-down figure of 2 give 10;
			// with 10 hours remaining, the bottom-up percentage is 10/(10+10)*100 = 50.
			if(!IsLoaded) return;//abort

			double ImplementedTotal=0;
			foreach(ITask task in this.Components.Data.Values)
				 if(task.isImplemented() & !task.IsAbandoned() && task.IsAggregateable)
					ImplementedTotal += task.ImplementedTask.ImplementedManHoursBottomUp;
			ImplementedTotal +=  this.ImplementedTask.ImplementedManHoursTopDown;
			double EstimatedRemainingTotal=0;
			foreach(ITask task in this.Components.Data.Values)
			{
				if(task.isImplemented() & !task.IsAbandoned() && task.IsAggregateable)
					EstimatedRemainingTotal += task.ImplementedTask.EstimatedRemainingManhoursBottomUp;
				else if (task.isProposed() & !task.IsAbandoned() && task.IsAggregateable)
						EstimatedRemainingTotal += task.ProposedTask.EstimatedRemainingManhoursBottomUp;
			}
			EstimatedRemainingTotal +=  this.ImplementedTask.EstimatedRemainingManhoursTopDown;


			// Nothing is written or propagated when the stored totals already match. This also
			// ends the re-entry caused by the setters below, which call AggregateManhours again.
			if(ImplementedManHoursBottomUp!= ImplementedTotal
				|| EstimatedRemainingManhoursBottomUp != EstimatedRemainingTotal)
			{
				ImplementedManHoursBottomUp = ImplementedTotal;
				EstimatedRemainingManhoursBottomUp = EstimatedRemainingTotal;

				//percent
				if (EstimatedRemainingManhoursBottomUp > 0)
					PercentageCompleteBottomUp = Math.Round((ImplementedManHoursBottomUp / (EstimatedRemainingManhoursBottomUp+ImplementedManHoursBottomUp))*100,2);
				else if( ImplementedManHoursBottomUp > 0)
					PercentageCompleteBottomUp = 100;

				// As in the bottom-up case, when remaining and implemented hours are both zero,
				// the previous percentage stays.
				if (EstimatedRemainingManhoursTopDown > 0)
					PercentageCompleteTopDown = Math.Round((ImplementedManHoursTopDown / (EstimatedRemainingManhoursTopDown+ImplementedManHoursTopDown))*100	,2);
				else if( ImplementedManHoursTopDown > 0)
					PercentageCompleteTopDown = 100;


				//propagate up as required...
				if (Parent != null && Parent.isImplemented())
					  Parent.ImplementedTask.AggregateManhours();
			}
		}


		/// <summary>
		/// Each call adds a new Suspension, even when the task is already suspended.
		/// </summary>
		public Suspension Suspend(DateTime suspendedOn)
		{
			Suspension suspension = new Suspension(this.UnitOfWork);
			suspension.SuspendedOn = suspendedOn;
			Suspensions.Add(suspension);
			return suspension;
		}

		/// <summary>
		/// True while any suspension is not lifted; a task with no suspensions returns false.
		/// </summary>
		public bool IsSuspended
		{
			get
			{
				foreach (Suspension suspension in this.Suspensions.Data.Values)
				{
					if (!suspension.SuspensionLifted)
						return true;
				}
				return false;
			}
		}


		//string info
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
				comment = value;
				markDirty();
			}
		}


		public double PercentageCompleteTopDown
		{
			get
			{
				Load();
				return percentageCompleteTopDown;
			}

			set
			{
				Load();
				// Values out of range are clamped rather than rejected: 150 is stored as 100, and
				// -5 as 0.
				if(value >= 0 && value <= 100)
					percentageCompleteTopDown = value;
				else if (value > 100)
					percentageCompleteTopDown =100;
				else
					percentageCompleteTopDown =0;
				markDirty();
			}
		}


		public double PercentageCompleteBottomUp
		{
			get
			{
				Load();
				return percentageCompleteBottomUp;
			}

			set
			{
				Load();
				if(value >= 0 && value <= 100)
					percentageCompleteBottomUp = value;
				else if (value > 100)
					percentageCompleteBottomUp =100;
				else
					percentageCompleteBottomUp =0;
				markDirty();
			}
		}

		//for safety
		public double SetPercentageComplete(double percentagecomplete)
		{
			// Values outside 0 to 100 change nothing and only return the current top-down
			// percentage.
			if(percentagecomplete < 0)
				return PercentageCompleteTopDown;
			if (percentagecomplete > 100)
				return PercentageCompleteTopDown;
			//we cant change the implemented manhours just the remaining manhours
			double initial = ImplementedManHoursTopDown;
			double finalremain = EstimatedRemainingManhoursTopDown;
			// Implemented hours stay fixed, so the percentage is reached by solving for the
			// remaining hours. With 30 implemented top-down hours and 75 percent, remaining
			// becomes 30*25/75 = 10, and 30/(30+10) is 75 percent.
			if(implementedManHoursBottomUp > 0 && percentagecomplete > 0)
			{
				//bottom up has priority
				//change the estimated remaining manhours to a value that
				//generate the percentage complete
				EstimatedRemainingManhoursTopDown = initial * (100-percentagecomplete)/percentagecomplete;
			}
			else
			{    //change the percentage complete
				// At zero percent, where the formula above would divide by zero, or without
				// bottom-up hours, the value is stored directly through the clamping setter.
				PercentageCompleteTopDown = percentagecomplete;
			}
			return PercentageCompleteTopDown;
		}

		public bool? IsAccepted
		{
			get
			{
				Load();
				return isAccepted;
			}
			set
			{
				Load();
				markDirty(isAccepted == value);
				isAccepted = value;

			}
		}

		public void SetAccepted()
		{
			IsAccepted = true;
		}

		public void SetNotAccepted()
		{
			// An already rejected task returns at once, which also stops the walk up the tree.
			if (IsAccepted.HasValue && !IsAccepted.Value)
				return; // task is not accepted anyway

			IsAccepted = false;

			// Rejecting a child spreads to each implemented, aggregateable ancestor, while
			// SetAccepted changes only this task.
			if (Parent != null && Parent.isImplemented() && Parent.IsAggregateable)
				Parent.ImplementedTask.SetNotAccepted();
		    }
	}
}
