using System;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	///  The factory for Task business objects
	/// </summary>
	public class TaskFactory
	{
		/// <summary>
        /// The instance of this singleton
		/// </summary>
        private static TaskFactory uniqueinstance = null;

		/// <summary>
		/// Default constructor - explicit just to mark it private
		/// </summary>
		private TaskFactory()
		{
		}

		/// <summary>
		/// Lock guarding the creation of the singleton instance
		/// </summary>
		private static readonly object padlock = new object();

		/// <summary>
		/// Get this singleton instance
		/// </summary>
        public static TaskFactory GetInstance()
		{
			// The lock makes the null check and the creation one step, so two threads calling at
			// once cannot each build an instance.
			lock (padlock)
			{
                if (uniqueinstance == null)
				{
                    uniqueinstance = new TaskFactory();
				}

                return uniqueinstance;
			}
		}

        /// <summary>
        /// Create a Plan task
        /// </summary>
        /// <param name="name">The name of this task</param>
        /// <param name="description">The description of this task</param>
        /// <param name="location">The location of this task</param>
        /// <param name="protocol">The protocol used for this task</param>
        /// <param name="unitOfWork">The current session</param>
        public IPlan CreatePlan(string name, string description,
            Item location, Protocol protocol, IUnitOfWork unitOfWork)
        {
            // The overload without a location builds the task core, makes it a plan and copies the
            // session's PmodRef; this overload only adds the location link.
            IPlan plan = this.CreatePlan(name, description, protocol, unitOfWork);
            //Add this to the location items. The rest is done by the call to createPlan.
            if (location != null)
            {
                // This adds the TaskCore to the location, as the other location overloads do.
                location.Tasks.Data.Add(((Plan)plan).Core);
            }
            return plan;
        }

        /// <summary>
        /// Crrate a Plan task
        /// </summary>
        /// <param name="name">The name for this task</param>
        /// <param name="description">The description for this task</param>
        /// <param name="protocol">The protocol used for this task</param>
        /// <param name="unitOfWork">The current session</param>
        public IPlan CreatePlan(string name, string description, Protocol protocol, IUnitOfWork unitOfWork)
        {
            TaskCore core = new TaskCore(name, description, protocol, unitOfWork);
            // MakePlan must run before the Plan role is requested, or the role lookup below has no
            // Plan role to return.
            core.MakePlan();
            // The new task takes its PmodRef from the session, not from any parent.
            core.PmodRef = unitOfWork.PmodRef;

            return (IPlan)core.Role(TaskRoleSpec.Plan);
        }

        public IPlan CreatePlan(string name, string description, Protocol protocol,
            DateTime estimatedImplementedOn, DateTime estimatedCompletedOn, IUnitOfWork unitOfWork)
        {
            TaskCore core = new TaskCore(name, description, protocol, unitOfWork);
            core.MakePlan();
            core.PmodRef = unitOfWork.PmodRef;

            // The estimated dates are set on the Plan role after MakePlan, so the role already
            // exists when they are assigned.
            IPlan plan = core.Plan;

            plan.EstimatedImplementedOn = estimatedImplementedOn;
            plan.EstimatedCompletedOn = estimatedCompletedOn;

            return plan;
        }

        ///<summary>
        /// Create a new plan item with the given protocol and location and parent plan. There
        /// is no validation to validate whether protocols are appropriate for the hirerchy.
        ///</summary>
        ///<param name="name">The name for this task</param>
        ///<param name="description">The description for this task</param>
        ///<param name="location">The location of this task</param>
        ///<param name="protocol">The protocol used for this task</param>
        ///<param name="parent">The parent Plan that is called when this plan is created</param>
        ///<param name="unitOfWork">The current session</param>
        public IPlan CreatePlan(string name, string description, Item location,
                                    Protocol protocol, Plan parent, IUnitOfWork unitOfWork)
        {

            // The cast throws if the parent is not a Plan, and a null parent fails on plan.Core;
            // the parent is required here.
            Plan plan = parent;
            // The parent's core, not its role, is what links the new task into the hierarchy.
            TaskCore core = new TaskCore(name, description, location, protocol, plan.Core, unitOfWork);
            core.MakePlan();
            core.PmodRef = unitOfWork.PmodRef;

            //Add this to the location items and adding the task.
            if (location != null)
            {
                // The core is added before the role is returned, so the location holds the task
                // even if the caller drops the result.
                location.Tasks.Data.Add(core);
            }
            return (IPlan)core.Role(TaskRoleSpec.Plan);
        }

        /// <summary>
        /// Create a new plan item with no associated protocol. Protocol causes
        /// the Task to be detected asProposed. Using this method then we can
        /// create it asPlan and hense we can attach it to a plan high up in the
        /// tree and give it its required protocol later.
        /// </summary>
        /// <param name="name">The name of this task</param>
        /// <param name="description">The description of this Task</param>
        /// <param name="unitOfWork">The current session</param>
        public IPlan CreatePlan(string name, string description, IUnitOfWork unitOfWork)
        {
            // Without a protocol the core is not treated as proposed, so it can be made a plan now
            // and given its protocol later.
            TaskCore core = new TaskCore(name, description, unitOfWork);
            core.MakePlan();
            core.PmodRef = unitOfWork.PmodRef;

            return (IPlan)core.Role(TaskRoleSpec.Plan);
        }

        /// <summary>
        /// Create a new proposed Task with the give details
        /// </summary>
        /// <param name="name">The name of this task</param>
        /// <param name="description">The description of this task</param>
        /// <param name="unitOfWork">The current session</param>
        public IProposedTask CreateProposedTask(string name, string description, IUnitOfWork unitOfWork)
        {
            TaskCore core = new TaskCore(name, description, unitOfWork);
            core.PmodRef = unitOfWork.PmodRef;

            // Propose returns the proposed role directly, so no role lookup is needed.
            IProposedTask task = core.Propose();
            return task;
        }

        /// <summary>
        /// Create a new proposed Task with the give details
        /// </summary>
        /// <param name="name">The name of this task</param>
        /// <param name="description">The description of this task</param>
        /// <param name="protocol">The protocol to be used with this task</param>
        /// <param name="unitOfWork">The current session</param>
        public IProposedTask CreateProposedTask(string name, string description, Protocol protocol, IUnitOfWork unitOfWork)
        {
            // DateTime.MinValue has zero ticks, so the overload it calls skips scheduling.
            return CreateProposedTask(name, description, protocol, DateTime.MinValue, unitOfWork);
        }

        /// <summary>
        /// Create a new proposed Task with the give details
        /// </summary>
        /// <param name="name">The name of this task</param>
        /// <param name="description">The description of this task</param>
        /// <param name="protocol">The protocol to be used for this task</param>
        /// <param name="planStart">The planned start date for this task</param>
        /// <param name="unitOfWork">The current session</param>
        public IProposedTask CreateProposedTask(string name, string description, Protocol protocol,
                                DateTime planStart, IUnitOfWork unitOfWork)
        {
            TaskCore core = new TaskCore(name, description, protocol, unitOfWork);
            core.PmodRef = unitOfWork.PmodRef;

            IProposedTask task = core.Propose();

            // Scheduling happens only with a real start date and a positive duration; a null
            // protocol throws here. For example, a start on the 1st with a 5-day duration
            // schedules from the 1st to the 6th.
            if ((planStart.Ticks > 0) && protocol.ProtocolOccurrence.Duration > 0)
            {
                task.Schedule(planStart, planStart.AddDays(protocol.ProtocolOccurrence.Duration));
            }

            return task;
        }

        /// <summary>
        /// Create a new proposed Task with the give details
        /// </summary>
        /// <param name="name">The name of this task</param>
        /// <param name="description">The description of this task</param>
        /// <param name="protocol">The protocol to be used for this task</param>
        /// <param name="parent">The parent Plan task</param>
        /// <param name="unitOfWork">The current session</param>
        public IProposedTask CreateProposedTask(string name, string description, Protocol protocol,
            IProposedTask parent, IUnitOfWork unitOfWork)
        {
            // The child takes the parent's estimated start as its planned start, so it is
            // scheduled only when that date is set.
            IProposedTask task = this.CreateProposedTask(name, description, protocol,
                parent.EstimatedImplementedOn, unitOfWork);

            // The child is added to the parent only after its own schedule is set.
            parent.AddComponent(task);

            return task;
        }

        internal IProposedTask CreateProposedTask(Guid Oid, IUnitOfWork unitOfWork)
        {
            IProposedTask task = new ProposedTask(Oid, unitOfWork);
            return task;
        }

        ///<summary>
        /// Create a new proposed item with the given protocol and location
        ///</summary>
        ///<param name="name">The name of this task</param>
        ///<param name="description">The description of this task</param>
        ///<param name="location">The location of this task</param>
        ///<param name="protocol">The protocol to be used for this task</param>
        ///<param name="unitOfWork">The current session</param>
        public IProposedTask CreateProposedTask(string name, string description, Item location,
                                    Protocol protocol, IUnitOfWork unitOfWork)
        {
            TaskCore core = new TaskCore(name, description, location, protocol, unitOfWork);
            // Here Propose runs before PmodRef is set, unlike the other overloads; the result is
            // the same because both apply to the same core.
            IProposedTask task = core.Propose();
            core.PmodRef = unitOfWork.PmodRef;

            //Add this to the location items.
            if (location != null)
            {
                location.Tasks.Data.Add(core);
            }
            return task;
        }

        ///<summary>
        /// Create a new proposed item with the given protocol and location and parent plan. There
        /// is no validation to validate whether protocols are appropriate for the hirerchy.
        ///</summary>
        ///<param name="name">The name of this task</param>
        ///<param name="description">The description of this task</param>
        ///<param name="location">The location of this task</param>
        ///<param name="protocol">The protocol to be used for this task</param>
        ///<param name="parent">The parent Plan task</param>
        ///<param name="unitOfWork">The current session</param>
        public IProposedTask CreateProposedTask(string name, string description, Item location,
                                    Protocol protocol, IProposedTask parent, IUnitOfWork unitOfWork)
        {
            IProposedTask task = this.CreateProposedTask(name, description, location, protocol, unitOfWork);
            parent.AddComponent(task);

            // This overrides the session PmodRef with the parent's, so the child stays in the
            // parent's reference.
            task.PmodRef = parent.PmodRef;

            return task;
        }

        /// <summary>
        /// Create a completed Task for these details
        /// </summary>
        /// <param name="name">The name of this task</param>
        /// <param name="description">The description of this task</param>
        /// <param name="location">The location of this task</param>
        /// <param name="protocol">The protocol used for this task</param>
        /// <param name="unitOfWork">The current session</param>
        public IImplementedTask CreateImplementedTask(string name, string description,
            Item location, Protocol protocol, IUnitOfWork unitOfWork)
        {
            // A fresh Guid gives each completed task a new identity.
            return CreateImplementedTask(Guid.NewGuid(), name, description, location, protocol, unitOfWork);
        }

        internal IImplementedTask CreateImplementedTask(Guid Oid, IUnitOfWork unitOfWork)
        {
            IImplementedTask task = new ImplementedTask(Oid, unitOfWork);
            return task;
        }

        /// <summary>
        /// Create a completed Task for these details
        /// </summary>
        /// <param name="oid">The Guid for this task</param>
        /// <param name="name">The name of this task</param>
        /// <param name="description">The description of this task</param>
        /// <param name="location">The location of this task</param>
        /// <param name="protocol">The protocol used for this task</param>
        /// <param name="unitOfWork">The current session</param>
        public IImplementedTask CreateImplementedTask(Guid oid, string name, string description,
            Item location, Protocol protocol, IUnitOfWork unitOfWork)
        {
            TaskCore core = new TaskCore(name, description, location, protocol, unitOfWork);
            // Implement must run before the ImplementedTask role is requested below.
            core.Implement();
            core.PmodRef = unitOfWork.PmodRef;

            //Add this to the location items.
            if (location != null)
            {
                location.Tasks.Data.Add(core);
            }

            // The Oid is set after the core is added to the location, so anything keyed on the Oid
            // at insert time sees the core's own value.
            core.Oid = oid;

            return (IImplementedTask)core.Role(TaskRoleSpec.ImplementedTask);
        }

        /// <summary>
        /// Create a completed Task for these details
        /// </summary>
        /// <param name="name">The name for this task</param>
        /// <param name="description">The description for this task</param>
        /// <param name="location">The location for this task</param>
        /// <param name="protocol">The protocol used for this task</param>
        /// <param name="parent">The parent Plan task</param>
        /// <param name="unitOfWork">The current session</param>
        public IImplementedTask CreateImplementedTask(string name, string description, Item location,
                                    Protocol protocol, IImplementedTask parent, IUnitOfWork unitOfWork)
        {
            // The cast throws if the parent is not an ImplementedTask.
            ImplementedTask iTask = (ImplementedTask)parent;
            
            TaskCore core = new TaskCore(name, description, location, protocol, iTask.Core, unitOfWork);
            core.Implement();
            core.PmodRef = unitOfWork.PmodRef;

            //Add this to the location items.
            if (location != null)
            {
                location.Tasks.Data.Add(core);
            }
            return (IImplementedTask)core.Role(TaskRoleSpec.ImplementedTask);
        }
	}
}
