using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;
using System.Reflection;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;

namespace GALDALOR.BRIX.TaskExecution.ExecutionModel
{
	/// <summary>
	/// Base of every task: gives each instance a fresh Oid, a parent link, listener lists,
	/// capability matching and tree search; subclasses supply only ExecuteTask.
	/// </summary>
	public abstract class ExecutableTaskBase : IExecutableTask, IExecutableTaskHierarchy, IExecutableTaskEventNotification, IExecutableTaskMonitorAndControl, IGloballyIdentifiable, IInspectable<IExecutableTask>, ISearchable<IExecutableTask>,ITaskCapabilitiesRequirementsMatching
	{
		private List<IExecutableTask> _dependsOn;
		private List<string> _breakPoints;
		private List<TaskProgressNotification> _callbacks;
		private Dictionary<object, List<TaskProgressNotification>> _contextCallbackTable;

		protected abstract void ExecuteTask(IScope scope, object context);
		protected ExecutableTaskBase()
		{
			Oid = Guid.NewGuid();
			_dependsOn = new List<IExecutableTask>();
			// clone a fresh copy of the default breakpoint literals.
			_breakPoints = new List<string>(defaultBreakpoints);

			// By default a task requires a capability named after its own assembly, so
			// MatchCapabilitiesWithRequirements fails unless some capability carries that name;
			// set RequiredCapability to null to drop the check.
			RequiredCapability=new NamedCapabilityRequirement{RequiredCapabilityName=GetType().Assembly.GetName().Name};
			EstimatedDuration = 1.0d;
		}

		protected ExecutableTaskBase(string name)
			: this()
		{
			Name = name;
		}

		public double EstimatedDuration { get; set; }

		public virtual double GetEstimatedDuration()
		{
			return EstimatedDuration;
		}

		public Guid Oid { get; set; }

		public string Name { get; set; }

        /// <summary>
        /// Gets the root executable task assigned to this task.
        /// </summary>
        [XmlIgnore]
		public IExecutableTask RootExecutableTask
		{
			get
			{
				// Walks up through ExecutableTaskBase parents only; a task with no parent returns
				// null, not itself, and a parent of another type ends the walk and is returned as
				// the root.
				IExecutableTask rootTask = ParentExecutableTask;
				if (ParentExecutableTask != null && (ParentExecutableTask is ExecutableTaskBase))
				{
					rootTask = ((ExecutableTaskBase)ParentExecutableTask).RootExecutableTask ?? ParentExecutableTask;
				}
				return rootTask;
			}
		}


        /// <summary>
        /// Gets the parent executable task assigned to this task.
        /// </summary>
		[XmlIgnore]
		public IExecutableTask ParentExecutableTask { get; internal set; }


        /// <summary>
        /// Gets or sets the ITaskProcessingCapabilityRequirement assigned to this task.
        /// </summary>
		[XmlIgnore]
		public ITaskProcessingCapabilityRequirement RequiredCapability { get; set; }

		/// <summary>
		/// True only if this task's requirement is met by at least one capability and every
		/// matching-aware sub task is also met; an empty capability list fails any task with a
		/// non-null requirement.
		/// </summary>
		public virtual bool MatchCapabilitiesWithRequirements(IEnumerable<ITaskProcessingCapability> capabilities)
		{
			bool match = true;
			if (RequiredCapability != null)
			{
				// Any on an empty sequence is false, and a null capabilities argument throws here.
				match &= capabilities.Any(c => RequiredCapability.Matches(c));
			}

			// if composite task then drill down into sub tasks
			if (this is ICompositeExecutableTask)
			{
				var compositeTask = this as ICompositeExecutableTask;
				foreach (var t in compositeTask.SubTasks)
				{
					if (t is ITaskCapabilitiesRequirementsMatching)
					{
						ITaskCapabilitiesRequirementsMatching cmatch = t as ITaskCapabilitiesRequirementsMatching;
						match &= cmatch.MatchCapabilitiesWithRequirements(capabilities);
					}
				}
			}
			return match;
		}

		#region Task notifications

		/// <summary>
		/// Completed and aborted events always report progress 1.0 whatever value is passed, so
		/// listeners see a finished task as 100%.
		/// </summary>
		public void PostEvent(object context, TaskProgressEventType eventType, double progress, string message, object attachment)
		{
			double callProgress = (eventType == TaskProgressEventType.TaskCompleted) ||
				(eventType == TaskProgressEventType.TaskAborted) ? 1.0d : progress;
			// Dispatch notifications to registered "global" listeners
			if (_callbacks != null)
			{
				foreach (TaskProgressNotification callback in _callbacks)
				{
					// Checked before every callback, so suppression switched on by an earlier
					// listener stops the rest, including all context listeners.
					if (EventsAreSuppressed()) return;
					callback(this, context, eventType, callProgress, message, attachment);
				}
			}

			// Dispatch notifications to registered "context local" listeners
			if (_contextCallbackTable != null && _contextCallbackTable.ContainsKey(context))
			{
				foreach (TaskProgressNotification callback in _contextCallbackTable[context])
				{
					if (EventsAreSuppressed()) return;
					callback(this, context, eventType, callProgress, message, attachment);
				}
			}
		}

		#endregion

		#region Sub-task dependencies

        /// <summary>
		/// Set up an execution dependency on the specified task
        /// </summary>
		/// <param name="task">The task on which this task depends</param>
		public void DependsOn(IExecutableTask task)
		{
			// Duplicates are ignored, so calling twice with the same task records one dependency.
			if (!_dependsOn.Contains(task)) _dependsOn.Add(task);
		}

		#endregion

		#region Progress and status notification - (Part of IExecutableTaskEventNotification)

        /// <summary>
        /// Sets up a handler to call when task progresses.
        ///  </summary>
        ///  <param name="callback" type="TaskProgressNotification">
        ///  <para>
        ///  A progress-notification callback. The handler function takes the following arguments: 
        ///  <list type="table">
        ///      <item>
        ///          <term>task</term>
        ///          <description>The task for which the notification occurred</description>
        ///      </item>
        ///      <item>
        ///          <term>context</term>
        ///          <description>The context of the task</description>
        ///      </item>
        ///      <item>
        ///          <term>eventType</term>
        ///          <description>The type of event (startup,progress,etc.)</description>
        ///      </item>
        ///      <item>
        ///          <term>progress</term>
        ///          <description>Event progress</description>
        ///      </item>
        ///      <item>
        ///          <term>message</term>
        ///          <description>A message payload</description>
        ///      </item>
        ///      <item>
        ///          <term>attachment</term>
        ///          <description>A generic attachment</description>
        ///      </item>
        ///  </list>
        ///  </para>
        ///   </param>
		public void NotifyProgress(TaskProgressNotification callback)
		{
			// Registers synchronously by default: with a synchronization context present, the task
			// thread blocks until the listener has run.
			NotifyProgress(callback, true);
		}

		public void NotifyProgress(TaskProgressNotification callback, bool synchronous)
		{
			if (null == _callbacks)
			{
				_callbacks = new List<TaskProgressNotification>();
			}
			// The synchronization context is captured when the listener is registered, not when
			// events fire, so callbacks are marshalled to the registering thread.
			SynchronizationContext syncContext = SynchronizationContext.Current;
			if (syncContext == null)
			{
				_callbacks.Add(callback);
			}
			else
			{
				// Send blocks the posting task until the callback finishes; Post queues it and
				// returns at once, so the task may move on before the listener sees the event.
				TaskProgressNotification nc = synchronous ? 
                        ((task, context, eventType, progress, message, attachment) => syncContext.Send(m => callback(task, context, eventType, progress, message, attachment), null)) 
                        : 
                        ((task, context, eventType, progress, message, attachment) => syncContext.Post(m => callback(task, context, eventType, progress, message, attachment), null));
				
                _callbacks.Add(nc);
			}
		}

        /// <summary>
        /// Sets up a handler to call when task progresses (bound to a specific execution context).
        /// This is useful for receiving events from a re-usable task instance that is running in multiple contexts.
        ///  </summary>
        ///  <param name="callback" type="TaskProgressNotification">
        ///  <para>
        ///  A progress-notification callback. The handler function takes the following arguments: 
        ///  <list type="table">
        ///      <item>
        ///          <term>task</term>
        ///          <description>The task for which the notification occurred</description>
        ///      </item>
        ///      <item>
        ///          <term>context</term>
        ///          <description>The context of the task</description>
        ///      </item>
        ///      <item>
        ///          <term>eventType</term>
        ///          <description>The type of event (startup,progress,etc.)</description>
        ///      </item>
        ///      <item>
        ///          <term>progress</term>
        ///          <description>Event progress</description>
        ///      </item>
        ///      <item>
        ///          <term>message</term>
        ///          <description>A message payload</description>
        ///      </item>
        ///      <item>
        ///          <term>attachment</term>
        ///          <description>A generic attachment</description>
        ///      </item>
        ///  </list>
        ///  </para>
        ///   </param>
        ///   <param name="context">
        ///   The execution context to be listened for
        ///   </param>
		public void NotifyProgress(TaskProgressNotification callback, object context)
		{
			NotifyProgress(callback, context, true);
		}

		/// <summary>
		/// Listeners registered here fire only for events posted with an equal context key, so one
		/// shared task instance can report separately per execution.
		/// </summary>
		public void NotifyProgress(TaskProgressNotification callback, object context, bool synchronous)
		{
			// Lazy initialization - if no context callbacks registered, initialize the table before adding this one.
			if (null == _contextCallbackTable)
			{
				_contextCallbackTable = new Dictionary<object, List<TaskProgressNotification>>();
				_contextCallbackTable.Add(context, new List<TaskProgressNotification>());
			}

			SynchronizationContext syncContext = SynchronizationContext.Current;
			if (!_contextCallbackTable.ContainsKey(context))
			{
				_contextCallbackTable.Add(context, new List<TaskProgressNotification>());
			}
			if (syncContext == null)
			{
				_contextCallbackTable[context].Add(callback);
			}
			else
			{
				TaskProgressNotification nc = synchronous ? 
                        ((task, c, eventType, progress, message, attachment) => syncContext.Send(m => callback(task, c, eventType, progress, message, attachment), null)) 
                        : ((task, c, eventType, progress, message, attachment) => syncContext.Post(m => callback(task, c, eventType, progress, message, attachment), null));
				
                _contextCallbackTable[context].Add(nc);
			}
		}

		public event Action<TaskStatusEvent> TaskStatusChanged
		{
			add
			{
				_taskStatusChanged += value;
				// Each subscription registers a new wrapper that raises the whole event, so
				// subscribing twice delivers each status change twice to every handler.
				TaskProgressNotification tpn = (task, context, eventType, progress, message, attachment) => 
				{
					if (_taskStatusChanged != null) _taskStatusChanged(new TaskStatusEvent
						{
							Task = task,
							Context = context,
							EventType = eventType,
							Progress = progress,
							Message = message,
							Attachment = attachment
						});
				};

				// Inside a running scope the handler is bound to that scope's context, so it hears
				// only events from that execution; outside any scope it hears all events.
				if (Scope.Current != null)
				{
					NotifyProgress(tpn, Scope.Current.Context);
				}
				else
				{
					NotifyProgress(tpn);
				}
				                   
			}
			// Removing a handler does nothing; once added it stays subscribed for the life of the
			// task.
			remove
			{
				// Currently not implemented
			}
		}

		private event Action<TaskStatusEvent> _taskStatusChanged;

		#endregion

		#region Task Execution

		/// <summary>
		/// Pre execution tasks
		/// </summary>
		/// <remarks>
		/// Needs to remain protected (not public)
		/// </remarks>
		/// <param name="scope"></param>
		/// <param name="context"></param>
		protected virtual void PreExecute(IScope scope, object context)
		{
			CheckIfSuspendOrAbort(scope);
		}

		/// <summary>
		/// Post execution tasks
		/// </summary>
		/// <remarks>
		/// Needs to remain protected (not public)
		/// </remarks>
		/// <param name="scope"></param>
		/// <param name="context"></param>
		protected virtual void PostExecute(IScope scope, object context)
		{
			CheckIfSuspendOrAbort(scope);
		}

		/// <summary>
		/// Coordination-aware scopes first exit on abort and then block while suspended; any other
		/// non-null scope handles both itself, and a null scope skips the check.
		/// </summary>
		public void CheckIfSuspendOrAbort(IScope context)
		{
			{
				var h = context as Weldetec.TaskExecution.ITaskContextCoordination;
				if (h != null)
				{
					h.ExitIfJobIsAborted();
					h.WaitIfJobIsSuspended();
				}
				else if (context != null)
				{
					context.CheckIfSuspendOrAbort();
				}
			}
		}

		[XmlIgnore]
		public IList<string> BreakPoints
		{
			get { return _breakPoints; }
		}
		/// <summary>
		/// Shared template; the constructor copies it so changes to one task's BreakPoints never
		/// reach other tasks.
		/// </summary>
		private static readonly string[] defaultBreakpoints = new string[] { "B", "E" };

		/// <summary>
		/// A scope passed as context runs with the scope's own data; any other object is wrapped in
		/// a new root scope that owns this task.
		/// </summary>
		public void Execute(object context)
		{
			if (context is IScope)
			{
				var s = context as IScope;
				if (s.Context != null)
				{
					Execute(s, s.Context);
					return;
				}
				string mismatch = "Invalid scope: No data supplied";
				Weldetec.TaskExecution.Log.Error(mismatch, this, Weldetec.TaskExecution.LogEventTypes.Workflow);
				throw new ArgumentException(mismatch);
			}
			var scope = new Scope(this, context);
			Execute(scope, context);
		}

		/// <summary>
		/// The scope must be unowned or already owned by this task, and its context must equal the
		/// one given, or the run is refused before any state changes.
		/// </summary>
		public void Execute(IScope scope, object context)
		{
			if (scope.Task == null)
			{
				scope.Task = this;
			}
			else if (scope.Task != this)
			{
				string mismatch = "Invalid scope: Cannot execute task in the scope of another task";
				Weldetec.TaskExecution.Log.Error(mismatch, this, Weldetec.TaskExecution.LogEventTypes.Workflow);
				throw new InvalidOperationException(mismatch);
			}

			// Uses Equals on the scope's context, so a null scope context throws here rather than
			// failing the check.
			if (!scope.Context.Equals(context))
			{
				string mismatch = "Task context differs from the scope context";
				Weldetec.TaskExecution.Log.Error(mismatch, this, Weldetec.TaskExecution.LogEventTypes.Workflow);
				throw new ArgumentException(mismatch);
			}

			scope.State = TaskProgressEventType.TaskStarted;
			scope.Update();

			// The suspend/abort check runs before the state is set to TaskProgress, so an abort
			// here leaves the scope reporting TaskStarted.
			PreExecute(scope, context);

			scope.State = TaskProgressEventType.TaskProgress;

			// Scope.Current is swapped so nested code and EventsAreSuppressed see this scope; it
			// is restored to the parent scope whether the task succeeds or faults.
			var parentScope = Scope.Current;
			Scope.Current = scope;
			try
			{
				ExecuteTask(scope, context);
			}
			catch (ThreadAbortException)
			{
				// Abort exceptions pass through untouched so they are not reported as faults or
				// wrapped in TaskException.
				throw;
			}
			catch (ExecutableTaskAbortException)
			{
				throw;
			}
			catch (AggregateException ae)
			{
				// If any inner exception is an abort, the scope gets the chance to raise the abort
				// itself; otherwise the aggregate is reported as a fault.
				if (ae.InnerExceptions.Any(
					ix => ix.GetType() == typeof(ExecutableTaskAbortException)))
				{
					scope.ExitIfJobIsAborted();
				}
				scope.State = TaskProgressEventType.TaskFaulted;
				scope.Update();
				throw new TaskException(this, scope, "Task faulted during execution", ae);
			}
			catch (TaskException)
			{
				scope.State = TaskProgressEventType.TaskFaulted;
				scope.Update();
				throw;
			}
			catch (Exception e)
			{
				scope.State = TaskProgressEventType.TaskFaulted;
				scope.Update();
				throw new TaskException(this, scope, "Task faulted during execution", e);
			}
			finally
			{
				Scope.Current = parentScope;
			}
			PostExecute(scope, context);
			// insure progress set to 100% before completed state set.
			scope.Progress = 1.0d;
			scope.State = TaskProgressEventType.TaskCompleted;
			scope.Update();

		}

		#endregion

		#region ITaskHierarchyControl Members

		/// <summary>
		/// Depth-first, pre-order; returns false and stops as soon as the inspector rejects any
		/// task, and sub tasks that are not inspectable are skipped.
		/// </summary>
		public virtual bool Inspect(Predicate<IExecutableTask> inspector)
		{
			bool sc = true;

			// scan this task
			if (!inspector(this)) 
				return false;
			
			// scan child tasks if composite
			if (this is ICompositeExecutableTask)
			{
				foreach (IExecutableTask subTask in ((ICompositeExecutableTask)this).SubTasks)
				{
					if (subTask is IInspectable<IExecutableTask>)
					{
						sc = ((IInspectable<IExecutableTask>)subTask).Inspect(inspector);
                        if(!sc)
                            return false;
					}
				}
			}

            // Ok to go into child tasks.
            return true;
        }



		/// <summary>
		/// Depth-first, pre-order: this task is tested before its sub tasks, and the first match in
		/// sub-task order wins; null if nothing matches.
		/// </summary>
		public IExecutableTask FindFirst(Predicate<IExecutableTask> condition)
		{
			IExecutableTask foundTask = null;

			// search this task
			if (condition(this)) return this;
			
			// scan child tasks if composite
			if (this is ICompositeExecutableTask)
			{
				foreach (IExecutableTask subTask in ((ICompositeExecutableTask)this).SubTasks)
				{
					if (subTask is ISearchable<IExecutableTask>)
					{
						foundTask = ((ISearchable<IExecutableTask>)subTask).FindFirst(condition);
					}
					// foundTask keeps the last search result, so a non-searchable sub task after a
					// failed search still sees null and the loop goes on.
					if (foundTask != null)
					{
						return foundTask;
					}
				}
			}
			return foundTask;
		}

		#endregion

		#region IInspectable<IExecutableTask> Members


		/// <summary>
		/// Results come in pre-order; a task reachable through two parents is listed once per path,
		/// since duplicates are not removed.
		/// </summary>
		public IEnumerable<IExecutableTask> FindAll(Predicate<IExecutableTask> condition)
		{
			List<IExecutableTask> found = new List<IExecutableTask>();

			// search this task
			if (condition(this)) found.Add(this);

			// check child tasks
			FindSubTasks(found, condition);

			return found;
		}

		private void FindSubTasks(List<IExecutableTask> foundTasks, Predicate<IExecutableTask> condition)
		{
			// scan child tasks if composite
			if (this is ICompositeExecutableTask)
			{
				foreach (IExecutableTask subTask in ((ICompositeExecutableTask)this).SubTasks)
				{
					IEnumerable<IExecutableTask> subTaskSearchResults = null;
					// traverse ExecutableTaskBase directly to avoid instanciating IScopes while 
					// performing search
					if (subTask is ExecutableTaskBase)
					{
						// ExecutableTaskBase supports ISearchable<>, but we don't use it here to avoid
						// the construction of IScope instances during the search
						if (condition(subTask)) foundTasks.Add(subTask);
						((ExecutableTaskBase)subTask).FindSubTasks(foundTasks, condition);
					}
					else if (subTask is ISearchable<IExecutableTask>)
					{
						subTaskSearchResults = ((ISearchable<IExecutableTask>)subTask).FindAll(condition);
						if (subTaskSearchResults != null)
							foundTasks.AddRange(subTaskSearchResults);
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Only suppresses inside a running scope; with no current scope every event is delivered
		/// regardless of the global flag.
		/// </summary>
		protected bool EventsAreSuppressed()
		{
			var s = Scope.Current;
			return s != null && (Scope.SuppressAllEvents || s.SuppressEvents || s.RootScope.SuppressEvents);
		}

		/// <summary>
		/// Runs on the default task scheduler; exceptions surface only through the returned Task,
		/// as an AggregateException when waited on.
		/// </summary>
		public Task ExecuteAsync(IScope scope, object context)
		{
			var o = new Task(() => Execute(scope, context));
			o.Start();
			return o;
		}

		public Task ExecuteAsync(object context)
		{
			var o = new Task(() => Execute(context));
			o.Start();
			return o;
		}

		[Obsolete("Use ExecuteAsync instead", true)]
		public Task Start(object context)
		{
			var o = new Task(() => Execute(context));
			o.Start();
			return o;
		}
	}
}
