using System;
using System.Xml;

namespace GALDALOR.BRIX.BRUM
{
    /**************************************

      TaskRole is an ever child focused form of task and is used to model an activity
      which is a single change in the version of an evolving task. Every role of a task must be in then context of 
      a tasn object.

     **************************************/
    /// <summary>
    /// TaskRole is the baseclass for the 4 tasktypes that can exsist: 
    /// <para>
    /// * ProposedTask<br/>
    /// * ImplementedTask <br/>
    /// * ConcludedTask <br/>
    /// * Plan
    /// </para>
    /// <para>
    /// <note type="inline">A Task can have several roles, but the invariant ... </note>
    /// </para>
    /// <para>
    /// <note type = "inline">A Task must have the Implemented role iff it have the Concluded role</note>
    /// </para>
    /// </summary>
    public abstract class TaskRole : Task
    {
        protected TaskCore core;

        /// <summary>
        /// Roles share the core's oid, so they are removed from the loaded map so that only the
        /// core is tracked under that id.
        /// </summary>
        internal TaskRole(Guid oid, TaskCore aCore, IUnitOfWork unitOfWork) : base(oid, unitOfWork)
        {
            this.core	= aCore;
            UnitOfWork.LoadedMap.Remove(this);
        }

        internal TaskRole(Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork)
        {
            UnitOfWork.LoadedMap.Remove(this);
        }

        internal TaskRole(TaskCore aCore, IUnitOfWork unitOfWork) : base(unitOfWork)
        {
            core = aCore;
            UnitOfWork.LoadedMap.Remove(this);
            // A new role is taken out of the new objects too; the core alone is inserted for the
            // task.
            UnitOfWork.NewObjects.Remove(this);
        }

        #region Properties - should they really be here
        public bool IsAggregateable
        {
            get
            {
                return Core.IsAggregateable;
            }
            set
            {
                Core.IsAggregateable = value;
            }
        }

        public bool IsInconsistent
        {
            get
            { 
                return Core.IsInconsistent;
            }
            set
            {
                Core.IsInconsistent = value;
            }
        }
		public bool HasAccountability {
			get{
				return Core.HasAccountability;
			}
		}

        #endregion
        #region Task

        #region Overrides of Task Precondition: Implemented Tasks
        //Types of roles
        public override bool isConcludedTask()
        {
           return Core.isConcludedTask();
        }

        public override bool isImplemented()
        {
            return Core.isImplemented();
        }

        public override bool isPlan()
        {
            return Core.isPlan();
        }

        public override bool isProposed()
        {
            return Core.isProposed();
        }

        public override bool IsAbandoned()
        {
            return Core.IsAbandoned();
        }
        #endregion Overrides of Task Precondition: Implemented Tasks
        /// <summary>
        /// Identifier for this object.
        /// </summary>
        public override Guid Oid
        {
            get
            {
                return Core.Oid;
            }
            set
            {
                // Before the role is loaded the oid is kept on the role itself, because the core
                // may not be known yet.
                if( IsLoaded ) Core.Oid = value;
                else	 		   base.Oid = value;
            }
        }

        /// <summary>
        /// Gets or sets the protocol which is used for the implementation of the task
        /// and the entering of attributes and such.
        /// </summary>
        public override Protocol Protocol
        {
            get
            {
                return Core.Protocol;
            }
            set
            {
                Core.Protocol = value;
            }
        }

        public override string Name
        {
            get
            {
                return Core.Name;
            }
            set
            {
                Core.Name = value;
            }
        }

        public override string Description
        {
            get
            {
                return Core.Description;
            }
            set
            {
                Core.Description = value;
            }
        }

        public override string Number
        {
            get
            {
                return Core.Number;
            }
            set
            {
                Core.Number = value;
            }
        }

        public string Priority{
            get{
                return Core.Priority;
            }
            set{
                Core.Priority = value;
            }
        }

        public override string PmodRef
        {
            get
            {
                return Core.PmodRef;
            }
            set
            {
                Core.PmodRef = value;
            }
        }

        public int NChildren
        {
            get
            {
                return Core.NChildren;
            }
        }

        public string ExternalReference
        {

            get
            {
                return Core.ExternalReference;
            }
            set
            {
                Core.ExternalReference = value;
            }
        }

        public TaskCore Core
        {
            get
            {
                return this.core;
            }
            set
            {
                this.core = value;
            }
        }

        #region Role Definition

        public override IImplementedTask ImplementedTask
        {
            get
            {
                return Core.ImplementedTask;
            }
            set
            {
                Core.ImplementedTask = value;
            }
        }

        public override IConcludedTask ConcludedTask
        {
            get
            {
                return Core.ConcludedTask;
            }
        }

        public override IPlan Plan
        {
            get
            {
                return Core.Plan;
            }
        }

        public override IProposedTask ProposedTask
        {
            get
            {
                return Core.ProposedTask;
            }
        }

        public override IAbandonedTask AbandonedTask
        {
            get
            {
                return Core.AbandonedTask;
            }
        }

        #endregion Role Definition

        public bool IsApplicable
        {
            get
            {
                return Core.IsApplicable;
            }
            set
            {
                Core.IsApplicable = value;
            }
        }

        public override Item Item
        {
            get
            {
                return Core.Item;
            }
            set
            {
                Core.Item = value;
            }
        }

        public override string Status {
            get {
                return Core.Status;
            }
        }

        public override XmlDocument Properties
        {
            get
            {
                return Core.Properties;
            }
            set
            {
                Core.Properties = value;
            }
        }

        /// <summary>
        /// Gets the XmlPropertyHelper for this collection of XmlNodes.
        /// This defines how the properties in Properties is parsed and represented.
        /// </summary>
        public override XmlPropertyHelper PropertyHelper
        {
            get
            {
                return Core.PropertyHelper;
            }
            set
            {
                Core.PropertyHelper = value;
            }
        }

        #region BO overload & Properites Recording, RecordingDetails, TriggeredByRecordings

        public override BusinessObjectCollection<IRecording> Recordings
        {
            get
            {
                return Core.Recordings;
            }
        }

        /// <summary>
        /// Returns the core's Recordings; there is no separate detail collection.
        /// </summary>
        public override BusinessObjectCollection<IRecording> RecordingDetails
        {
            get
            {
                return Core.Recordings;
            }
        }

        public override BusinessObjectCollection<IRecording> TriggeredByRecordings
        {
            get
            {
                return Core.TriggeredByRecordings;
            }
        }

        ///<summary>
        ///Gets a list of all Attachment on this method. 
        ///</summary>
        public override BusinessObjectCollection<Attachment> Attachments
        {
            get
            {
                return Core.Attachments;
            }
        }

        #region Suspension Proporties

        /// <summary>
        /// Get a list of supension. This list is kept older
        /// by startdate where the oldest suspension is first
        /// in the list.
        /// </summary>
        /// <value>List of <paramref name="GALDALOR.BRIX.BRUM.Suspension"/> ordered by startdate</value>
        public override BusinessObjectCollection<Suspension> Suspensions
        {
            get
            {
                return Core.Suspensions;
            }
        }
        #endregion
			
		public override BusinessObjectCollection<Accountability> Accountabilities
		{
			get
			{
				return Core.Accountabilities;
			}
		}
    	
		public override BusinessObjectCollection<Accountability.TaskReference> AccountabilityReferences
		{
			get
			{
				return Core.AccountabilityReferences;
			}
		}
        #endregion Recording, RecordingDetails, TriggeredByRecordings
        #region Core Passthrough

        #region Parent
        /// <summary>
        /// Gets or sets the parent task.
        /// </summary>
        public override ITask Parent
        {
            get
            {
                return Core.Parent;
            }
            set
            {
                Core.Parent = value;
            }
        }

        #region BO Status Properties: IsNew, IsDirty, IsDeleted
        /// <summary>
        /// State flags are read from the core, because the role itself is kept out of the unit of
        /// work's tracking.
        /// </summary>
        public override bool IsNew
        {
            get
            {
                return Core.IsNew;
            }
        }

        public override bool IsDirty
        {
            get
            {
                return Core.IsDirty;
            }
        }

        public override bool IsDeleted
        {
            get
            {
                return Core.IsDeleted;
            }
        }
        #endregion BO Status Properties: IsNew, IsDirty, IsDeleted
        #endregion Parent
        #endregion Core Passthrough
        #endregion Task
        public BusinessObjectCollection<ITask> Components 
        {
            get 
            {
                return Core.Components;
            }
            set
            {
                Core.Components = value;
            }
        }

        public ITask AddComponent(ITask task)
		{
			return Core.AddComponent(task);
		}

        public void RemoveComponent(ITask task)
		{
			Core.RemoveComponent(task);
		}

        public override IRecording AddRecording(IRecording recording)
		{
			return Core.AddRecording(recording);
		}

        public void AddRecordingDetail(IRecording recording)
        {
            Core.AddRecordingDetail(recording);
        }

        public void AddTriggeredByRecording(IRecording recording)
        {
            Core.AddTriggeredByRecording(recording);
        }

		/// <summary>
		/// Add Attachment to this task.
		/// </summary>
		public override void AddAttachment(Attachment attachment)
		{
			Core.AddAttachment(attachment);
		}

        public override TaskRole Role(TaskRoleSpec spec)
        {
            return Core.Role(spec);
        }
        public override void AddRole(TaskRoleSpec spec)
        {
            Core.AddRole(spec);
        }
        public override void RemoveRole(TaskRoleSpec spec)
        {
            Core.RemoveRole(spec);
        }
        public override bool HasRole(TaskRoleSpec spec)
        {
            return Core.HasRole(spec);
        }

        /// <summary>
        /// Each role is built with the core's oid and unit of work, so it shares the core's
        /// identity; an unknown spec throws.
        /// </summary>
        public static TaskRole CreateFor(TaskRoleSpec spec, TaskCore core) {
            TaskRole aTask;
            if (spec == TaskRoleSpec.ImplementedTask)
                aTask = new ImplementedTask(core.Oid, core, core.UnitOfWork);
            else if (spec == TaskRoleSpec.ProposedTask)
                aTask = new ProposedTask(core.Oid, core, core.UnitOfWork);
            else if (spec == TaskRoleSpec.Concluded)
                aTask = new ConcludedTask(core.Oid, core, core.UnitOfWork);
            else if (spec == TaskRoleSpec.Plan)
                aTask = new Plan(core.Oid, core, core.UnitOfWork);
            else if (spec == TaskRoleSpec.Abandoned)
                aTask = new AbandonedTask(core.Oid, core, core.UnitOfWork);
            else
                throw new Exception(spec.ToString() + "Not implemeneted in class TaskRole");
            return aTask;
        }

        #region Role Methods

        #region Proposed Task
        public override IProposedTask Propose()
        {
            return Core.Propose();
        }
        /// <summary>
        /// Lets the task be proposedt at a certain date.
        /// </summary>
        public override IProposedTask Propose(DateTime proposedOn)
        {
            return Core.Propose(proposedOn);
        }

        #endregion Proposed Task

        #region Implemented Task
        public override IImplementedTask Implement()
        {
            return Core.Implement();
        }

        /// <summary>
        /// Lets the task be implemented at a certain date.
        /// </summary>
        public override IImplementedTask Implement(DateTime implementedOn)
        {
            return Core.Implement(implementedOn);
        }
        #endregion Implemented Task

        #region Concluded task
        public override IConcludedTask Conclude()
        {
            return Core.Conclude();
        }

        /// <summary>
        /// Lets the task be concluded at a certain date.
        /// </summary>
        public override IConcludedTask Conclude(DateTime concludedOn)
        {
            return Core.Conclude(concludedOn);
        }

        /// <summary>
        /// Lets the task be concluded at a given date and sets the concludedOn date 
        /// for the TaskComponents
        /// </summary>
        public override IConcludedTask Conclude(DateTime concludedOn, bool concludeComponents)
        {
            return Core.Conclude(concludedOn, concludeComponents);
        }
        #endregion Concluded task

        public override void UndoImplementation()
		{
			Core.UndoImplementation();
		}
		
		public override void UndoConclusion()
		{
			Core.UndoConclusion();
		}

        /// <summary>
        /// Abandon the Task, so it's state equals Abandoned.
        /// The task must be in ProposedTask state.
        /// </summary>
        /// <returns></returns>
        public override IAbandonedTask Abandon() {
            return Core.Abandon();
        }

        #endregion Role Methods

		/// <summary>
		/// Mark the TaskCore as dContxt dirty and broadcasts this to every role when this is denoted as IsProposed/IsImplemented/IsConcluded...<br/>
		/// </summary>
		public override void markDirty()
		{	
			// Before loading completes, changes are not passed to the core, so filling fields
			// during a load does not mark the task dirty.
			if(IsLoaded)
				Core.MarkDirtyRole();
		}			

		/// <summary>
		/// Deleting any role deletes the whole task through its core.
		/// </summary>
		public override void Delete()
		{
			Core.Delete();
		}

		internal virtual void DeleteInternal(){
		}

		public override void AddComponents(Tasks components)
		{
			Core.AddComponents(components);
		}

		public override void RemoveComponents()
		{
			Core.RemoveComponents();
		}

        public override void DeleteComponents()
		{
			Core.DeleteComponents();
		}

        public BusinessObjectList<Protocol> AvailableProtocolsForSteps()
        {
            return Core.AvailableProtocolsForSteps();
        }

        #region Task Numbering
        /// <summary>
		/// Update so that the state of the task is clean.
		/// </summary>
		public override void markClean(){
			// Core can be null while the role is being built by the base constructor, which may
			// call this.
			if(Core != null)
				Core.markClean();
		}

        protected override void markNew() {
            if (Core != null)
                Core.MarkNew();
        }

        public virtual void NumberTask(string basenumber) {
            Core.NumberTask(basenumber);
        }
		#endregion Task Numbering
	}
}
