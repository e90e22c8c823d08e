/*
 * Models a persisted accountability, which links a responsible Party and an optional commissioning
 * Party under an AccountabilityType for a time window. It also holds task references, operating
 * scopes and recordings in collections bound to this object. Each property calls Load() before
 * reading or writing, and setters call markDirty so the unit of work sees the change. Task
 * references are kept in two collections: one for all references and one for active references,
 * which are those of tasks neither abandoned nor concluded. AddTask, RemoveTask and
 * TaskReference.Delete keep both collections, the task's own AccountabilityReferences and the task
 * core's HasAccountability flag in step.
 */
using System; 
using System.Collections.Generic; 
using System.Xml.Serialization;
namespace GALDALOR.BRIX.BRUM {
	[XmlRoot("Accountability")]
	public class Accountability : BusinessObject, INamedObject {
		// Fields
		private string name;
		private string description = "";
		private BusinessObjectCollection<TaskReference> taskReferences;
		private BusinessObjectCollection<TaskReference> activeTaskReferences;
		private BusinessObjectCollection<IRecording> recordingDetails;
		private BusinessObjectCollection<IRecording> nonConformities;
		private AccountabilityType type;
		private BusinessObjectCollection<OperatingScope> operatingScopes;
		private TimeWindow timePeriod;
		private Party responsible;
		private Party commisioner;

		// Constructors
		internal Accountability(Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork) {
			// Unlike the public constructors, this one marks no collection as loaded, because it
			// builds an object that already has an oid.
			taskReferences = new BusinessObjectCollection<TaskReference>(new BusinessObjectList<TaskReference>(this));

			activeTaskReferences = new BusinessObjectCollection<TaskReference>(new BusinessObjectList<TaskReference>(this));

			operatingScopes = new BusinessObjectCollection<OperatingScope>(new OperatingScopes(this));
			recordingDetails = new BusinessObjectCollection<IRecording>(new Recordings(this));
			nonConformities = new BusinessObjectCollection<IRecording>(new Recordings(this));
		}

		public Accountability(string name, AccountabilityType type, Party responsible, Party commisioner, IUnitOfWork unitOfWork) : base(unitOfWork) {
			this.name = name;
			this.type = type;
			// Runs before the collections exist and goes through the Responsible and Commisioner
			// setters, so the party back-links are set up here.
			SetResponsible(responsible);
			SetCommisioner(commisioner);

			taskReferences = new BusinessObjectCollection<TaskReference>(new BusinessObjectList<TaskReference>(this));
			activeTaskReferences = new BusinessObjectCollection<TaskReference>(new BusinessObjectList<TaskReference>(this));

			operatingScopes = new BusinessObjectCollection<OperatingScope>(new OperatingScopes(this));
			recordingDetails = new BusinessObjectCollection<IRecording>(new Recordings(this));
			nonConformities = new BusinessObjectCollection<IRecording>(new Recordings(this));

			// avoid db-lookups since this is a new one
			taskReferences.MarkLoaded();
			activeTaskReferences.MarkLoaded();
			operatingScopes.MarkLoaded();
			recordingDetails.MarkLoaded();
			nonConformities.MarkLoaded();


			// New accountabilities start today and stay open-ended. The assignment goes through
			// the property so that the window's OnChanged handler is attached.
			TimePeriod = new TimeWindow(DateTime.Today, DateTime.MaxValue);
		}

		/// <summary>
		/// The type name is resolved through GetAccountabilityType, which creates a new type when
		/// the finder has none with that name.
		/// </summary>
		public Accountability(string name, string type, Party responsible, Party commisioner, IUnitOfWork unitOfWork) 
			: this(name, AccountabilityType.GetAccountabilityType(type, unitOfWork), responsible, commisioner, unitOfWork) { }

		public Accountability(string name, IUnitOfWork unitOfWork) : base(unitOfWork) {
			this.name = name;

			// With only a name given, the responsible party falls back to the party named
			// "Default", and a new Person of that name is created if none is found. No
			// commissioner is set.
			Party party = ((IPartyFinder)unitOfWork.Finder("IPartyFinder")).Find("Default");
			if (party == null)
				party = new Person("Default", unitOfWork);
			SetResponsible(party);

			// The type falls back in the same way to a type named "Default".
			Type = ((IAccountabilityTypeFinder)unitOfWork.Finder("IAccountabilityTypeFinder")).Find("Default");
			if (Type == null)
				Type = new AccountabilityType("Default", unitOfWork);

			taskReferences = new BusinessObjectCollection<TaskReference>(new BusinessObjectList<TaskReference>(this));
			activeTaskReferences = new BusinessObjectCollection<TaskReference>(new BusinessObjectList<TaskReference>(this));
			operatingScopes = new BusinessObjectCollection<OperatingScope>(new OperatingScopes(this));
			recordingDetails = new BusinessObjectCollection<IRecording>(new Recordings(this));
			nonConformities = new BusinessObjectCollection<IRecording>(new Recordings(this));

			taskReferences.MarkLoaded();
			activeTaskReferences.MarkLoaded();
			recordingDetails.MarkLoaded();
			operatingScopes.MarkLoaded();
			nonConformities.MarkLoaded();

			TimePeriod = new TimeWindow(DateTime.Today, DateTime.MaxValue);
		}

		// Properties
		[Info("Name", true)]
		public string Name {
			get {
				Load();
				return name;
			}
			set {
				Load();
				// Marks the object dirty only when the value actually changes.
				if (name != value) {
					name = value;
					markDirty();
				}
			}
		}
		public string Description {
			get {
				Load();
				return description;
			}
			set {
				Load();
				if (description != value) {
					description = value;
					markDirty();
				}
			}
		}
		public BusinessObjectCollection<IRecording> RecordingDetails {
			get {
				Load();
				return recordingDetails;
			}
			set {
				Load();
				recordingDetails = value;
				markDirty();
			}
		}
		public BusinessObjectCollection<IRecording> NonConformities {
			get {
				Load();
				return nonConformities;
			}
			set {
				Load();
				nonConformities = value;
				markDirty();
			}
		}
		public BusinessObjectCollection<ITask> Tasks {
			get {
				// Builds a new collection on every call from the referred tasks of TaskReferences,
				// so adding to or removing from the result does not change this accountability's
				// references.
				BusinessObjectCollection<ITask> tasks = new BusinessObjectCollection<ITask>(new BusinessObjectList<ITask>(this));
				tasks.MarkLoaded();
				foreach (TaskReference reference in TaskReferences.Data.Values)
					tasks.Add(reference.ReferredTask);
				return tasks;
			}
		}
		public BusinessObjectCollection<TaskReference> TaskReferences {
			get {
				Load();
				return taskReferences;
			}
			set {
				Load();
				taskReferences = value;
				markDirty();
			}
		}
		/// <summary>
		/// If the reference collection is still a ghost, the filtering is passed to
		/// GetParameterizedData. Otherwise it is done in memory, and any reference whose Status
		/// contains filterOutStatus is left out.
		/// </summary>
		public BusinessObjectList<TaskReference> GetTaskReferences(string filterOutStatus) {
			Load();
			if (taskReferences.IsGhost)
				return taskReferences.GetParameterizedData(filterOutStatus);
			BusinessObjectList<TaskReference> newTaskReferences = new BusinessObjectList<TaskReference>();

			foreach (TaskReference reference in taskReferences)
				if (!HasStatus(filterOutStatus, reference))
					newTaskReferences.Add(reference);

			return newTaskReferences;
		}
		public BusinessObjectCollection<TaskReference> ActiveTaskReferences {
			get {
				Load();
				return activeTaskReferences;
			}
			set {
				Load();
				activeTaskReferences = value;
				markDirty();
			}
		}
		private bool HasStatus(string status, TaskReference tr) {
			// This is a substring test, so filtering out "Done" also drops a reference whose
			// status is "NotDone".
			return tr.Status.Contains(status);
		}
		public BusinessObjectCollection<OperatingScope> OperatingScopes {
			get {
				Load();
				return operatingScopes;
			}
			set {
				Load();
				operatingScopes = value;
				markDirty();
			}
		}
		public BusinessObjectCollection<Protocol> Protocols {
			get {
				// Rebuilt on every call from the Protocol of each ProtocolScope among the
				// operating scopes.
				BusinessObjectCollection<Protocol> protocols = new BusinessObjectCollection<Protocol>();
				foreach (OperatingScope operatingScope in OperatingScopes)
					if (operatingScope is ProtocolScope)
						protocols.Add((operatingScope as ProtocolScope).Protocol);
				return protocols;
			}
		}
		public BusinessObjectCollection<FunctionType> FunctionTypes {
			get {
				// Rebuilt on every call from the FunctionType of each MaintenanceScope among the
				// operating scopes.
				BusinessObjectCollection<FunctionType> functionTypes = new BusinessObjectCollection<FunctionType>();
				foreach (OperatingScope maintenanceScope in OperatingScopes)
					if (maintenanceScope is MaintenanceScope)
						functionTypes.Add((maintenanceScope as MaintenanceScope).FunctionType);
				return functionTypes;
			}
		}
		public AccountabilityType Type {
			get {
				Load();
				return type;
			}
			set {
				Load();
				// markDirty receives the comparison with the old value, so it has to run before
				// the field is overwritten.
				markDirty(type == value);
				type = value;
			}
		}
		public Party Responsible {
			get {
				Load();
				return responsible;
			}
			set {
				Load();
				// Checks and the party back-link apply only once the object is loaded. In that
				// state a null value throws, and the new party gets this object added to its
				// ResponsibleFor data. Otherwise the field is just assigned.
				if (IsLoaded) {
					if (value == null)
						throw new Exception("Can't remove responsible");
					value.ResponsibleFor.Data.Add(this);
					markDirty(responsible == value);
				}
				responsible = value;
			}
		}
		public Party Commisioner {
			get {
				Load();
				return commisioner;
			}
			set {
				Load();
				if (IsLoaded) {
					// Unlike Responsible, a null commissioner is accepted and simply clears the
					// link.
					if (value != null) {
						value.CommisionerFor.Data.Add(this);
					}

					markDirty(commisioner == value);
				}
				commisioner = value;
			}
		}
		public TimeWindow TimePeriod {
			get {
				Load();
				return timePeriod;
			}
			set {
				Load();
				markDirty(timePeriod == value);
				// The handler is moved from the old window to the new one. In-place edits of the
				// current window, such as through StartTime or EndTime, then mark this object
				// dirty through timePeriodChanged, while a replaced window no longer does.
				if (timePeriod != null)
					timePeriod.OnChanged -= new TimeWindow.TimeWindowChangedEvent(timePeriodChanged);
				timePeriod = value;
				if (timePeriod != null)
					timePeriod.OnChanged += new TimeWindow.TimeWindowChangedEvent(timePeriodChanged);
			}
		}
		
		private void timePeriodChanged(bool checkComponents, TimeWindow window) {
			markDirty();
		}

		public DateTime StartTime {
			get {
				Load();
				// A missing window reads as DateTime.MinValue here and as DateTime.MaxValue for
				// EndTime.
				return TimePeriod != null ?
					TimePeriod.StartTimeWindow : DateTime.MinValue;
			}
			set {
				Load();
				// Creates an empty window first so the start can be stored. Because the creation
				// goes through TimePeriod, the change handler is attached.
				if (TimePeriod == null)
					TimePeriod = new TimeWindow();
				markDirty(TimePeriod.StartTimeWindow == value);
				TimePeriod.StartTimeWindow = value;
			}
		}
		public DateTime EndTime {
			get {
				Load();
				return TimePeriod != null ?
					TimePeriod.EndTimeWindow : DateTime.MaxValue;
			}
			set {
				Load();
				if (TimePeriod == null)
					TimePeriod = new TimeWindow();
				markDirty(TimePeriod.EndTimeWindow == value);
				TimePeriod.EndTimeWindow = value;
			}
		}
		public bool Ended {
			get {
				// True only when an end time is set and already lies in the past. The default end
				// of DateTime.MaxValue therefore reads as not ended.
				return
					EndTime != DateTime.MinValue &&
					EndTime < DateTime.Now;
			}
			set {
				// Setting true stamps the current time as the end. Setting false reopens the
				// period to DateTime.MaxValue.
				if (value)
					EndTime = DateTime.Now;
				else
					EndTime = DateTime.MaxValue;
			}
		}
		
		// OperatingScope functions
		public OperatingScope AddOperatingScope(OperatingScope operatingScope) {
			OperatingScopes.Data.Add(operatingScope);
			// Sets the scope's back-reference after adding it, so both sides point at each other.
			operatingScope.Accountability = this;
			markDirty();
			return operatingScope;
		}
		public void RemoveOperatingScope(OperatingScope operatingScope) {
			// Does nothing for a scope that is not held, so the scope's Accountability is then
			// left untouched.
			if (OperatingScopes.Data.ContainsValue(operatingScope)) {
				OperatingScopes.Data.Remove(operatingScope);
				operatingScope.Accountability = null;
				markDirty();
			}
		}
		public void RemoveOperatingScopes() {
			for (int i = 0; i < OperatingScopes.Count; i++) {
				OperatingScopes[i].Delete();
				// Stepping back after each Delete keeps i at 0. This relies on Delete taking the
				// scope out of OperatingScopes, or the count never falls.
				i--;
			}
		}

		public bool HasImprovementScope(RecordingConcept concept) {
			foreach (OperatingScope operatingScope in OperatingScopes)
				if (operatingScope is ImprovementScope && (operatingScope as ImprovementScope).RecordingConcept == concept)
					return true;
			return false;
		}

		public ImprovementScope GetImprovementScope(RecordingConcept concept) {
			foreach (OperatingScope operatingScope in OperatingScopes)
				if (operatingScope is ImprovementScope && (operatingScope as ImprovementScope).RecordingConcept == concept)
					return operatingScope as ImprovementScope;
			return null;
		}
		public ImprovementScope AddImprovementScope(RecordingConcept concept) {
			// Returns the existing scope for the concept if there is one. Otherwise it constructs
			// a new ImprovementScope named after this accountability and passes this
			// accountability to it.
			return GetImprovementScope(concept) ?? new ImprovementScope(Name, null, this, concept, UnitOfWork);
		}
		public void RemoveImprovementScope(RecordingConcept concept) {
			ImprovementScope scope = GetImprovementScope(concept);
			if (scope != null)
				scope.Delete();
		}
		public void RemoveImprovementScopes() {
			for (int i = 0; i < OperatingScopes.Count; i++) {
				if (OperatingScopes[i] is ImprovementScope) {
					OperatingScopes[i].Delete();
					// Steps back only after a deletion, so the scope that moves into slot i is
					// checked next.
					i--;
				}
			}
		}
		// Task Functions
		public TaskReference AddTask(ITask task) {
			return AddTask(task, null);
		}
		public TaskReference AddTask(ITask task, Predicate<BusinessObjectCollection<TaskReference>> hasAccountabilityPredicate) {
			// Checks for an existing reference first. For abandoned or concluded tasks it searches
			// all references, and for live tasks only the active ones, returning any match
			// unchanged.
			if (task.IsAbandoned() || task.isConcludedTask()) {
				foreach (TaskReference r in TaskReferences)
					if (r.ReferredTask.Equals(task))
						return r;
			} else {
				foreach (TaskReference r in ActiveTaskReferences)
					if (r.ReferredTask.Equals(task))
						return r;
			}
			// If it does not already contain it
			TaskReference reference = new TaskReference(UnitOfWork);
			reference.ReferredTask = task;
			reference.Accountability = this;
			// The new reference is added only to collections that are already loaded, and unloaded
			// ones are left untouched.
			if (taskReferences.IsLoaded)
				TaskReferences.Add(reference);

			// Only tasks that are neither concluded nor abandoned enter the active collection.
			if (activeTaskReferences.IsLoaded && !task.isConcludedTask() && !task.IsAbandoned())
				ActiveTaskReferences.Add(reference);

			if (task.AccountabilityReferences.IsLoaded)
				task.AccountabilityReferences.Add(reference);

			// The task must be a TaskCore or a TaskRole. For any other type the as-cast yields
			// null and reading Core throws a NullReferenceException.
			TaskCore core = task is TaskCore ? task as TaskCore : (task as TaskRole).Core;
			// With no predicate the flag is set true, and otherwise it takes the predicate's
			// verdict on the task's references.
			core.HasAccountability = hasAccountabilityPredicate == null || hasAccountabilityPredicate(task.AccountabilityReferences);

			markDirty();
			return reference;
		}
		public void RemoveTask(ITask task) {
			RemoveTask(task, null);
		}
		public void RemoveTask(ITask task, Predicate<BusinessObjectCollection<TaskReference>> hasAccountabilityPredicate) {
			TaskReference removed = null;
			// Deletes at most the first matching reference, searched the same way as in AddTask.
			// The loop breaks right away because r.Delete removes r from the collection being
			// enumerated.
			if (task.IsAbandoned() || task.isConcludedTask()) {
				foreach (TaskReference r in TaskReferences)
					if (r.ReferredTask.Equals(task)) {
						removed = r;
						r.Delete();
						markDirty();
						break;
					}
			} else {
				foreach (TaskReference r in ActiveTaskReferences)
					if (r.ReferredTask.Equals(task)) {
						removed = r;
						r.Delete();
						markDirty();
						break;
					}
			}
			TaskCore core = task is TaskCore ? task as TaskCore : (task as TaskRole).Core;
			// Without a predicate the flag follows the task's own remaining references.
			core.HasAccountability = hasAccountabilityPredicate == null ? task.AccountabilityReferences.Count > 0 : hasAccountabilityPredicate(task.AccountabilityReferences);
		}

		// Recording Functions
		public override IRecording AddRecording(IRecording recording) {
			// Tags the recording core's table as "Recording" before adding it to the inherited
			// Recordings collection. AddRecordingDetail uses "RecordingDetail" and
			// RecordingDetails instead.
			RecordingCore core = recording is RecordingCore ? recording as RecordingCore : (recording as RecordingRole).Core;
			core.Table = "Recording";
			Recordings.Data.Add(recording);
			markDirty();
			return recording;
		}
		public void AddRecordingDetail(IRecording recording) {
			RecordingCore core = recording is RecordingCore ? recording as RecordingCore : (recording as RecordingRole).Core;
			core.Table = "RecordingDetail";
			RecordingDetails.Data.Add(recording);
			markDirty();
		}

		// Other functions:
		public void SetResponsible(Party responsible) {
			// The setter adds the back-link to ResponsibleFor.Data when the object is loaded, and
			// this line then also calls ResponsibleFor.Add.
			Responsible = responsible;
			if (responsible != null)
				responsible.ResponsibleFor.Add(this);
		}
		public void SetCommisioner(Party commisioner) {
			Commisioner = commisioner;
			if (commisioner != null)
				commisioner.CommisionerFor.Add(this);
		}

		public override string ToString() {
			// Reading Name triggers Load, so ToString can cause a fetch.
			return Name;
		}
		/// <summary>
		/// Deletes the businessObject 
		/// </summary>
		public override void Delete() {
			// The base deletion runs first, then the deletion cascades to every task reference and
			// operating scope.
			base.Delete();
			foreach (TaskReference reference in TaskReferences)
				reference.Delete();
			foreach (OperatingScope scope in OperatingScopes)
				scope.Delete();
		}

		/// <summary>
		/// A persisted link between one accountability and one task. It carries proposed,
		/// implemented and estimated remaining fractions and a free-text status.
		/// </summary>
		public class TaskReference : BusinessObject {
			private ITask referredTask;
			private Accountability accountability;
			public TaskReference(IUnitOfWork unitOfWork) : base(unitOfWork) { }
			internal TaskReference(Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork) { }

			public ITask ReferredTask {
				get {
					Load();
					return referredTask;
				}
				set {
					Load();
					markDirty(referredTask == value);
					referredTask = value;
				}
			}
			public Accountability Accountability {
				get {
					Load();
					return accountability;
				}
				set {
					Load();
					markDirty(accountability == value);
					accountability = value;
				}
			}

			private double proposedFraction;
			public double ProposedFraction {
				get {
					Load();
					return proposedFraction;
				}
				set {
					Load();
					markDirty(proposedFraction == value);
					proposedFraction = value;
				}
			}
			private double implementedFraction;
			public double ImplementedFraction {
				get {
					Load();
					return implementedFraction;
				}
				set {
					Load();
					markDirty(implementedFraction == value);
					implementedFraction = value;
				}
			}
			private double estimatedRemainingFraction;
			public double EstimatedRemainingFraction {
				get {
					Load();
					return estimatedRemainingFraction;
				}
				set {
					Load();
					markDirty(estimatedRemainingFraction == value);
					estimatedRemainingFraction = value;
				}
			}

			private string status = string.Empty;
			public string Status {
				get {
					Load();
					return status;
				}
				set {
					Load();
					markDirty(status == value);
					status = value;
				}
			}

			public override void Delete() {
				// Detaches itself from the owning accountability's loaded collections and from the
				// task's loaded references. It then sets HasAccountability to whether the task
				// core still has references.
				base.Delete();
				if (Accountability.taskReferences.IsLoaded)
					Accountability.TaskReferences.Remove(this);
				if (Accountability.activeTaskReferences.IsLoaded)
					Accountability.ActiveTaskReferences.Remove(this);

				if (ReferredTask.AccountabilityReferences.IsLoaded)
					ReferredTask.AccountabilityReferences.Remove(this);

				TaskCore core = ReferredTask is TaskCore ? ReferredTask as TaskCore : (ReferredTask as TaskRole).Core;
				core.HasAccountability = core.AccountabilityReferences.Count > 0;
			}
			/// <summary>
			/// Same as Delete, but the predicate decides the flag and is invoked directly, so it
			/// must not be null.
			/// </summary>
			public void Delete(Predicate<BusinessObjectCollection<TaskReference>> hasAccountabilityPredicate) {
				base.Delete();
				if (Accountability.taskReferences.IsLoaded)
					Accountability.TaskReferences.Remove(this);
				if (Accountability.activeTaskReferences.IsLoaded)
					Accountability.ActiveTaskReferences.Remove(this);

				if (ReferredTask.AccountabilityReferences.IsLoaded)
					ReferredTask.AccountabilityReferences.Remove(this);

				TaskCore core = ReferredTask is TaskCore ? ReferredTask as TaskCore : (ReferredTask as TaskRole).Core;
				core.HasAccountability = hasAccountabilityPredicate(core.AccountabilityReferences);
			}
		}

	}
}
