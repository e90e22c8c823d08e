using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;

namespace GALDALOR.BRIX.TaskExecution.ExecutionModel
{
    /// <summary>
    /// Node in a tree of scopes. Progress is aggregated up to the root, events go to each scope's
    /// task, and suspend and abort checks always consult the root.
    /// </summary>
    public class Scope :
        IScope, ITaskController, IControlEventCoordination
    {
        private ManualResetEvent suspension = null;
        private List<IScope> nestedScopes = null;
        private bool suppressEvents = false;
        /// <summary>
        /// Thread-static: each thread has its own current scope, and a new thread starts with null.
        /// </summary>
        [ThreadStatic]
        private static IScope currentScope;
        public static IScope Current { get { return currentScope; } internal set { currentScope = value; } }

        #region Constructors

        // Implicit Root Scope
        public Scope()
            : this(null, null)
        {
        }

        // Implicit Root Scope - With Context
        public Scope(object context)
            : this(null, context)
        {
        }
        // Explicit Root Scope - With Context
        public Scope(IExecutableTask task, object context)
            : this(task, context, null)
        {
        }
        /// <summary>
        /// Copies task, context and parent, then takes the source's root rather than deriving it
        /// from the parent.
        /// </summary>
        internal Scope(IScope scope)
            : this(scope.Task, scope.Context, scope.ParentScope)
        {
            this.RootScope = scope.RootScope;
        }
        // Private - used to create nested scopes
        private Scope(IExecutableTask task, object context, IScope parentScope)
        {
            this.IsAborted = this.IsSuspended = false;
            this.nestedScopes = new List<IScope>();
            this.Task = task;
            this.Context = context;
            this.ParentScope = parentScope;
            // A scope without a parent is its own root. Nested scopes share the parent's root.
            this.RootScope = this.ParentScope == null ? this : this.ParentScope.RootScope; ;
        }
        #endregion

        #region Global Event Suppression
        /// <summary>
        /// Prevent all events from being fired
        /// </summary>
        public static bool SuppressAllEvents { get; set; }
        #endregion

        #region Event Triggering Behavior Configuration
        private EventTriggerBehaviour _eventTriggerBehaviour;
        /// <summary>
        /// Triggering policy for determining how events are fired 
        /// </summary>
        public EventTriggerBehaviour EventBehaviour
        {
            // Reference the root scope configuration
            get
            {
                // A nested scope always uses the root's setting. A value set on it is ignored
                // while it has a parent.
                return this.ParentScope == null ? this._eventTriggerBehaviour : this.RootScope.EventBehaviour;
            }
            set
            {
                this._eventTriggerBehaviour = value;
            }
        }

        /// <summary>
        /// Supress events in this scope
        /// </summary>
        public bool SuppressEvents
        {
            get { return this.suppressEvents; }
            set { this.suppressEvents = value; }
        }
        #endregion

        #region Scope

        /// <summary>
        /// A task can execute in more than one scope simultaneously if nested
        /// calls are placed to itself within its execution.  Therefore it is important
        /// to understand the current context in which the task is executing.
        /// </summary>
        public IExecutableTask Task { get; set; }

        /// <summary>
        /// Scope context is a serializable object used to apply additional state
        /// and context to task executions.
        /// </summary>
        public object Context { get; set; }

        /// <summary>
        /// True if this is the root scope
        /// </summary>
        public bool IsRoot { get { return this.ParentScope == null; } } // root scope only

        /// <summary>
        /// Set on nested Scopes
        /// </summary>
        public IScope ParentScope { get; private set; }

        /// <summary>
        /// Root scope of program execution trace
        /// </summary>
        public IScope RootScope { get; protected set; }

        public string Status { get; set; }

        public object CurrentState { get; set; }
        #endregion


        #region IScope

        /// <summary>
        ///  Represents progress and will accumulate percent difference from child
        ///  scopes
        /// </summary>
        public double Progress
        {
            get
            {
                return this.progress;
            }
            set
            {
                // Any progress write also sets State to TaskProgress, including the writes made by
                // AggregateProgress.
                this.progress = value;
                this.State = TaskProgressEventType.TaskProgress;
            }
        }

        /// <summary>
        /// Retrieve the current stack of nested scopes
        /// </summary>
        public IEnumerable<IScope> NestedScopes { get { return nestedScopes; } }

        /// <summary>
        /// Returns the parent chain of Scopes who's child is the current scope
        /// </summary>
        public IEnumerable<IScope> ScopeChain
        {
            get
            {
                // Yields this scope first, then each ancestor. Ends at the first scope with no
                // parent, which may be one detached by UnwindScope rather than the root.
                IScope nextScope = this;
                yield return nextScope;
                while (nextScope.ParentScope != null)
                {
                    IScope s = nextScope.ParentScope;
                    nextScope = nextScope.ParentScope;
                    yield return s;
                }
            }
        }

        /// <summary>
        /// Push a new scope on the stack, creating a hierarchical representation
        /// of scope.
        /// </summary>
        /// <returns>A new scope instance based off of the current scope</returns>
        public IScope NestScope(IExecutableTask task, object context)
        {
            // A recursive nest with the same task and context silences this outer scope, so only
            // the inner one reports. Task and context must be non-null here.
            if (task.Equals(this.Task) && context.Equals(this.Context))
                this.suppressEvents = true;

            IScope nestedScope = new Scope(task, context, this)
            {
                RootScope = this.RootScope
            };
            lock (nestedScopes)
            {
                // Scopes compare by task and context. A second nest with the same pair is returned
                // but not added, so its progress does not count in aggregation.
                if (!this.nestedScopes.Contains(nestedScope))
                    this.nestedScopes.Add(nestedScope);
            }
            return nestedScope;
        }

        /// <summary>
        /// Remove the supplied (nested) scope from the scope stack.
        /// While this may not be necessary, the nested scope stack may become large.
        /// </summary>
        public void UnwindScope(IScope nestedScope)
        {
            lock (this.nestedScopes)
            {
                if(this.nestedScopes.Contains(nestedScope))
                    this.nestedScopes.Remove(nestedScope);
            }
            // After detaching, the unwound scope reports IsRoot, but its RootScope still points to
            // the old root. nestedScope must still have a parent here.
            if (nestedScope.ParentScope.Equals(this) && nestedScope is Scope)
                ((Scope)nestedScope).ParentScope = null;
        }

        /// <summary>
        /// Amalgamate progress among nested scopes.
        /// </summary>
        public void AggregateProgress()
        {
            // Aggregate progress in this scope
            // this is what needs to be sent out

            if (this.nestedScopes.Count == 0)
                return;

            // If there are nested scopes, then
            // calculate an aggretated progress value (percent) from this instance
            double progress = 0;
            double totalDuration = 0;
            
            // Weighted average, e.g. children at 0.5 with duration 3 and 1.0 with weight 1 give
            // (0.5*3 + 1.0*1) / 4 = 0.625.
            IScope[] nestedSnapshot;
            lock (this.nestedScopes)
                nestedSnapshot = this.nestedScopes.ToArray();
            foreach (IScope nested in nestedSnapshot)
            {
                // Depth-first: each child aggregates its own children before its value is read.
                nested.AggregateProgress();
                
                // Tasks that are not ExecutableTaskBase count with weight 1.
                double workEffort = 1;
                
                if (nested.Task is ExecutableTaskBase)
                    workEffort = ((ExecutableTaskBase)nested.Task).GetEstimatedDuration();

                totalDuration += workEffort;

                // Calc the weighted average
                progress += nested.Progress * workEffort;
            }

            // Normalize the value if there are nested scopes
            if (totalDuration > 0)
                progress /= totalDuration;

            // Only scopes with children are overwritten here; leaves keep the progress posted to
            // them.
            this.Progress = progress;
        }
        #endregion

        #region Events
        public TaskProgressEventType State { get; set; }
        /// <summary>
        /// The current State is passed as the event type before aggregation runs, because
        /// aggregation resets State to TaskProgress on every scope with children.
        /// </summary>
        public void Update()
        { this.Update(this.State); }

        public void PostEvent(TaskProgressEventType eventType, object attachment)
        {
            if (this.EventsAreSuppressed())
                return;

            IExecutableTask task = this.Task;
            // Only tasks implementing IExecutableTaskEventNotification receive events. Other tasks
            // are skipped without error.
            if (task is IExecutableTaskEventNotification)
            {
                ((IExecutableTaskEventNotification)task).PostEvent(this.Context, eventType, this.Progress, this.Status, attachment);
            }
        }
        public void PostEvent(TaskProgressEventType eventType)
        {
            this.PostEvent(eventType, null);
        }

        protected bool EventsAreSuppressed()
        {
            // Events are suppressed if the global switch, this scope or the root scope is set.
            return Scope.SuppressAllEvents || this.suppressEvents || this.RootScope.SuppressEvents;
        }

        protected void Update(TaskProgressEventType eventType)
        {
            // Update the root progress
            this.RootScope.AggregateProgress();

            switch (EventBehaviour)
            {
                // This scope gets eventType, and each ancestor gets TaskProgress. CurrentState is
                // attached to every event.
                case EventTriggerBehaviour.TriggerAll:
                    foreach (IScope scope in this.ScopeChain)
                    {
                        scope.PostEvent(scope == this ? eventType : TaskProgressEventType.TaskProgress, this.CurrentState);

                        // Progress events are only fired on this scope;
                        // other events push progress up the hierarchy
                        if (eventType == TaskProgressEventType.TaskProgress)
                            break;
                    }
                    break;

                // Otherwise only the root is notified. A completion is preceded by a root progress
                // event, so the final progress goes out before the completion.
                default:
                    if(eventType == TaskProgressEventType.TaskCompleted)
                        this.RootScope.PostEvent(TaskProgressEventType.TaskProgress, this.CurrentState);
                
                    this.RootScope.PostEvent(eventType);
                break;
            }
        }
        #endregion

        #region TaskController (Execution Thread Management)

        /// <summary>
        /// Suppress the serialization of this member
        /// </summary>
        /// 
        [XmlIgnore]
        public bool IsAborted { get; private set; }


        /// <summary>
        /// Suppress the serialization of this member
        /// </summary>
        /// 
        [XmlIgnore]
        public bool IsSuspended { get; private set; }

        /// <summary>
        /// The event starts unsignaled, so waiters block until Resume. Only suspending the root
        /// pauses CheckIfSuspendOrAbort, because waits always consult the root.
        /// </summary>
        public void Suspend()
        {
            if (this.suspension == null)
            {
                this.suspension = new ManualResetEvent(false);
            }
            else
            {
                this.suspension.Reset();
            }
            this.IsSuspended = true;
        }

        public void Resume()
        {
            this.IsSuspended = false;
            if (this.suspension != null)
            {
                this.suspension.Set();
            }
        }

        /// <summary>
        /// Resume also sets the event, so threads blocked in WaitIfJobIsSuspended wake up.
        /// </summary>
        public void Abort()
        {
            this.IsAborted = true;
            this.Resume();  // just to relaease waiting threads
        }

        public void CheckIfSuspendOrAbort()
        {
            // Abort is checked before the wait. A thread released by Abort returns normally from
            // this call and throws only at its next check.
            this.ExitIfJobIsAborted();
            this.WaitIfJobIsSuspended();
        }
        
        public void ExitIfJobIsAborted()
        {
            if (this != this.RootScope)
            {
                this.RootScope.ExitIfJobIsAborted();
                return;
            }

            if (this.IsAborted)
                throw new ExecutableTaskAbortException("Task execution was aborted");
        }

        public void WaitIfJobIsSuspended()
        {
            if (this != this.RootScope)
            {
                this.RootScope.WaitIfJobIsSuspended();
                return;
            }

            // If the root was never suspended, no event exists and this returns at once. After
            // Resume the event stays signaled until the next Suspend.
            if (this.suspension != null)
            {
                this.suspension.WaitOne();
            }

            // Handle any suspension requests
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Equality uses only Task and Context, the same pair that NestScope and UnwindScope match
        /// on. Both must be non-null on the compared scopes.
        /// </summary>
        public override bool Equals(object obj)
        {
            Scope scope = obj as Scope;
            if (scope == null)
                return false;
            return scope.Task.Equals(this.Task) && scope.Context.Equals(this.Context);
        }

        public override int GetHashCode()
        {
            return Task.GetHashCode() ^ Context.GetHashCode();
        }
        #endregion

        private double progress;

    }
}
