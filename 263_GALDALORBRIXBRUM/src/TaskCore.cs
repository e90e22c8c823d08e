/*
 * Models a task in a tree. Each task holds a parent link, child components, recordings,
 * accountability references and suspensions. It also takes on lifecycle roles (plan, proposed,
 * implemented, concluded, abandoned), kept in a role map with a matching boolean flag for each.
 * Most getters and setters call Load first, and most setters tell markDirty whether the value is
 * unchanged. Reparenting through the Parent setter keeps the children count, path and level in
 * step, and the Path and Level setters push new values down to the children. Lifecycle methods add
 * a role, copy this task's Oid into it, then cascade up to the parent or down to the components.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

using GALDALOR.BRIX.BRUM;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Role objects reach their core through TaskRole.Core, so wherever an ITask is received this
	/// class resolves it to a TaskCore either directly or through that property.
	/// </summary>
	public class TaskCore : Task, ITask
	{
		private ITask parent;
		private BusinessObjectCollection<ITask> components;
		private TaskRoles roles;
		private BusinessObjectCollection<IRecording> recordingDetails;
		private BusinessObjectCollection<IRecording> triggeredByRecordings;
		private BusinessObjectCollection<Accountability.TaskReference> accountabilityReferences;
		private BusinessObjectCollection<Suspension> suspensions;
		private Protocol protocol;
		private string name;
		private string description;
		private string number = "";
		private Item item;
		/// <summary>
		/// One flag per role kind; SetFlag keeps each in step with the roles map, and Role hands
		/// out a role only when its flag is set.
		/// </summary>
		private bool isPlanf;
		private bool isProposedf;
		private bool isImplementedf;
		private bool isConcludedf;
		private bool isAbandonedf;
		private string priority = string.Empty;
		private XmlPropertyHelper propertyHelper;
		private string pmodRef = "";
		private bool isAggregateable = true;
		private bool isInconsistent = false;
		/// <summary>
		/// Count of children maintained by the Parent setter, which decrements the old parent's
		/// count and increments the new parent's.
		/// </summary>
		private int nChildren = 0;
		private string externalReference = string.Empty;
		/// <summary>
		/// Depth in the tree; a task without a parent is level 1 and each child sits one level
		/// below its parent.
		/// </summary>
		private int level = 1;
		/// <summary>
		/// Starts empty; the name/description constructor seeds it from the Oid bytes, and later
		/// values come from GetPath with the parent's path and level.
		/// </summary>
		private byte[] path = new byte[0];
		private bool hasAttachment = false;
		private bool hasAccountability = false;
		private bool isApplicable = true;

		/// <summary>
		/// Creates the collections but sets no name, path or PmodRef and does not mark the
		/// collections loaded, unlike the name/description constructor below.
		/// </summary>
		internal TaskCore( Guid oid, IUnitOfWork unitOfWork )
			: base( oid, unitOfWork )
		{
			components = new BusinessObjectCollection<ITask>( new Tasks( this ) );
			roles = new TaskRoles( this );
			recordingDetails = new BusinessObjectCollection<IRecording>( new Recordings( this ) );
			triggeredByRecordings = new BusinessObjectCollection<IRecording>( new Recordings( this ) );
			accountabilityReferences = new BusinessObjectCollection<Accountability.TaskReference>( new BusinessObjectList<Accountability.TaskReference>( this ) );
			suspensions = new BusinessObjectCollection<Suspension>( new Suspensions( this ) );
		}

		/// <summary>
		/// Same collection setup as the constructor above plus name, description and item; path
		/// stays empty and the collections are not marked loaded.
		/// </summary>
		public TaskCore( Guid anOid, string aName, string aDescription, Item anItem, IUnitOfWork unitOfWork )
			: base( anOid, unitOfWork )
		{
			name = aName;
			description = aDescription;
			item = anItem;
			components = new BusinessObjectCollection<ITask>( new Tasks( this ) );
			roles = new TaskRoles( this );
			recordingDetails = new BusinessObjectCollection<IRecording>( new Recordings( this ) );
			triggeredByRecordings = new BusinessObjectCollection<IRecording>( new Recordings( this ) );
			accountabilityReferences = new BusinessObjectCollection<Accountability.TaskReference>( new BusinessObjectList<Accountability.TaskReference>( this ) );
			suspensions = new BusinessObjectCollection<Suspension>( new Suspensions( this ) );
		}

		/// <summary>
		/// The base constructor supplies the Oid here, so the path can be seeded from its bytes,
		/// and PmodRef is copied from the unit of work.
		/// </summary>
		public TaskCore( string name, string description, IUnitOfWork unitOfWork )
			: base( unitOfWork )
		{
			this.name = name;
			this.description = description;
			this.path = Oid.ToByteArray();
			this.pmodRef = unitOfWork.PmodRef;

			components = new BusinessObjectCollection<ITask>( new Tasks( this ) );
			roles = new TaskRoles( this );
			recordings = new BusinessObjectCollection<IRecording>( new Recordings( this ) );
			recordingDetails = new BusinessObjectCollection<IRecording>( new Recordings( this ) );
			triggeredByRecordings = new BusinessObjectCollection<IRecording>( new Recordings( this ) );
			accountabilityReferences = new BusinessObjectCollection<Accountability.TaskReference>( new BusinessObjectList<Accountability.TaskReference>( this ) );
			suspensions = new BusinessObjectCollection<Suspension>( new Suspensions( this ) );

			// Only this constructor marks every collection loaded; the Guid-taking constructors
			// leave that step out.
			components.MarkLoaded();
			recordings.MarkLoaded();
			recordingDetails.MarkLoaded();
			triggeredByRecordings.MarkLoaded();
			accountabilityReferences.MarkLoaded();
			suspensions.MarkLoaded();
		}

		public TaskCore( string aName, string aDescription, Item anItem, IUnitOfWork unitOfWork )
			: this( aName, aDescription, unitOfWork )
		{
			item = anItem;
		}

		public TaskCore( Guid anOid, string aName, string aDescription, Item anItem, Protocol aProtocol, IUnitOfWork unitOfWork )
			: this( anOid, aName, aDescription, anItem, unitOfWork )
		{
			protocol = aProtocol;
		}

		public TaskCore( string aName, string aDescription, Item anItem, Protocol aProtocol, IUnitOfWork unitOfWork )
			: this( aName, aDescription, anItem, unitOfWork )
		{
			protocol = aProtocol;
		}

		public TaskCore( string aName, string aDescription, Protocol aProtocol, IUnitOfWork unitOfWork )
			: this( aName, aDescription, unitOfWork )
		{
			protocol = aProtocol;
		}

		/// <summary>
		/// Sets the parent field directly and adds this task to the parent's Components collection,
		/// so the Parent setter's children count, path and level updates do not run here.
		/// </summary>
		public TaskCore( string aName, string aDescription, Item anItem, Protocol aProtocol, TaskCore aParent, IUnitOfWork unitOfWork )
			: this( aName, aDescription, anItem, aProtocol, unitOfWork )
		{
			this.parent = aParent;
			this.parent.Components.Add( this );
		}

		public override Guid Oid
		{
			get
			{
				return base.Oid;
			}

			// Once loaded, Path is rebuilt after the Oid changes: from an empty prefix at level 0
			// for a root, otherwise from the parent's path and level. A parent that is neither a
			// TaskCore nor a TaskRole makes the Core access throw.
			set
			{
				base.Oid = value;

				if ( IsLoaded )
					if ( Parent == null )
						Path = GetPath( new byte[0], 0 );
					else
					{
						TaskCore parent = ( Parent is TaskCore ) ? Parent as TaskCore : ( Parent as TaskRole ).Core;
						Path = GetPath( parent.Path, parent.Level );
					}
			}
		}

		public bool IsAggregateable
		{
			get
			{
				Load();
				return isAggregateable;
			}
			set
			{
				Load();
				// markDirty receives whether the new value equals the old one; the other plain
				// setters below follow the same pattern.
				markDirty( isAggregateable == value );
				isAggregateable = value;
			}
		}

		public bool IsInconsistent
		{
			get
			{
				Load();
				return isInconsistent;
			}
			set
			{
				Load();
				markDirty( isInconsistent == value );
				isInconsistent = value;
			}
		}

		public byte[] Path
		{
			get
			{
				Load();
				return path;
			}
			set
			{
				Load();
				markDirty( path == value );
				path = value;

				// Each child's path is rebuilt from the new one, and since the child's setter does
				// the same, the change walks down the whole subtree.
				if ( IsLoaded )
					foreach ( ITask task in Components.Data.Values )
					{
						TaskCore core = ( task is TaskCore ) ? task as TaskCore : ( task as TaskRole ).Core;
						core.Path = core.GetPath( Path, Level );
					}
			}
		}

		public int Level
		{
			get
			{
				Load();
				return level;
			}
			set
			{
				Load();

				// Children receive value + 1 before this level is stored, recursively: moving a
				// task to level 3 sets its children to 4 and grandchildren to 5. Nothing cascades
				// when the level is unchanged.
				if ( IsLoaded && level != value )
				{
					foreach ( ITask child in Components.Data.Values )
					{
						TaskCore core = ( child is TaskCore ) ? child as TaskCore : ( child as TaskRole ).Core;
						core.Level = value + 1;
					}
				}

				markDirty( level == value );
				level = value;
			}
		}

		public int NChildren
		{
			get
			{
				Load();
				return nChildren;
			}
			set
			{
				Load();
				markDirty( nChildren == value );
				nChildren = value;
			}
		}

		public string ExternalReference
		{
			get
			{
				Load();
				return externalReference;
			}
			set
			{
				Load();
				markDirty( externalReference == value );
				externalReference = value;
			}
		}

		public override bool HasAttachment
		{
			get
			{
				Load();
				return hasAttachment;
			}
			set
			{
				Load();
				markDirty( hasAttachment == value );
				hasAttachment = value;
			}
		}

		public bool HasAccountability
		{
			get
			{
				Load();
				return hasAccountability;
			}
			set
			{
				Load();
				markDirty( hasAccountability == value );
				hasAccountability = value;
			}
		}

		public override bool isConcludedTask()
		{
			Load();
			return isConcludedf;
		}

		public override bool isImplemented()
		{
			Load();
			return isImplementedf;
		}

		public override bool isPlan()
		{
			Load();
			return isPlanf;
		}

		public override bool isProposed()
		{
			Load();
			return isProposedf;
		}

		public override bool IsAbandoned()
		{
			Load();
			return isAbandonedf;
		}

		/// <summary>
		/// Like the other role properties, this yields null when the task lacks the role, because
		/// Role checks the flag first.
		/// </summary>
		public override IConcludedTask ConcludedTask
		{
			get
			{
				return ( IConcludedTask ) Role( TaskRoleSpec.Concluded );
			}
		}

		public override IImplementedTask ImplementedTask
		{
			get
			{
				return ( IImplementedTask ) Role( TaskRoleSpec.ImplementedTask );
			}

			// Any assignment, including null, adds the implemented role; the assigned value itself
			// is not stored.
			set
			{
				AddRole( TaskRoleSpec.ImplementedTask );
			}
		}

		public override IPlan Plan
		{
			get
			{
				Load();
				return ( IPlan ) Role( TaskRoleSpec.Plan );
			}
		}

		public override IProposedTask ProposedTask
		{
			get
			{
				Load();
				return ( IProposedTask ) Role( TaskRoleSpec.ProposedTask );
			}
		}


		public override IAbandonedTask AbandonedTask
		{
			get
			{
				Load();
				return ( IAbandonedTask ) Role( TaskRoleSpec.Abandoned );
			}
		}

		public bool IsApplicable
		{
			get
			{
				Load();
				return isApplicable;
			}
			set
			{
				Load();
				markDirty( isApplicable == value );
				isApplicable = value;
			}
		}

		/// <summary>
		/// Role returns null whenever the spec's flag is unset, so this answers from the flag as
		/// well as the map.
		/// </summary>
		public override bool HasRole( TaskRoleSpec spec )
		{
			Load();
			TaskRole role = Role( spec );

			if ( role == null ) return false;
			return true;
		}

		public override void AddRole( TaskRoleSpec spec )
		{
			Load();

			// can only have one role of each specification per task
			if ( !Roles.ContainsKey( spec ) )
			{
				// CreateFor may yield null, in which case neither flag nor map changes; otherwise
				// both are set together so Role can find the role.
				TaskRole role = TaskRole.CreateFor( spec, this );

				if ( role != null )
				{
					role.MarkLoading();
					role.Core = this;
					SetFlag( spec, true );
					roles.Add( spec, role );
					role.MarkLoaded();
				}
			}
		}

		/// <summary>
		/// Same as the other overload but with a role built by the caller; a null role or a spec
		/// already present leaves everything unchanged.
		/// </summary>
		public void AddRole( TaskRoleSpec spec, TaskRole role )
		{
			Load();

			// can only have one role of each specification per task
			if ( !Roles.ContainsKey( spec ) )
			{
				if ( role != null )
				{
					role.MarkLoading();
					role.Core = this;
					SetFlag( spec, true );
					roles.Add( spec, role );
					role.MarkLoaded();
				}
			}
		}

		/// <summary>
		/// Specs outside these five leave every flag untouched.
		/// </summary>
		private void SetFlag( TaskRoleSpec spec, bool value )
		{
			switch ( spec )
			{
				case TaskRoleSpec.ImplementedTask: isImplementedf = value; break;
				case TaskRoleSpec.ProposedTask: isProposedf = value; break;
				case TaskRoleSpec.Plan: isPlanf = value; break;
				case TaskRoleSpec.Concluded: isConcludedf = value; break;
				case TaskRoleSpec.Abandoned: isAbandonedf = value; break;
			}
		}

		/// <summary>
		/// The flag is cleared along with the map entry, so Role returns null for this spec
		/// afterwards.
		/// </summary>
		public override void RemoveRole( TaskRoleSpec spec )
		{
			Load();
			roles.Remove( spec );
			SetFlag( spec, false );
		}

		/// <summary>
		/// The map is indexed only when the matching flag is set; any other spec yields null.
		/// </summary>
		public override TaskRole Role( TaskRoleSpec spec )
		{
			Load();
			switch ( spec )
			{
				case TaskRoleSpec.ImplementedTask: return isImplementedf ? roles[ spec ] : null;
				case TaskRoleSpec.ProposedTask: return isProposedf ? roles[ spec ] : null;
				case TaskRoleSpec.Plan: return isPlanf ? roles[ spec ] : null;
				case TaskRoleSpec.Concluded: return isConcludedf ? roles[ spec ] : null;
				case TaskRoleSpec.Abandoned: return isAbandonedf ? roles[ spec ] : null;
				default: return null;
			}
		}

		public override string Status
		{
			get
			{
				// Checked in order. Concluded gives OK. For a proposed task, a set, past estimated
				// completion gives Overdue; an unset estimated implementation date (MinValue)
				// gives Undefined; a past one gives OK if implemented and Due if not; a future one
				// gives OK. Otherwise OK only when implemented. Example: proposed, completion
				// unset, implementation due yesterday, not implemented gives Due.
				if ( isConcludedTask() ) return "OK";

				if ( isProposed() )
				{
					if ( ( ProposedTask.EstimatedCompletedOn < DateTime.Now ) && ( ProposedTask.EstimatedCompletedOn != DateTime.MinValue ) )
						return "Overdue";
					else if ( ProposedTask.EstimatedImplementedOn == DateTime.MinValue )
						return "Undefined";
					else if ( ProposedTask.EstimatedImplementedOn < DateTime.Now )
						if ( isImplemented() )
							return "OK";
						else
							return "Due";
					else
						return "OK";
				}
				else
				{
					if ( isImplemented() )
						return "OK";
					else
						return "Undefined";
				}
			}
		}

		public override XmlDocument Properties
		{
			get
			{
				Load();
				return PropertyHelper.PropertiesDocument;
			}

			set
			{
				Load();
				if ( IsLoaded )
				{
					// The helper is rebuilt from the document's inner XML and bound to this task;
					// the document object itself is not kept.
					propertyHelper = new XmlPropertyHelper( value.InnerXml, this );
					markDirty();
				}
			}
		}

		public override XmlPropertyHelper PropertyHelper
		{
			get
			{
				Load();
				// Created lazily with empty XML, so callers never receive null.
				if ( propertyHelper == null ) propertyHelper = new XmlPropertyHelper( string.Empty, this );
				return propertyHelper;
			}

			set
			{
				Load();
				propertyHelper = value;
				if ( IsLoaded )
				{
					// Once loaded, the assigned helper is replaced by a new one built from its XML
					// and bound to this task.
					propertyHelper = new XmlPropertyHelper( value.PropertiesXml, this );
					markDirty();
				}
			}
		}

		private void properties_Changed( object sender, XmlNodeChangedEventArgs e )
		{
			markDirty();
		}

		public override Protocol Protocol
		{
			get
			{
				Load();
				return protocol;
			}

			set
			{
				Load();
				markDirty( protocol == value );
				protocol = value;
			}
		}

		public override BusinessObjectCollection<IRecording> Recordings
		{
			get
			{
				Load();
				return recordings;
			}
		}

		public override BusinessObjectCollection<IRecording> RecordingDetails
		{
			get
			{
				Load();
				return recordingDetails;
			}
		}

		public override BusinessObjectCollection<IRecording> TriggeredByRecordings
		{
			get
			{
				Load();
				return triggeredByRecordings;
			}
		}

		public override BusinessObjectCollection<Accountability> Accountabilities
		{
			get
			{
				// A new collection is built on every call from the accountability references, so
				// adding to or removing from it leaves the references unchanged; loading is marked
				// around the fill.
				BusinessObjectCollection<Accountability> collection = new BusinessObjectCollection<Accountability>( new BusinessObjectList<Accountability>( this ) );

				collection.MarkLoading();

				foreach ( Accountability.TaskReference reference in AccountabilityReferences.Data.Values ) 
					collection.Add( reference.Accountability );

				collection.MarkLoaded();

				return collection;
			}
		}

		public override BusinessObjectCollection<Accountability.TaskReference> AccountabilityReferences
		{
			get
			{
				Load();
				return accountabilityReferences;
			}
		}

		public override BusinessObjectCollection<Suspension> Suspensions
		{
			get
			{
				Load();
				return suspensions;
			}
		}

		public override ITask Parent
		{
			get
			{
				Load();
				return parent;
			}
			set
			{
				Load();
				markDirty( parent == value );

				// Assigning the task as its own parent stops here, after markDirty has already
				// run.
				if ( Equals( value ) ) return;

				// The old parent's children count drops by one before the link changes.
				if ( IsLoaded && parent != null )
				{
					TaskCore core = ( parent is TaskCore ) ? parent as TaskCore : ( parent as TaskRole ).Core;
					core.NChildren -= 1;
				}

				parent = value;

				// With a new parent: raise its count, rebuild path then level from it, and have it
				// re-aggregate manhours. Clearing the parent resets the path from an empty prefix
				// and the level to 1. Example: a parent at level 2 puts this task at 3 and its
				// children at 4.
				if ( IsLoaded && parent != null )
				{
					TaskCore core = ( parent is TaskCore ) ? parent as TaskCore : ( parent as TaskRole ).Core;
					core.NChildren += 1;
					Path = GetPath( core.Path, core.Level );
					Level = core.Level + 1;
					core.AggregateManhours();
				}
				else if ( IsLoaded )
				{
					Path = GetPath( new byte[0], 0 );
					Level = 1;
				}
			}
		}

		public BusinessObjectCollection<ITask> Components
		{
			get
			{
				Load();
				return components;
			}
			set
			{
				Load();
				markDirty( components == value );
				components = value;
			}
		}

		/// <summary>
		/// Returns the task unchanged when it is this task or already a component.
		/// </summary>
		public ITask AddComponent( ITask task )
		{
			Load();
			if ( Equals( task ) ) return task;

			if ( this.Components.Contains( task ) ) return task;

			// Detaching from the old parent first keeps the task in a single Components
			// collection.
			if ( task.Parent != null )
				task.Parent.RemoveComponent( task );

			// The raw Data collection is filled here; the Parent assignment below then updates
			// children count, path, level and the parent's manhours.
			this.Components.Data.Add( task );

			task.Parent = this;
			task.PmodRef = this.PmodRef;

			// Only applicable children affect this task. A proposed child's time window is
			// notified, an implemented child implements this task, and an unconcluded child undoes
			// this task's conclusion, which also climbs to concluded ancestors.
			if ( task.IsApplicable )
			{
				if ( task.isProposed() ) ( task.ProposedTask as ProposedTask ).timeWindowChanged( true );
				if ( !this.isImplemented() && task.isImplemented() ) this.Implement();
				if ( this.isConcludedTask() && !task.isConcludedTask() ) this.UndoConclusion();
			}

			markDirty();
			return task;
		}

		public override void AddComponents( Tasks components )
		{
			foreach ( ITask child in components.Values )
				AddComponent( child );
		}

		public void RemoveComponent( ITask task )
		{
			// Parent and manhours change only when the task was actually a component.
			if ( this.Components.Data.Remove( task ) )
			{
				task.Parent = null;
				AggregateManhours();
			}
		}

		public override void RemoveComponents()
		{
			// Each child's Parent setter lowers this task's children count as its link is cleared;
			// the collection is emptied only afterwards.
			foreach ( ITask child in this.Components.Data.Values )
				child.Parent = null;

			this.Components.Data.Clear();
			AggregateManhours();
		}

		public override void DeleteComponents()
		{
			// Each child's Delete calls RemoveComponent on this task, which shrinks the
			// collection, so the loop keeps deleting the first remaining child until none is left.
			while ( this.Components.Count > 0 )
				this.Components[ 0 ].Delete();

			this.Components.Data.Clear();
			AggregateManhours();
		}

		private void AggregateManhours()
		{
			// Recomputes manhours only through the proposed and implemented roles the task holds.
			if ( isProposed() ) this.ProposedTask.AggregateManhours();
			if ( isImplemented() ) this.ImplementedTask.AggregateManhours();
			// do not aggregate for concluded task. Re-determine manhours on concluding!
		}

		/// <summary>
		/// Resolves a role wrapper to its core so the storage table can be set; entries here use
		/// the Recording table, while AddRecordingDetail below uses RecordingDetail.
		/// </summary>
		public override IRecording AddRecording( IRecording recording )
		{
			RecordingCore core = ( recording is RecordingCore ) ? recording as RecordingCore : ( recording as RecordingRole ).Core;
			core.Table = "Recording";
			this.Recordings.Data.Add( recording );
			recording.Task = this;
			return recording;
		}

		public void AddRecordingDetail( IRecording recording )
		{
			RecordingCore core = ( recording is RecordingCore ) ? recording as RecordingCore : ( recording as RecordingRole ).Core;
			core.Table = "RecordingDetail";
			RecordingDetails.Data.Add( recording );
			recording.Task = this;
		}

		/// <summary>
		/// Links the recording back through FollowUpTask; Conclude later invalidates each of these
		/// recordings.
		/// </summary>
		public void AddTriggeredByRecording( IRecording recording )
		{
			Load();
			triggeredByRecordings.Data.Add( recording );
			recording.FollowUpTask = this;
		}

		public TaskRoles Roles
		{
			get
			{
				Load();
				return roles;
			}
		}

		public override Item Item
		{
			get
			{
				Load();
				return item;
			}
			set
			{
				Load();
				markDirty( item == value );
				item = value;
			}
		}

		public override string Name
		{
			get { Load(); return name; }
			set
			{
				Load();
				// Over 400 characters keeps the first 397 plus two dots, so a 500-character name
				// is stored as 399 characters.
				string val = ( value.Length > 400 ) ? value.Substring( 0, 397 ) + ".." : value;
				markDirty( string.Compare( name, val ) == 0 );
				name = val;
			}
		}

		public override string Description
		{
			get { Load(); return description; }
			set
			{
				Load();
				markDirty( string.Compare( description, value ) == 0 );
				// Over 2000 characters becomes the first 1997 plus two dots, 1999 in total.
				description = ( value.Length > 2000 ) ? value.Substring( 0, 1997 ) + ".." : value;
			}
		}

		public override string Number
		{
			get { Load(); return number; }
			set
			{
				Load();
				markDirty( string.Compare( number, value ) == 0 );
				// Over 80 characters becomes the first 77 plus two dots, 79 in total.
				number = ( value.Length > 80 ) ? value.Substring( 0, 77 ) + ".." : value;
			}
		}

		public string Priority
		{
			get
			{
				Load();
				return priority;
			}
			set
			{
				Load();
				markDirty( priority == value );
				priority = value;
			}
		}

		public override string PmodRef
		{
			get
			{
				Load();
				return pmodRef;
			}
			set
			{
				Load();
				markDirty( string.Compare( pmodRef, value ) == 0 );
				pmodRef = value;

				// Once loaded, the value is pushed to every component, whose own setter carries it
				// further down.
				if ( IsLoaded )
					foreach ( ITask task in this.Components.Data.Values )
						task.PmodRef = value;
			}
		}

		public override IConcludedTask Conclude( DateTime concludedOn )
		{
			return Conclude( concludedOn, true );
		}

		// Concludes task. Task left unchanged if already concluded (manhours are not aggregated from subtasks to thus task, save afterwards!).
		public override IConcludedTask Conclude( DateTime concludedOn, bool concludeComponents )
		{
			// Inapplicable tasks yield null and concluded tasks their existing role, so the steps
			// below run at most once per conclusion.
			if ( !IsApplicable )
				return null;

			if ( isConcludedTask() )
				return ConcludedTask;

			AddRole( TaskRoleSpec.Concluded );
			ConcludedTask task = ( ConcludedTask ) ( IConcludedTask ) Role( TaskRoleSpec.Concluded );

			task.MarkLoading();
			task.Oid = this.Oid; // must be same as Task!
			task.MarkLoaded();

			markDirty();

			// Concluding needs the implemented role, so it is added if missing, and the remaining
			// top-down estimate is then zeroed.
			if ( !isImplemented() )
				this.Implement();

			this.ImplementedTask.EstimatedRemainingManhoursTopDown = 0;

			task.ConcludedOn = concludedOn;

			// Components are concluded with the same date; inapplicable or already concluded ones
			// return early in their own Conclude.
			if ( concludeComponents )
				foreach ( ITask t in this.Components )
					t.Conclude( concludedOn, concludeComponents );

			// Recordings this task follows up are invalidated as of the conclusion date.
			foreach ( IRecording recording in TriggeredByRecordings.Data.Values )
				recording.Invalidate( concludedOn );

			// A proposed parent recomputes its time window, and the result is stored in
			// IsInconsistent on this task.
			if ( Parent != null && Parent.isProposed() )
				IsInconsistent = ( Parent.ProposedTask as ProposedTask ).AggregateTimeWindow( true, null );

			return task;
		}

		public override IConcludedTask Conclude()
		{
			return Conclude( DateTime.Today );
		}

		public override void UndoImplementation()
		{
			// Conclusion is undone first, while the implemented role still exists for
			// UndoConclusion to set its percentage.
			UndoConclusion();

			RemoveRole( TaskRoleSpec.ImplementedTask );
			markDirty();
		}

		public override void UndoConclusion()
		{
			if ( !isConcludedTask() )
				return;

			RemoveRole( TaskRoleSpec.Concluded );
			// The implemented role stays, with percentage complete set to 99.0.
			this.ImplementedTask.SetPercentageComplete( 99.0 );
			markDirty();

			// A concluded parent is reopened as well, and its own call climbs further up.
			if ( Parent != null && Parent.isConcludedTask() )
				Parent.UndoConclusion();
		}

		public override IAbandonedTask Abandon()
		{
			// Otherwise the role is added, manhours are re-aggregated, and every component is
			// abandoned in turn.
			if ( IsAbandoned() ) return this.AbandonedTask;

			AddRole( TaskRoleSpec.Abandoned );
			AbandonedTask task = ( AbandonedTask ) ( IAbandonedTask ) Role( TaskRoleSpec.Abandoned );

			task.MarkLoading();
			task.Oid = this.Oid; // must be same as Task!
			task.MarkLoaded();

			markDirty();
			AggregateManhours();

			foreach ( ITask t in this.Components.Data.Values )
				t.Abandon();

			return task;
		}

		public override IImplementedTask Implement()
		{
			return Implement( DateTime.Today );
		}

		public override IImplementedTask Implement( DateTime implementedOn )
		{
			if ( !IsApplicable )
				return null;

			if ( isImplemented() )
				return ImplementedTask;

			AddRole( TaskRoleSpec.ImplementedTask );
			ImplementedTask task = ( ImplementedTask ) ( IImplementedTask ) Role( TaskRoleSpec.ImplementedTask );

			task.MarkLoading();
			task.Oid = this.Oid; // must be same as Task!
			task.MarkLoaded();

			// New implementations start at 1.0 percent complete and take the proposed role's
			// remaining top-down estimate when there is one.
			task.ImplementedOn = implementedOn;
			task.SetPercentageComplete( 1.0 );

			markDirty();

			if ( isProposed() )
				task.EstimatedRemainingManhoursTopDown = this.ProposedTask.EstimatedRemainingManhoursTopDown;

			// Implementing climbs the tree with the same date; an ancestor that is already
			// implemented returns early, ending the climb.
			if ( Parent != null )
				Parent.Implement( implementedOn );

			return task;
		}

		public override IProposedTask Propose()
		{
			return Propose( DateTime.Today );
		}

		// Creates a proposed version and sets the proposedOn date
		public override IProposedTask Propose( DateTime proposedOn )
		{
			if ( isProposed() )
				return ProposedTask;

			AddRole( TaskRoleSpec.ProposedTask );
			ProposedTask task = ( ProposedTask ) ( IProposedTask ) Role( TaskRoleSpec.ProposedTask );

			task.MarkLoading();
			task.Oid = this.Oid; // must be same as Task!
			task.MarkLoaded();

			task.ProposedOn = proposedOn;

			markDirty();

			//Build working process
			if ( this.Protocol != null )
			{
				// Steps are sorted and each is added as a new proposed child MinOccurs times,
				// numbered in steps of 10. Example: step A with MinOccurs 2 and step B with 1 give
				// A as 10 and 20 and B as 30.
				ItemList<Protocol> stepsList = this.Protocol.Steps.Items;
				stepsList.Sort();


				int iNumber = 10; //set initial number for steps , we count 10..20..30
				foreach ( Protocol step in stepsList )
				{
					for ( int i = 0; i < step.ProtocolOccurrence.MinOccurs; i++ )
					{
						if ( step != protocol ) //Find all sections (can't repeat it's self)
						{
							// AddComponent also sets the new child's parent, PmodRef, path and
							// level.
							ITask task2 = AddComponent( TaskFactory.GetInstance().CreateProposedTask( step.Name, string.Empty, step, this.UnitOfWork ) );
							task2.Number = iNumber.ToString();
							iNumber += 10;
						}
					}
				}
			}
			return task;
		}

		/// <summary>
		/// Adds the plan role and copies the Oid into it, without the checks or cascades of the
		/// other lifecycle methods.
		/// </summary>
		public void MakePlan()
		{
			AddRole( TaskRoleSpec.Plan );
			Plan task = ( Plan ) ( IPlan ) Role( TaskRoleSpec.Plan );

			task.MarkLoading();
			task.Oid = Oid;
			task.MarkLoaded();
		}

		public void MakeAbandonedTask()
		{
			// Unlike Abandon, this neither re-aggregates manhours nor abandons the components.
			AddRole( TaskRoleSpec.Abandoned );
			AbandonedTask task = ( AbandonedTask ) ( IAbandonedTask ) Role( TaskRoleSpec.Abandoned );

			task.MarkLoading();
			task.Oid = Oid;
			task.MarkLoaded();
		}

		// Marks the task object as dirty. 
		// Called by roles to make sure it is saved
		public void MarkDirtyRole()
		{
			this.markDirty();
		}

		public override void Delete()
		{
			// Order: detach from the parent, delete accountability references and components,
			// delete each role, drop the task from its item, then the base delete. The component
			// loop relies on each child's Delete calling RemoveComponent on this task.
			if ( Parent != null )
				Parent.RemoveComponent( this );

			while ( AccountabilityReferences.Count > 0 )
				AccountabilityReferences[ 0 ].Delete();

			while ( this.Components.Count > 0 )
				this.Components[ 0 ].Delete();

			foreach ( TaskRole role in Roles.Values )
				role.DeleteInternal();

			if ( this.Item != null )
				this.Item.Tasks.Remove( this );

			base.Delete();
		}

		/// <summary>
		/// Lists the step protocols of this task's protocol that can still be added as components,
		/// given how many components already use each.
		/// </summary>
		public BusinessObjectList<Protocol> AvailableProtocolsForSteps()
		{
			Dictionary<Protocol, int> stepCount = new Dictionary<Protocol, int>();

			// Without a protocol there are no steps, so an empty list is returned.
			if ( this.Protocol == null )
				return new BusinessObjectList<Protocol>();

			foreach ( ITask task in this.Components.Data.Values )
				// Only regard tasks with a protocol, and skip Abandoned tasks
				if ( !( task.Protocol == null || task.IsAbandoned() ) )
				{
					if ( stepCount.ContainsKey( task.Protocol ) )
						stepCount[ task.Protocol ]++;
					else
						stepCount.Add( task.Protocol, 1 );
				}

			Dictionary<Protocol, int> spaceLeft = new Dictionary<Protocol, int>();

			// Steps with MaxOccurs 0 or less are never offered.
			foreach ( Protocol protocol in this.Protocol.Steps.Values )
				if ( protocol.ProtocolOccurrence.MaxOccurs > 0 )
					spaceLeft.Add( protocol, protocol.ProtocolOccurrence.MaxOccurs );

			// Each protocol present among the components takes off the number of components using
			// it from its remaining space. A step with MaxOccurs 3 used twice stays listed with
			// 1 left; a step used up to its maximum is dropped.
			foreach ( Protocol protocol in stepCount.Keys )
				if ( spaceLeft.ContainsKey( protocol ) )
				{
					if ( spaceLeft[ protocol ] > stepCount[ protocol ] )
						spaceLeft[ protocol ] -= stepCount[ protocol ];
					else
						spaceLeft.Remove( protocol );
				}

			return ConvertToBusinessObjectList( spaceLeft.Keys );
		}

		private BusinessObjectList<Protocol> ConvertToBusinessObjectList( ICollection<Protocol> collection )
		{
			BusinessObjectList<Protocol> newList = new BusinessObjectList<Protocol>();

			foreach ( Protocol protocol in collection )
				newList.Add( protocol );

			return newList;
		}

		/// <summary>
		/// Children get the base number, a dot and a zero-based index in collection order,
		/// recursively: base 3 gives children 3.0 and 3.1, and the first of those numbers its own
		/// first child 3.0.0.
		/// </summary>
		public void NumberTask( string basenumber )
		{
			Number = basenumber;
			int childnumber = 0;
			foreach ( ITask task in this.Components.Data.Values )
				task.NumberTask( basenumber + "." + childnumber++.ToString() );
		}
	}
}
