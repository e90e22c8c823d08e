/*
 * Plans work as task roles that gather proposed tasks through Reference link objects, which also
 * carry scheduling dependencies between tasks. ReferProposedTask and RemoveProposedTask keep three
 * views in step: the plan's references, each task's own references, and the ProposedTasks
 * collection, while clearing the cached first-level list. ProposedTasks is rebuilt lazily from
 * References when it is still a ghost. Completion, man-hours and cost are computed from the
 * proposed tasks. The static CreatePlan expands inspection Criteria over a function's parts into
 * dated, staggered proposed tasks, each referred by both the parent plan and a per-part child
 * plan.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace GALDALOR.BRIX.BRUM
{
    public class Plan : TaskRole, IPlan
    {
        /// <summary>
        /// Builds a new plan around an existing core; both collections are marked loaded at once,
        /// so ProposedTasks will not try to rebuild itself from References.
        /// </summary>
        public Plan(Guid oid, TaskCore aCore, IUnitOfWork unitOfWork)
            : base(oid, aCore, unitOfWork)
        {
            this.references = new BusinessObjectCollection<Reference>(new References(this));
            this.proposedTasks = new BusinessObjectCollection<IProposedTask>(new ProposedTasks(this));
            this.references.MarkLoaded();
            this.proposedTasks.MarkLoaded();
        }
        /// <summary>
        /// Builds a ghost with only an identity; the collections stay unloaded and are filled on
        /// first access.
        /// </summary>
        internal Plan(Guid oid, IUnitOfWork unitOfWork)
            : base(oid, unitOfWork)
        {
            this.references = new BusinessObjectCollection<Reference>(new References(this));
            this.proposedTasks = new BusinessObjectCollection<IProposedTask>(new ProposedTasks(this));
        }
        public Plan(TaskCore aCore, IUnitOfWork unitOfWork)
            : base(aCore, unitOfWork)
        {
            this.references = new BusinessObjectCollection<Reference>(new References(this));
            this.proposedTasks = new BusinessObjectCollection<IProposedTask>(new ProposedTasks(this));
        }
        /// <summary>
        /// Links to proposed tasks; this is the source ProposedTasks is rebuilt from.
        /// </summary>
        private BusinessObjectCollection<Reference> references;
        private BusinessObjectCollection<IProposedTask> proposedTasks;
        /// <summary>
        /// Cache of tasks without a parent; null means it must be rebuilt, and referring or
        /// removing tasks resets it to null.
        /// </summary>
        private BusinessObjectList<IProposedTask> firstLevelProposedTasks;
        private Money plannedCost;
        private DateTime estimatedImplementedOn;
        private DateTime estimatedCompletedOn;

        public DateTime EstimatedImplementedOn
        {
            get {this.Load(); return estimatedImplementedOn; }
            set {this.Load(); this.markDirty(estimatedImplementedOn == value); estimatedImplementedOn = value; }
        }
        public DateTime EstimatedCompletedOn
        {
            get
            {
                this.Load();
                return this.estimatedCompletedOn;
            }
            set
            {
                this.Load();
                this.markDirty(this.estimatedCompletedOn == value);
                this.estimatedCompletedOn = value;
            }
        }
        public Money PlannedCost
        {
            get { Load(); return plannedCost; }
            // The assignment and dirty marking are skipped when a cost is already set with the
            // same Amount, whatever its unit.
            set { Load(); if (!(plannedCost != null && plannedCost.Amount == value.Amount)) { this.markDirty(plannedCost == value); plannedCost = value; } }
        }
        public BusinessObjectCollection<Reference> References
        {
            get { Load(); return references; }
        }
        public BusinessObjectCollection<IProposedTask> ProposedTasks
        {
            get
            {
                // On first use, loading is marked as in progress before the adds, then marked as
                // loaded; the collection is filled with the task of every reference.
                if (this.proposedTasks.IsGhost) {
                    this.proposedTasks.MarkLoading();
                    foreach (Plan.Reference reference in this.References.Data.Values) {
                        this.proposedTasks.Add(reference.ProposedTask);
                    }
                    this.proposedTasks.MarkLoaded();
                }
                return this.proposedTasks;
            }
        }
        public BusinessObjectList<IProposedTask> FirstLevelProposedTasks
        {
            get
            {
                // Built once from ProposedTasks by keeping tasks whose Parent is null, then reused
                // until a refer or remove clears it.
                if (this.firstLevelProposedTasks != null) return this.firstLevelProposedTasks;
                this.firstLevelProposedTasks = new BusinessObjectList<IProposedTask>();
                    foreach (IProposedTask task in this.ProposedTasks.Data.Values) {
                        if (task.Parent == null) this.firstLevelProposedTasks.Add(task);
                    }
                return this.firstLevelProposedTasks;
            }
        }

        /// <summary>
        /// Loads ProposedTasks on a thread-pool thread and signals the handle when done; the handle
        /// must be an AutoResetEvent, because the worker casts it to one before calling Set.
        /// </summary>
        public void GetProposedTasksAsync(WaitHandle notifier) {
            System.Threading.ThreadPool.QueueUserWorkItem(GetProposedTasks, notifier);
        }
        void GetProposedTasks(object notifier) {
            // Reading Data forces the lazy load; the result itself is not used.
            BusinessObjectList < IProposedTask > tasks= ProposedTasks.Data;
            (notifier as AutoResetEvent).Set();
        }

        public Reference ReferProposedTask(IProposedTask proposedTask)
        {
            // Throws for tasks that are not proposed; a task already referred by this plan returns
            // its existing reference, so duplicates are never created.
            if (!proposedTask.isProposed()) throw new Exception("Only proposed tasks can be referred in plans");
            foreach (Reference reference in this.References.Data.Values)
                if (reference.ProposedTask == proposedTask) return reference;

            Reference refer = new Reference(this, proposedTask, this.UnitOfWork);
            // The new link is recorded on both sides and the task joins ProposedTasks, so every
            // view of the plan stays consistent.
            this.references.Add(refer);
            proposedTask.References.Add(refer);
            this.ProposedTasks.Add(proposedTask);
            // Proposed components are referred recursively, so referring a parent pulls in its
            // whole proposed subtree; components already in the plan simply return their
            // reference.
            foreach(ITask task in proposedTask.Components.Data.Values)
                if(task.isProposed()) ReferProposedTask(task.ProposedTask);
            this.firstLevelProposedTasks = null;
            return refer;
        }

        public void RemoveProposedTask(IProposedTask proposedTask)
        {
            // Only the first reference to the task is deleted and unlinked from both sides; the
            // loop ends at that match, so no more items of the changed collection are visited.
            foreach (Reference reference in this.References.Data.Values)
                if (reference.ProposedTask == proposedTask)
                {
                    reference.Delete();
                    this.References.Data.Remove(reference);
                    proposedTask.References.Data.Remove(reference);
                    this.ProposedTasks.Data.Remove(proposedTask);
                    this.markDirty();
                    break;
                }
            // Proposed components are removed recursively even when the task itself had no
            // reference in this plan.
            foreach (ITask task in proposedTask.Components.Data.Values) if(task.isProposed()) RemoveProposedTask(task.ProposedTask);
            this.firstLevelProposedTasks = null;
        }

        /// <summary>
        /// Returns a percentage: implemented over planned man-hours when any hours are planned,
        /// otherwise the share of concluded tasks. Abandoned tasks, and tasks whose proposed parent
        /// is also in this plan, are skipped, since a parent's bottom-up hours already cover its
        /// components.
        /// </summary>
        public double CalculateCompletion()
        {
            double implementedManhours = 0;
            double plannedManhours = 0;
            double completed = 0;
            double count = 0;
            foreach(IProposedTask proposedTask in this.ProposedTasks.Data.Values)
            {
                bool isComponent = false;
                if ((proposedTask.Parent != null) && proposedTask.Parent.isProposed() && this.ProposedTasks.Contains(proposedTask.Parent.ProposedTask)) isComponent = true;
                if (!proposedTask.IsAbandoned() && !isComponent)
                {
                    plannedManhours += proposedTask.ProposedManHoursBottomUp;
                    if (proposedTask.isImplemented()) implementedManhours += proposedTask.ImplementedTask.ImplementedManHoursBottomUp;
                    count++;
                    if (proposedTask.isConcludedTask()) completed++;
                }
            }
            // With 30 implemented and 120 planned hours this gives 25. With no planned hours and 1
            // of 3 counted tasks concluded, 1/3 rounds to 0.33 and is scaled to 33; an empty plan
            // yields 0.
            if (plannedManhours > 0) {
                return Math.Round(implementedManhours / plannedManhours * 100,2);
            } else return Math.Round(count==0?0:completed/count,2)*100;
        }
        public double CalculatePlannedManHours()
        {
            double manhours = 0;
            // Sums every proposed task, components included, unlike CalculateCompletion.
            foreach (IProposedTask proposedTask in this.ProposedTasks.Data.Values) manhours += proposedTask.ProposedManHoursBottomUp;
            return manhours;
        }

        /// <summary>
        /// Walks tasks with a non-null ProposedCost, throws when two units differ, stores the
        /// result in PlannedCost and returns it; the result stays null when no task has a cost.
        /// </summary>
        public Money CalculateCost()
        {
            Money cost = null;
            foreach (IProposedTask proposedTask in this.ProposedTasks.Data.Values)
                if (proposedTask.ProposedCost!=null)
                {
                    if (cost == null) cost = proposedTask.ProposedCost; else
                    {
                        if(!(cost.Unit == proposedTask.ProposedCost.Unit)) throw new Exception("Different currencies");
                        cost.Amount = proposedTask.ProposedCost.Amount;
                    }
                }
            this.PlannedCost = cost;
            return cost;
        }

        /// <summary>
        /// Gives first-level tasks numbers counting from zero below the base: with base "3" they
        /// get "3.0", "3.1" and so on.
        /// </summary>
        public override void NumberTask(string basenumber)
        {
            this.Number = basenumber;
            int i = 0;
            foreach (IProposedTask task in this.FirstLevelProposedTasks.Values)
                task.NumberTask(basenumber + "." + i++);
        }

        internal override void DeleteInternal()
        {
            // Deletes each reference; the plan's own core is not touched here.
            foreach (Plan.Reference reference in this.References) reference.Delete();
        }

        /// <summary>
        /// Link between a plan and one proposed task, also holding the dependencies between such
        /// links.
        /// </summary>
        public class Reference : BusinessObject
        {
            private IProposedTask proposedTask;
            private IPlan plan;
            /// <summary>
            /// Dependencies where this reference is the consequent end, matching AddDependent.
            /// </summary>
            private List<Dependency> dependents = new List<Dependency>();
            /// <summary>
            /// Dependencies where this reference is the dependent end.
            /// </summary>
            private List<Dependency> consequents = new List<Dependency>();

            internal Reference(Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork) { }
            public Reference(IPlan plan, IProposedTask task, IUnitOfWork unitOfWork)
                : base(unitOfWork)
            {
                this.proposedTask = task;
                this.plan = plan;
            }

            public IProposedTask ProposedTask { get { Load(); return proposedTask; } set { Load(); this.markDirty(proposedTask == value);proposedTask = value; } }
            public IPlan Plan { get { Load(); return plan; } set { Load(); this.markDirty(plan == value);plan = value; } }
            public List<Dependency> Dependents {
                get { Load(); return dependents; }
                set { Load(); this.markDirty(dependents == value); dependents = value; }
            }
            public List<Dependency> Consequents {
                get { Load(); return consequents; }
                set { Load(); this.markDirty(consequents == value); consequents = value; }
            }

            /// <summary>
            /// Returns the existing dependency when this dependent is already linked; otherwise the
            /// new dependency, with this reference as consequent, is added to both lists and both
            /// ends are marked dirty.
            /// </summary>
            public Dependency AddDependent(Reference dependent, short lag, Dependency.DType type)
            {
                foreach (Dependency dependency in this.Dependents) if (dependency.Dependent == dependent) return dependency;
                Dependency dep = new Dependency(this, dependent, lag, type);
                this.Dependents.Add(dep);
                dependent.Consequents.Add(dep);
                this.markDirty();
                dependent.markDirty();
                return dep;
            }
            /// <summary>
            /// Mirror of AddDependent: this reference becomes the dependent end and the other the
            /// consequent.
            /// </summary>
            public Dependency AddConsequent(Reference consequent, short lag, Dependency.DType type)
            {
                foreach (Dependency dependency in this.Consequents) if (dependency.Consequent == consequent) return dependency;
                Dependency dep = new Dependency(consequent, this, lag, type);
                this.Consequents.Add(dep);
                consequent.Dependents.Add(dep);
                this.markDirty();
                consequent.markDirty();
                return dep;
            }
            /// <summary>
            /// Unlinks from both ends; the removal still marks both dirty when the dependency was
            /// not in the list.
            /// </summary>
            public void RemoveDependent(Dependency dependency)
            {
                this.Dependents.Remove(dependency);
                dependency.Dependent.Consequents.Remove(dependency);
                this.markDirty();
                dependency.Dependent.markDirty();
            }
            public void RemoveConsequent(Dependency dependency)
            {
                this.Consequents.Remove(dependency);
                dependency.Consequent.Dependents.Remove(dependency);
                this.markDirty();
                dependency.Consequent.markDirty();
            }
            /// <summary>
            /// Linear search over Consequents; null when no dependency points to the reference.
            /// </summary>
            public Dependency GetConsequent(Reference reference)
            {
                foreach (Dependency d in this.Consequents) if (d.Consequent == reference) return d;
                return null;
            }
            public Dependency GetDependent(Reference reference)
            {
                foreach (Dependency d in this.Dependents) if (d.Dependent == reference) return d;
                return null;
            }
            public class Dependency {
                public Dependency(Reference consequent, Reference dependent, short lag, DType type) {
                    this.consequent = consequent;
                    this.dependent = dependent;
                    this.lag = lag;
                    this.type = type;
                }
                public enum DType { None, SS, SF, FS, FF , Info}

                DType type;
                short lag;
                Reference consequent;
                Reference dependent;
                string info;

                public Reference Consequent { get { return consequent; } }
                public Reference Dependent { get { return dependent; } }
                public short Lag { get { return lag; } set { lag = value; } }
                public DType Type { get { return type; } set { type = value; } }
                public string Info { get { return info; } set { info = value; } }
            }
        }

        /// <summary>
        /// Finds or creates the plan for the function; for each part and each matching criterion it
        /// finds or creates a child plan and adds tasks every Interval months. Each further
        /// matching part of the same criterion starts Stagger months later. Example: Interval 12,
        /// FirstInspection 6, Stagger 3, timeSpan 60 dates the first part's tasks at months 18, 30,
        /// 42 and 54, and the second part's at 21, 33, 45 and 57.
        /// </summary>
        public static IPlan CreatePlan(Protocol protocol, Function function, ICollection criterias, DateTime startDate, AccountabilityType ins, Party commisioner, Party responsible, int timeSpan, IUnitOfWork unitOfWork)
        {
            bool notempty = false;
            IPlan plan = BRUM.Plan.FindPlan(protocol, function);
            if (plan == null) plan = TaskFactory.GetInstance().CreatePlan(protocol.Name, protocol.Name + " for " + function.Name, function, protocol, unitOfWork);
            // One accountability collects every task created by this call.
            Accountability accountability = new Accountability(ins.Name + function.Name, ins, responsible, commisioner, unitOfWork);
            // Running offset per criterion, starting at 0 and growing by Stagger after each
            // matching part.
            Hashtable staggered = new Hashtable();
            foreach (Function part in function.Parts.Data.Values)
                foreach (Plan.Criteria criteria in criterias)
                    if (part.Type.IsType(criteria.FunctionType) && part.HasRecording(criteria.Phenomenon))
                    {
                        decimal start = 0;
                        if (!staggered.ContainsKey(criteria)) staggered.Add(criteria, start);
                        start = (decimal)staggered[criteria];
                        notempty = true;
                        IPlan child = BRUM.Plan.FindPlan(protocol, part);
                        if (child == null)
                        {
                            child = TaskFactory.GetInstance().CreatePlan(protocol.Name, protocol.Name + " for " + part.Name, part, protocol, unitOfWork);
                            // Only newly created child plans are added as components; found ones
                            // are assumed to be attached already.
                            plan.AddComponent(child);
                        }
                        // The bound checks j without the stagger offset, so staggered tasks may
                        // fall past timeSpan.
                        for (decimal j = criteria.Interval + criteria.FirstInspection; j < timeSpan; j += criteria.Interval)
                        {
                            IProposedTask task = TaskFactory.GetInstance().CreateProposedTask(criteria.Protocol.Name + ", " + part.Name, criteria.Protocol.Description, part, criteria.Protocol, unitOfWork);
                            // Convert.ToInt32 rounds a fractional month to the nearest whole
                            // number, with halves going to the even number.
                            task.EstimatedImplementedOn = startDate.AddMonths(Convert.ToInt32(j + start));
                            // The same task is referred by both plans.
                            plan.ReferProposedTask(task);
                            child.ReferProposedTask(task);
                            accountability.AddTask(task);
                        }
                        staggered[criteria] = (decimal)staggered[criteria] + criteria.Stagger;
                    }

            // When no part matched any criterion the plan is deleted, but it is still returned.
            if(!notempty) plan.Delete();
            return plan;
        }

        public class Criteria {
            public Phenomenon Phenomenon;
            public FunctionType FunctionType;
            public Protocol Protocol;
            /// <summary>
            /// Months between tasks; FirstInspection and Stagger are in months as well, since
            /// CreatePlan adds them to Interval when dating tasks.
            /// </summary>
            public decimal Interval;
            public decimal FirstInspection;
            public decimal Stagger;
            public decimal Priority;
            public Criteria(Phenomenon phenomenon, FunctionType functionType, Protocol protocol, decimal interval, decimal firstTask, decimal stagger, decimal priority)
            {
                this.Phenomenon = phenomenon;
                this.FunctionType = functionType;
                this.Protocol = protocol;
                this.Interval = interval;
                this.FirstInspection = firstTask;
                this.Stagger = stagger;
                this.Priority = priority;
            }
            public override string ToString()
            {
                return this.FunctionType.Name + ", " + this.Phenomenon.Name + ", " + this.Protocol.Name + ", every " + this.Interval + " months";
            }
        }

        /// <summary>
        /// Both arguments must share a unit of work. Among the tasks the finder returns for the
        /// protocol, the last plan whose Item is the given item wins; null when none matches.
        /// </summary>
        public static IPlan FindPlan(Protocol p, Item i)
        {
            if (p.UnitOfWork != i.UnitOfWork) throw new Exception("Can't find plan.  UnitOfWork differs");
            IPlan plan = null;
            ITaskFinder find= p.UnitOfWork.Finder("ITaskFinder") as ITaskFinder;
            Tasks tasks=find.Find(p);
            foreach (ITask t in tasks.Values)
            {
                if (t.Item != null)
                {
                    if (t.Item == i && t.isPlan()) plan = t.Plan;
                }
            }
            return plan;
        }
    }
}
