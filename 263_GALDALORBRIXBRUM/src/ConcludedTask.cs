using System;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Concluded stage of a task. Every property read or write calls Load() first, so lazily loaded
	/// state is in place before it is used or overwritten.
	/// </summary>
	public class ConcludedTask : TaskRole, IConcludedTask
	{
		// Members
		private Party concludedBy;
		private Money concludedCost;
		private double concludedManHours;
		private DateTime concludedOn = DateTime.Today;
		private string concludedComment  = "";

		public ConcludedTask(Guid oid, TaskCore aCore, IUnitOfWork unitOfWork) : base(oid, aCore, unitOfWork)
		{}

		public ConcludedTask(Guid anOid, IUnitOfWork unitOfWork): base(anOid, unitOfWork)
		{}

		public ConcludedTask(TaskCore aCore, IUnitOfWork unitOfWork): base(aCore, unitOfWork)
		{}

		public Party ConcludedBy
		{
			get
			{	Load();
				return concludedBy;}
			set
			{	Load();
				concludedBy = value;
				markDirty();}
		}



		public DateTime ConcludedOn
		{
			get
			{	Load();
				return concludedOn;}
			set
			{	Load();
				concludedOn = value;
				markDirty();}
		}

		public Money ConcludedCost
		{	get
			{	Load();
				return concludedCost;}
			set
			{	Load();
				concludedCost = value;
				markDirty();}
		}

		public double ConcludedManHours
		{
			get
			{	Load();
				return concludedManHours;}
			set
			{	Load();
				concludedManHours = value;
				markDirty();}
		}

		public string ConcludedComment
		{
			get
			{	Load();
				return concludedComment;}
			set
			{	Load();
				concludedComment = value;
				markDirty();}
		}

		/// <summary>
		/// Calls Load() first, so a stored cost is reported even on a task that was not loaded yet.
		/// </summary>
		public bool HasConcludedCost
		{
			get
			{
				Load();
				return !(concludedCost == null);
			}
		}


		/// <summary>
		/// Adds to the existing cost and repeats the addition on each concluded ancestor that has a cost.
		/// ConcludedCost must already be set, since a null cost throws here.
		/// </summary>
		public void AddConcludedCost(Money cost)
		{
			ConcludedCost.Amount += cost.Amount;
			if (core.Parent != null)
				if (Parent.isConcludedTask() && Parent.ConcludedTask.HasConcludedCost)
					Parent.ConcludedTask.AddConcludedCost(cost);
		}

		/// <summary>
		/// The cost is set only when every component is concluded and at least one of them has no
		/// cost yet, or when there are no components at all. Otherwise the call does nothing.
		/// </summary>
		public void SetConcludedCost(Money cost)
		{
			Load();
			bool proceed = true;
			foreach (ITask task in core.Components.Data.Values)
			{
				// if any component is not concluded, the parent can not be concluded.
				if (!task.isConcludedTask())
					proceed = false;
			}

			if (proceed)
			{
				proceed = false;
				foreach (ITask task in core.Components.Data.Values)
				{
					if (!task.ConcludedTask.HasConcludedCost)
						proceed = true;
				}
				if (core.Components.Data.Values.Count == 0)
					proceed = true;
				if (proceed)
				{
					ConcludedCost = cost;
					if (Parent != null)
						if (Parent.isConcludedTask() && Parent.ConcludedTask.HasConcludedCost)
							Parent.ConcludedTask.AddConcludedCost(cost);
					markDirty();
				}
			}
		}
	}
}
