/*
 * Models one task-execution job as a serializable record that carries the task, its context data,
 * priority, progress, breakpoints and an event history, and moves the job through a state machine.
 * Constructors store the task and context in two private message wrappers, register callbacks on a
 * JobEventDispatcher and subscribe ProgressUpdate or TaskProgressUpdate to the task, so progress
 * reports from the task become TaskExecutionEvent objects sent to callbacks. The Start and Goto
 * methods check the current state, move it, pass suspend, resume or abort on to the context and
 * the lazily built scope, then post a state-change event through _PostEvent. Members without
 * DataMember, such as callbacks, the scope and the binding flag, start empty after deserialization
 * and are rebuilt on demand. Small data contracts for processing-service settings, per-task status
 * and error details sit alongside.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics;
using System.Collections.Generic;
using System.Threading;
using Weldetec.TaskExecution;

using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using TaskContext = Weldetec.TaskExecution.IExecutionContext ;

namespace GALDALOR.BRIX.TaskExecution
{
  /// <summary>
  /// TaskExecutionJob represents a task execution request that can be passed to a task execution processor
  /// </summary>
  [DataContract]
  public class TaskExecutionJob
  {
    /// <summary>
    /// Priority levels run from LowPriority 0 through DefaultPriority 1 to HighPriority 2; the
    /// constructors that take a priority accept any int.
    /// </summary>
    public const int DefaultPriority = 1;
    public const int LowPriority = 0;
    public const int HighPriority = 2;

    /// <summary>
    /// Only code in this assembly assigns it, through Connection; it has no DataMember, so it is
    /// null after deserialization.
    /// </summary>
    private ITaskExecutionMonitorAndControl _connection = null;
    /// <summary>
    /// Backing list for Events and CurrentEvent, and also the lock object for both.
    /// DataContractSerializer does not run field initializers when it rebuilds an object, so the
    /// accessors recreate the list when it is null.
    /// </summary>
    private List<TaskExecutionEvent> _events = new List<TaskExecutionEvent>();

    [DataMember]
    public int Priority = TaskExecutionJob.DefaultPriority;

    [DataMember]
    public bool LogEvents = true;

    [DataMember]
    public bool PublishTaskStatus = false;

    /// <summary>
    /// PassRootTaskEvents makes TaskProgressUpdate drop events from any task other than the job's
    /// own, and makes JobScope build its scope with EventTriggerBehaviour.TriggerRoot; any other
    /// value passes all events and uses TriggerAll.
    /// </summary>
    [DataMember]
    public TaskEventFilterCriteria EventFilterCriteria = TaskEventFilterCriteria.PassAllEvents;

    [DataMember]
    public string Description = null;

    [DataMember]
    public Guid JobId = Guid.Empty;

    [DataMember]
    public string JobName = null;

    [DataMember]
    public DateTime CreatedTime = DateTime.MinValue;

    [DataMember]
    public DateTime FinalizedTime = DateTime.MinValue;

    [DataMember]
    public TaskExecutionJobState State = TaskExecutionJobState.Created;

    /// <summary>
    /// Cache for JobScope; it is not serialized, so a deserialized job builds a fresh scope on
    /// first access.
    /// </summary>
    private Scope _scope = null;

    /// <summary>
    /// Serialized holder for the ITask, the IExecutableTask or both; JobTask, ExecutableTask and
    /// TaskId all read through it, and the setters create it on first use.
    /// </summary>
    [DataMember]
    private TaskMessage TaskMessageWrapper = null;
 
    /// <summary>
    /// Serialized holder shared by JobContext and JobData; it is constructed with a back reference
    /// to this job, which OnDeserialized restores.
    /// </summary>
    [DataMember]
    private ContextMessage ExecutionContextWrapper = null;

    [DataMember]
    public double Progress = 0;

    [DataMember]
    public string Processor = null;

    private List<TaskExecutionBreakpoint> _breakpoints = new List<TaskExecutionBreakpoint>();

    /// <summary>
    /// Every event this job raises goes out through this dispatcher; AddCallback and RemoveCallback
    /// manage its entries, and ProgressUpdate, TaskProgressUpdate and _NotifyEvent send through it.
    /// </summary>
    private JobEventDispatcher EventCallback = new JobEventDispatcher();

    /// <summary>
    /// Set once a progress subscription has been made, so _SubscribeTaskForProgressNotification
    /// does not register the same job twice; it is false after deserialization, which lets
    /// BindTaskEvents subscribe again.
    /// </summary>
    private bool _eventsBound = false;
    /// <summary>
    /// Backing field for SuppressEvents; while it is true, both progress handlers and _NotifyEvent
    /// return without sending anything.
    /// </summary>
    private bool suppressEvents = false;

    /// <summary>
    /// Used by serialization and object initializers; it leaves ProcessingProfile null, JobId empty
    /// and subscribes to nothing.
    /// </summary>
    public TaskExecutionJob()
    {      
    }

    public TaskExecutionJob(ITaskExecutionEvent callback, ITask task, IExecutionContext context)
    {
      // The profile gets its back reference to this job before any other member is set.
      ProcessingProfile = new JobProcessingProfile { Job = this };
      Priority = TaskExecutionJob.DefaultPriority;
      JobId = Guid.NewGuid();
      JobTask = task;
      JobContext = context;
      CreatedTime = DateTime.Now;
      State = TaskExecutionJobState.Created;
      LogEvents = true;
      if (callback != null)
      {
        AddCallback(callback);
      }
      // Must run after JobTask and JobContext are stored, because the subscription checks JobTask
      // and passes JobContext to the task.
      this._SubscribeTaskForProgressNotification();
    }

    public TaskExecutionJob(ITaskExecutionEvent callback, IExecutableTask task, object context)
    {
      // No task is stored yet at this point, so JobScope is null and the setter only records the
      // flag.
      SuppressEvents = false;
      ProcessingProfile = new JobProcessingProfile { Job = this };
      Priority = TaskExecutionJob.DefaultPriority;
      JobId = Guid.NewGuid();
      ExecutableTask = task;
      JobData = context;
      CreatedTime = DateTime.Now;
      State = TaskExecutionJobState.Created;
      LogEvents = true;
      if (callback != null)
      {
        AddCallback(callback);
      }
      this._SubscribeTaskForProgressNotification();
    }

    /// <summary>
    /// Same as the three-argument constructor without a callback, so events reach only callbacks
    /// added later through AddCallback.
    /// </summary>
    public TaskExecutionJob(IExecutableTask task, object context)
      : this(null, task, context)
     {}

    public TaskExecutionJob(ITaskExecutionEvent callback, IExecutableTask task, object context, int priority, bool logEvents)
    {
      SuppressEvents = false;
      ProcessingProfile = new JobProcessingProfile { Job = this };
      Priority = priority;
      JobId = Guid.NewGuid();
      ExecutableTask = task;
      JobData = context;
      CreatedTime = DateTime.Now;
      State = TaskExecutionJobState.Created;
      LogEvents = logEvents;
      if (callback != null)
      {
        AddCallback(callback);
      }
      this._SubscribeTaskForProgressNotification();
    }

    public TaskExecutionJob(IExecutableTask task, object context, int priority, bool logEvents)
      : this(null, task, context, priority, logEvents)
    { }

    /// <summary>
    /// Unlike the other ITask constructor, this one takes priority and logEvents from the caller;
    /// LogEvents ends up equal to logEvents.
    /// </summary>
    public TaskExecutionJob(ITaskExecutionEvent callback, ITask task, IExecutionContext context, int priority, bool logEvents)
    {
      SuppressEvents = false;
      ProcessingProfile = new JobProcessingProfile { Job = this };
      Priority = priority;
      JobId = Guid.NewGuid();
      JobTask = task;
      JobContext = context;
      CreatedTime = DateTime.Now;
      State = TaskExecutionJobState.Created;
      LogEvents = true;
      if (callback != null)
      {
        AddCallback(callback);
      }
      LogEvents = logEvents;
      this._SubscribeTaskForProgressNotification();
    }

    /// <summary>
    /// An ITask gets ProgressUpdate along with JobContext, and an IExecutableTask that also
    /// implements IExecutableTaskMonitorAndControl gets TaskProgressUpdate along with JobData. A
    /// plain IExecutableTask gets no subscription and _eventsBound stays false, so a later call
    /// tries again.
    /// </summary>
    void _SubscribeTaskForProgressNotification()
    {

      // Prevents a second registration, which would deliver each progress report twice.
      if (this._eventsBound) return;

      if (JobTask != null)
      {
        JobTask.NotifyProgress(ProgressUpdate, JobContext);
        this._eventsBound = true;
      }

      // This runs even when the JobTask branch above has already subscribed, so a job holding both
      // task kinds subscribes to both.
      if (ExecutableTask is IExecutableTaskMonitorAndControl)
      {
        (ExecutableTask as IExecutableTaskMonitorAndControl).NotifyProgress(TaskProgressUpdate, JobData);
        this._eventsBound = true;
      }
    }

    /// <summary>
    /// Lets the processing side attach progress notifications again, for example on a deserialized
    /// job whose binding flag starts false.
    /// </summary>
    internal void BindTaskEvents()
    {
      this._SubscribeTaskForProgressNotification();
    }

    internal ErrorInformation CurrentErrorInfo { get; set; }

    internal void SetErrorInfo(Exception x)
    {
      // Only one level of inner exception is folded in: an outer "Load failed" with inner "File
      // missing" gives "Load failed. Exception details: File missing". _PostEvent then attaches
      // the stored ErrorInformation to each event it posts.
      string msg = x.InnerException == null ? x.Message : string.Format("{0}. Exception details: {1}", x.Message, x.InnerException.Message);
      this.CurrentErrorInfo = new ErrorInformation { Message = msg, Source = x.Source, StackTrace = x.StackTrace, Exception = x };
    }

    /// <summary>
    /// Setting the flag also copies it into the scope tree: to the root scope when the job's scope
    /// has one, otherwise to the scope itself. Reading JobScope here can create the scope as a side
    /// effect.
    /// </summary>
    internal bool SuppressEvents
    {
      get
      {
        return this.suppressEvents;
      }
      set
      {
        suppressEvents = value;
        if (this.JobScope == null) return;
        if (this.JobScope.RootScope != null)
        {
          this.JobScope.RootScope.SuppressEvents = value;
        }
        else
        {
          this.JobScope.SuppressEvents = value;
        }
      }
    }

    public bool IsAborted
    {
      get
      {
        return (this.State == TaskExecutionJobState.Aborted);
      }
    }

    public bool IsSuspended
    {
      get
      {
        return (this.State == TaskExecutionJobState.Suspended);
      }
    }

    [DataMember]
    public string UserId { get; set; }

    [DataMember]
    public string JobScheduler { get; set; }

    /// <summary>
    /// Reads and writes the ITask inside TaskMessageWrapper; the setter creates the wrapper on
    /// first use, so assigning null still leaves a wrapper in place.
    /// </summary>
    public ITask JobTask
    {
      get
      {
        if (this.TaskMessageWrapper != null)
        {
          return this.TaskMessageWrapper.Task;
        }
        return null;
      }
      set
      {
        if (this.TaskMessageWrapper == null)
        {
          this.TaskMessageWrapper = new TaskMessage();
        }
        this.TaskMessageWrapper.Task = value;
      }
    }

    /// <summary>
    /// Uses the same wrapper as JobTask, so one TaskMessage can hold an ITask, an IExecutableTask
    /// or both.
    /// </summary>
    public IExecutableTask ExecutableTask
    {
      get
      {
        if (this.TaskMessageWrapper != null)
        {
          return this.TaskMessageWrapper.ExecutableTask;
        }
        return null;
      }
      set
      {
        if (this.TaskMessageWrapper == null)
        {
          this.TaskMessageWrapper = new TaskMessage();
        }
        this.TaskMessageWrapper.ExecutableTask = value;
      }
    }

    /// <summary>
    /// Built and cached the first time both an ExecutableTask and an ExecutionContext exist; until
    /// then it returns null, and a job with only an ITask never gets a scope. After caching, later
    /// changes to the task, context or filter do not rebuild it.
    /// </summary>
    public IScope JobScope
    {
      get
      {
        if (this._scope != null) return this._scope;

        if (this.ExecutableTask != null && this.ExecutionContext != null)
        {
          // The filter is read only when the scope is created: PassRootTaskEvents maps to
          // TriggerRoot and every other filter to TriggerAll.
          EventTriggerBehaviour behaviour = this.EventFilterCriteria == TaskEventFilterCriteria.PassRootTaskEvents ?
          EventTriggerBehaviour.TriggerRoot : EventTriggerBehaviour.TriggerAll;

          this._scope = new ExecutionModel.Scope(this.ExecutionContext)
            {
              Task = this.ExecutableTask,
              EventBehaviour = behaviour
            };
        }
        return this._scope;
      }
    }

    /// <summary>
    /// The setter is private, so only the constructors and the serializer assign it; the
    /// parameterless constructor leaves it null.
    /// </summary>
    [DataMember]
    public JobProcessingProfile ProcessingProfile { get; private set; }

    /// <summary>
    /// Gives one view over JobContext and JobData. The getter prefers JobContext and falls back to
    /// JobData; the setter routes an IExecutionContext to JobContext and any other value, null
    /// included, to JobData.
    /// </summary>
    public object ExecutionContext
    {
      get
      {
        if (this.JobContext != null) return this.JobContext;
        return this.JobData;
      }
      set
      {
        if (value is IExecutionContext)
        {
          this.JobContext = value as IExecutionContext;
        }
        else
        {
          this.JobData = value;
        }
      }
    }

    public IExecutionContext JobContext
    {
      get
      {
        if (this.ExecutionContextWrapper != null)
        {
          return this.ExecutionContextWrapper.Context;
        }
        return null;
      }
      set
      {
        if (this.ExecutionContextWrapper == null)
        {
          // The first write creates the wrapper with this job as owner; later writes replace only
          // the Context inside it.
          this.ExecutionContextWrapper = new ContextMessage(value, this);
        }
        else
        {
          this.ExecutionContextWrapper.Context = value;
        }
      }
    }

    /// <summary>
    /// Shares ExecutionContextWrapper with JobContext; whichever of the two is set first creates
    /// the wrapper.
    /// </summary>
    public object JobData
    {
      get
      {
        if (this.ExecutionContextWrapper!= null)
        {
          return this.ExecutionContextWrapper.Content;
        }
        return null;
      }
      set
      {
        if (this.ExecutionContextWrapper == null)
        {
          this.ExecutionContextWrapper = new ContextMessage(value, this);
        }
        else
        {
          this.ExecutionContextWrapper.Content = value;
        }
      }
    }

    /// <summary>
    /// The getter returns an array copy taken under the list's lock, so callers can enumerate it
    /// without holding the lock. The setter replaces the whole history and also runs during
    /// deserialization, when the backing list is still null.
    /// </summary>
    [DataMember]
    public TaskExecutionEvent[] Events
    {
      get 
      {
        if (_events == null)
        {
          _events = new List<TaskExecutionEvent>();
        }
        
        // Locks on the list object itself, the same object CurrentEvent locks.
        Monitor.Enter(_events);
        var r = _events.ToArray();
        Monitor.Exit(_events);
        return r;
      }
      set 
      {
        if (_events == null)
        {
          _events = new List<TaskExecutionEvent>();
        }
        Monitor.Enter(_events);
        _events.Clear();
        _events.AddRange(value);
        Monitor.Exit(_events);
      }
    }

    /// <summary>
    /// Uses the same snapshot-and-replace pattern as Events, with the breakpoint list as its lock.
    /// </summary>
    [DataMember]
    public TaskExecutionBreakpoint[] Breakpoints
    {
      get 
      {
        if (_breakpoints == null)
        {
          _breakpoints = new List<TaskExecutionBreakpoint>();
        }
        Monitor.Enter(_breakpoints);
        var r = _breakpoints.ToArray();
        Monitor.Exit(_breakpoints);
        return r;
      }
      set 
      {
        if (_breakpoints == null)
        {
          _breakpoints = new List<TaskExecutionBreakpoint>();
        }
        Monitor.Enter(_breakpoints);
        _breakpoints.Clear();
        _breakpoints.AddRange(value);
        Monitor.Exit(_breakpoints);
      }
    }

    /// <summary>
    /// Returns the last stored event, or null when the history is empty.
    /// </summary>
    public TaskExecutionEvent CurrentEvent
    {
      get
      {
        TaskExecutionEvent r = null;
        Monitor.Enter(_events);
        if (_events.Count > 0)
        {
          r = _events[_events.Count - 1];
        }
        Monitor.Exit(_events);
        return r;
      }
    }

    /// <summary>
    /// Anyone can read the connection; only code in this assembly can assign it.
    /// </summary>
    public ITaskExecutionMonitorAndControl Connection
    {
      get { return _connection; }
      internal set { _connection = value; }
    }

    /// <summary>
    /// Sets a new breakpoint for this job.
    /// </summary>
    /// <param name="breakpoint">The breakpoint to add to the job</param>
    public void SetBreakpoint(TaskExecutionBreakpoint breakpoint)
    {
      // No duplicate check is made, so the same breakpoint can be added more than once.
      if (_breakpoints == null)
      {
        _breakpoints = new List<TaskExecutionBreakpoint>();
      }
      _breakpoints.Add(breakpoint);
    }

    /// <summary>
    /// Remove the specified breakpoint from this job.
    /// </summary>
    /// <param name="breakpoint">The breakpoint to remove</param>
    public void RemoveBreakpoint(TaskExecutionBreakpoint breakpoint)
    {
      if (_breakpoints == null) return;
      lock (_breakpoints)
      {
        // Breakpoints match on TaskId and Id together, not by reference, and only the first match
        // is removed, so a breakpoint added twice needs two calls.
        int index = _breakpoints.FindIndex(0, (b) =>
        {
          return b.TaskId == breakpoint.TaskId && b.Id == breakpoint.Id;
        });
        if (index >= 0)
        {
          this._breakpoints.RemoveAt(index);
        }
      }
    }

    /// <summary>
    /// The callback is wrapped in a new EventDispatcher, and that wrapper, not the argument, is
    /// registered and returned.
    /// </summary>
    public ITaskExecutionEvent AddCallback(ITaskExecutionEvent callback)
    {
      if (this.EventCallback == null)
      {
        this.EventCallback = new JobEventDispatcher();
      }
      EventDispatcher eventDispatcher = new EventDispatcher(callback);
      this.EventCallback.AddCallback(eventDispatcher);
      return eventDispatcher;
    }

    /// <summary>
    /// Works like the other overload, but wraps a delegate that receives each TaskExecutionEvent.
    /// </summary>
    public ITaskExecutionEvent AddCallback(Action<TaskExecutionEvent> callbackAction)
    {
      if (this.EventCallback == null)
      {
        this.EventCallback = new JobEventDispatcher();
      }
      EventDispatcher eventDispatcher = new EventDispatcher(callbackAction);
      this.EventCallback.AddCallback(eventDispatcher);
      return eventDispatcher;
    }

    /// <summary>
    /// Does nothing when there is no dispatcher or the object is not in Callbacks; note that
    /// AddCallback returns the EventDispatcher wrapper it registered, not the argument it was
    /// given.
    /// </summary>
    public void RemoveCallback(ITaskExecutionEvent callback)
    {
      if (EventCallback != null &&  EventCallback.Callbacks.Contains(callback))
      {
        EventCallback.Callbacks.Remove(callback);
      }
    }

    /// <summary>
    /// Handles progress from ITask-based jobs. A report whose task Oid equals TaskId updates
    /// Progress and sends a Progress event; a report from any other task leaves Progress alone and
    /// is sent as a TaskStatus event only when PublishTaskStatus is set.
    /// </summary>
    public void ProgressUpdate(ITask task, IExecutionContext context, ProgressEventType eventType, double progress, string message)
    {
      if (SuppressEvents) return;

      // If the report is for the job's own task but there is no dispatcher, Progress is still
      // updated and nothing is sent.
      if (this.TaskId.Equals(task.Oid))
      {
        this.Progress = progress;
        if (this.EventCallback != null) 
        {
          TaskExecutionEvent e = new TaskExecutionEvent
            {
              EventType = TaskExecutionEventType.Progress,
              JobId = this.JobId,
              JobName = this.JobName,
              Time = DateTime.Now,
              JobState = this.State,
              Message = message,
              Progress = progress,
            };
          if (PublishTaskStatus)
          {
            // The cast keeps the numeric value of ProgressEventType, so the mapping depends on the
            // two enums sharing values.
            e.TaskStatusEvent = new TaskStatus 
            { 
              EventType = (TaskProgressEventType)eventType,
              TaskId = task.Oid,
              Event = (new TaskStatusEvent
              {
                Context = context,
                Task = task,
                EventType = (TaskProgressEventType)eventType,
                Message = message,
                Progress = progress,
              }) 
            };
          }
          // Sent straight to the dispatcher, which skips _PostEvent's error info, Processor
          // default and exception catching, and also ignores SuppressEvents beyond the check at
          // the top.
          this.EventCallback.NotifyEvent(e);
          return;
        }

      }
      else
      if (PublishTaskStatus && this.EventCallback != null) 
      {
        TaskExecutionEvent e = new TaskExecutionEvent
          {
            EventType = TaskExecutionEventType.TaskStatus,
            JobId = this.JobId,
            JobName = this.JobName,
            Time = DateTime.Now,
            JobState = this.State,
            Message = message,
            Progress = progress,
            TaskStatusEvent = new TaskStatus 
            { 
              EventType = (TaskProgressEventType)eventType,
              TaskId = task.Oid,
              Event = (new TaskStatusEvent
              {
                Context = context,
                Task = task,
                EventType = (TaskProgressEventType)eventType,
                Message = message,
                Progress = progress,
              }) 
            }
          };
        this.EventCallback.NotifyEvent(e);
      }
    }

    /// <summary>
    /// Handles progress from IExecutableTask-based jobs. Every report updates Progress, even when
    /// no dispatcher exists and before any filtering. With PassRootTaskEvents, reports whose task
    /// equals neither JobTask nor ExecutableTask are then dropped. TaskProgress reports become
    /// Progress events and every other kind becomes TaskStatus.
    /// </summary>
    public void TaskProgressUpdate(object task, object context, TaskProgressEventType eventType, double progress, string message, object attachment)
    {
      if (SuppressEvents) return;
      this.Progress = progress;
      if (this.EventCallback != null)
      {

        if (EventFilterCriteria == TaskEventFilterCriteria.PassRootTaskEvents)
        {
          if (!task.Equals(this.JobTask) && !task.Equals(this.ExecutableTask)) return;
        }

        TaskExecutionEventType type;
        switch (eventType)
        {
          case TaskProgressEventType.TaskProgress :
            type = TaskExecutionEventType.Progress;
            break;
          default:
            type = TaskExecutionEventType.TaskStatus;
            break;
        }

        TaskExecutionEvent e = new TaskExecutionEvent
          {
            EventType = type,
            JobId = this.JobId,
            JobName = this.JobName,
            Time = DateTime.Now,
            JobState = this.State,
            Message = message,
            Progress = progress,
            Attachment = attachment
          };
        if (PublishTaskStatus)
        {
          Guid taskId;
          // The reporting task's id comes from ExecutableTaskBase.Oid or ITask.Oid when available,
          // otherwise from the job's own TaskId; for example, an untyped task object reported
          // under a job with an empty TaskId yields Guid.Empty.
          if (task is ExecutableTaskBase)
          {
            taskId = ((ExecutableTaskBase)task).Oid;
          }
          else
          if (task is ITask)
          {
            taskId = ((ITask)task).Oid;
          }
          else
          {
            taskId = this.TaskId;
          }

          e.TaskStatusEvent = new TaskStatus
          {
            EventType = eventType,
            TaskId = taskId,
            Event = (new TaskStatusEvent
            {
              Context = context,
              Task = task,
              EventType = eventType,
              Message = message,
              Progress = progress,
              Attachment = attachment,
            })
          };
        }
        this.EventCallback.NotifyEvent(e);
      }
    }

    /// <summary>
    /// Prefers the ITask's Oid, then the executable task's Oid when it implements
    /// IGloballyIdentifiable, and otherwise returns Guid.Empty. ProgressUpdate compares incoming
    /// task ids with this value.
    /// </summary>
    public Guid TaskId
    {
      get
      {
        if (this.TaskMessageWrapper != null)
        {
          if (this.TaskMessageWrapper.Task != null)
          {
            return this.TaskMessageWrapper.Task.Oid;
          }
          else
          if (this.TaskMessageWrapper.ExecutableTask is IGloballyIdentifiable)
          {
            return (this.TaskMessageWrapper.ExecutableTask as IGloballyIdentifiable).Oid;
          }
        }
        return Guid.Empty;
      }
    }

    /// <summary>
    /// Queues the job: Created or Executing becomes Pending, and any other state logs a
    /// SystemCorruption error and throws ApplicationException. No event is posted for this change.
    /// </summary>
    public void Start()
    {
      if ((State == TaskExecutionJobState.Created) || (State == TaskExecutionJobState.Executing))
      {
        this.State = TaskExecutionJobState.Pending;
      }
      else
      {
        string msg = "Illegal job state change attempted";
        Log.Error(msg, this, LogEventTypes.SystemCorruption);
        throw new ApplicationException(msg);
      }
    }

    /// <summary>
    /// Allowed from Pending, Suspended or Executing. The event is built first, the state set and
    /// the event recorded when LogEvents is on, then the context and the scope are resumed, and
    /// only then is the event posted, so callbacks see a job already running. Any other state logs
    /// and throws before anything changes.
    /// </summary>
    public void GotoExecuting()
    {
      TaskExecutionEvent ev = TaskExecutionEvent.New(JobId,
       TaskExecutionEventType.StateChange, TaskExecutionJobState.Executing, "Job executing");
      ev.JobName = JobName;
      if ((State == TaskExecutionJobState.Pending) ||
          (State == TaskExecutionJobState.Suspended) ||
          (State == TaskExecutionJobState.Executing))
      {
        State = TaskExecutionJobState.Executing;
        if (!String.IsNullOrEmpty(this.Processor))
        {
          ev.Processor = this.Processor;
        }
        if (LogEvents)
        {
          AddEvent(ev);
        }

        // A context that implements ITaskExecutionControl is resumed directly, in addition to the
        // scope.
        if (ExecutionContextWrapper.Context is ITaskExecutionControl)
        {
          (ExecutionContextWrapper.Context as ITaskExecutionControl).ResumeTaskExecution();
        }

        if (JobScope != null)
        {
          JobScope.Resume();
        }
      }
      else
      {
        string msg = String.Format("Illegal job state change attempted from state {0} to state Executing", State);
        Log.Error(msg, this, LogEventTypes.SystemCorruption);
        throw new ApplicationException(msg);
      }
      // A ProtocolException while posting is ignored, so the state change stands even if the event
      // cannot be delivered.
      try
      {
        _PostEvent(ev);
      }
      catch(System.ServiceModel.ProtocolException)
      { 
      }
    }

    /// <summary>
    /// Allowed from Executing or Pending. It records the event, marks the job Suspended, then
    /// suspends the context and the scope. Any other state throws without changing anything.
    /// </summary>
    public void GotoSuspended()
    {
      TaskExecutionEvent ev =  TaskExecutionEvent.New(JobId,
        TaskExecutionEventType.StateChange, TaskExecutionJobState.Suspended,  "Job suspended");
      ev.JobName = JobName;
      if ((State == TaskExecutionJobState.Executing) 
          || (State == TaskExecutionJobState.Pending))
      {
        if (LogEvents)
        {
          AddEvent(ev);
        }
        State = TaskExecutionJobState.Suspended;
        if (ExecutionContextWrapper.Context is ITaskExecutionControl)
        {
          (ExecutionContextWrapper.Context as ITaskExecutionControl).SuspendTaskExecution();
        }

        if (this.JobScope != null)
        {
          this.JobScope.Suspend();
        }
      }
      else
      {
        string msg = String.Format("Illegal job state change attempted from state {0} to state Suspended", State);
        Log.Error(msg, this, LogEventTypes.SystemCorruption);
        throw new ApplicationException(msg);
      }
      try
      {
        _PostEvent(ev);
      }
      catch (System.ServiceModel.ProtocolException)
      {
      }
    }

    /// <summary>
    /// Allowed only from Executing and sets FinalizedTime. Posting errors other than
    /// ProtocolException are rethrown as an ApplicationException that wraps the original, but by
    /// then the state is already Completed.
    /// </summary>
    public void GotoCompleted()
    {
      TaskExecutionEvent ev = TaskExecutionEvent.New(JobId,
          TaskExecutionEventType.StateChange, TaskExecutionJobState.Completed,  "Job completed");
      ev.JobName = JobName;
      if (State == TaskExecutionJobState.Executing)
      {
        if (LogEvents)
        {
          AddEvent(ev);
        }
        State = TaskExecutionJobState.Completed;
        this.FinalizedTime = DateTime.Now;
      }
      else
      {
        string msg = String.Format("Illegal job state change attempted from state {0} to state Completed", State);
        Log.Error(msg, this, LogEventTypes.SystemCorruption);
        throw new ApplicationException(msg);
      }
      try
      {
        _PostEvent(ev);
      }
      catch (System.ServiceModel.ProtocolException)
      {
      }
      catch (Exception ex)
      {
        string msg = string.Format("Error while posting event: {0}", ex.Message);
        throw new ApplicationException(message: msg, innerException: ex);
      }
    }

    /// <summary>
    /// Moves Executing or Faulting to Faulted and sets FinalizedTime. From any other state it
    /// neither changes the state nor throws, yet it still posts the Faulted event.
    /// </summary>
    public void GotoFaulted(string message)
    {
      TaskExecutionEvent ev = TaskExecutionEvent.New(JobId,
      TaskExecutionEventType.StateChange, TaskExecutionJobState.Faulted,  "Job faulted: " + message);
      ev.JobName = JobName;
      if (State == TaskExecutionJobState.Executing || 
          State == TaskExecutionJobState.Faulting)
      {
        if (LogEvents)
        {
          AddEvent(ev);
        }
        State = TaskExecutionJobState.Faulted;
        this.FinalizedTime = DateTime.Now;
      }
      try
      {
        _PostEvent(ev);
      }
      catch (System.ServiceModel.ProtocolException)
      {
      }
    }

    /// <summary>
    /// Moves Executing, Suspended or Aborting to Aborting without touching the context or the
    /// scope; other states stay as they are, and the event is posted either way.
    /// </summary>
    public void GotoAborting()
    {
      TaskExecutionEvent ev = TaskExecutionEvent.New(JobId,
      TaskExecutionEventType.StateChange, TaskExecutionJobState.Aborting,  "Job aborting");
      ev.JobName = JobName;
      if (State == TaskExecutionJobState.Executing 
          || State == TaskExecutionJobState.Suspended || State == TaskExecutionJobState.Aborting)
      {
        if (LogEvents)
        {
          AddEvent(ev);
        }
        State = TaskExecutionJobState.Aborting;
      }
      try
      {
        _PostEvent(ev);
      }
      catch (System.ServiceModel.ProtocolException)
      {
      }
    }

    /// <summary>
    /// Allowed from Executing, Suspended or Aborting, so it can follow GotoAborting or skip it. It
    /// sets FinalizedTime and aborts the scope, after which IsAborted is true. Other states throw.
    /// </summary>
    public void GotoAborted()
    {
      TaskExecutionEvent ev = TaskExecutionEvent.New(JobId,
       TaskExecutionEventType.StateChange, TaskExecutionJobState.Aborted,  "Job aborted");
      ev.JobName = JobName;
      if (State == TaskExecutionJobState.Executing
          || State == TaskExecutionJobState.Suspended || State == TaskExecutionJobState.Aborting)
      {
        if (LogEvents)
        {
          AddEvent(ev);
        }
        State = TaskExecutionJobState.Aborted;
        this.FinalizedTime = DateTime.Now;
        if (this.JobScope != null)
        {
          this.JobScope.Abort();
        }
      }
      else
      {
        string msg = String.Format("Illegal job state change attempted from state {0} to state Aborted", State);
        Log.Error(msg, this, LogEventTypes.SystemCorruption);
        throw new ApplicationException(msg);
      }
      try
      {
        _PostEvent(ev);
      }
      catch (System.ServiceModel.ProtocolException)
      {
      }
    }

    internal void AddEvent(TaskExecutionEvent e)
    {
    }

    /// <summary>
    /// Records the event and sends it by the same path as state changes, so it picks up
    /// CurrentErrorInfo and the Processor default.
    /// </summary>
    public void PostEvent(TaskExecutionEvent e)
    {
      AddEvent(e);
      _PostEvent(e);
    }

    /// <summary>
    /// Sets the wrapper's owner back to this instance after loading, matching the owner the
    /// constructors pass to ContextMessage.
    /// </summary>
    [OnDeserialized]
    private void OnDeserialized(StreamingContext streamingContext)
    {
      if (this.ExecutionContextWrapper != null)
      {
        this.ExecutionContextWrapper.Job = this;
      }
    }

    /// <summary>
    /// Drops the event while SuppressEvents is set; otherwise it puts the job's Processor on events
    /// that have none and forwards them to the dispatcher.
    /// </summary>
    private void _NotifyEvent(TaskExecutionEvent e)
    {
      if (SuppressEvents) return;
      if (String.IsNullOrEmpty(e.Processor))
      {
        e.Processor = this.Processor;
      }
      EventCallback.NotifyEvent(e);
    }

    /// <summary>
    /// State-change events and posted events all go through here. It attaches the stored error
    /// info, then delivers the event; exceptions raised while notifying are written to Trace under
    /// the GALDALOR.BRIX.TaskExecution category and not rethrown.
    /// </summary>
    private void _PostEvent(TaskExecutionEvent e)
    {
      if (this.EventCallback != null)
      {
        // Once SetErrorInfo has run, every later posted event carries the same error details.
        if (this.CurrentErrorInfo != null)
        {
          e.ErrorInfo = this.CurrentErrorInfo;
        }
        try
        {
          _NotifyEvent(e);
        }
        catch (System.ServiceModel.CommunicationException x)
        {
          Trace.WriteLine(String.Format("Communication exception in client callback: {0}", x.Message), "GALDALOR.BRIX.TaskExecution");
        }
        catch (Exception x)
        {
          Trace.WriteLine(String.Format("Client callback exception: {0}", x.Message), "GALDALOR.BRIX.TaskExecution");
        }
      }
    }

    /// <summary>
    /// Copies state, progress and the context wrapper from another job instance. The wrapper is
    /// shared by reference, not copied, and every other member keeps its value.
    /// </summary>
    internal void UpdateJob(TaskExecutionJob inputJob)
    {
      this.State = inputJob.State;
      this.ExecutionContextWrapper = inputJob.ExecutionContextWrapper;
      this.Progress = inputJob.Progress;
    }
  }

  /// <summary>
  /// Settings record for a processing service: its name, task-execution endpoint, connection type
  /// and assembly directory, all serialized.
  /// </summary>
  [DataContract]
  public class ProcessingServiceConfiguration
  {
    public ProcessingServiceConfiguration()
    {}

    public ProcessingServiceConfiguration(string serviceName, string taskExecutionServiceEndpoint, ConnectionType connectionType)
    {
      ServiceName = serviceName;
      TaskExecutionServiceEndpoint = taskExecutionServiceEndpoint;
      ConnectionType = connectionType;
    }
    [DataMember]
    public string ServiceName { get; set; }
    [DataMember]
    public string TaskExecutionServiceEndpoint { get; set; }
    [DataMember]
    public ConnectionType ConnectionType { get; set; }

    [DataMember]
    public string AssemblyDirectory {get; set; }
  }

  /// <summary>
  /// Status of a single task within a job, built when PublishTaskStatus is set. Only TaskId and
  /// EventType are data members, so Event is lost when the status is serialized.
  /// </summary>
  [DataContract]
  public class TaskStatus
  {
    [DataMember]
    public Guid TaskId;

    [DataMember]
    public TaskProgressEventType EventType;

    private TaskStatusEvent _event = null;

    public TaskStatusEvent Event  
    {
      get
      {
        return _event;
      }
      set
      {
        _event = value;
      }
    }
  }

  /// <summary>
  /// Error details taken from an exception by SetErrorInfo. Exception has no DataMember, so only
  /// Message, Source and StackTrace survive serialization.
  /// </summary>
  [DataContract]
  public class ErrorInformation
  {
    [DataMember]
    public string Message;

    [DataMember]
    public string Source;

    [DataMember]
    public string StackTrace;

    public Exception Exception;
  }

}
