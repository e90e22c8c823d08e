/*
 * Base class for workflow tasks. Execute wraps the overridable ExecuteTask: it checks for suspend
 * or abort, reports start, stops at any "B" breakpoint, runs the work, stops at any "E"
 * breakpoint, and reports completion, abort or fault before rethrowing. Progress goes to every
 * BasicTaskExecutionContext on the context's outer chain, and to callbacks the task keeps itself.
 * Tasks also carry a parent link, sibling dependencies and variables that are created lazily.
 */
using System;
using System.Collections.Generic;

namespace Weldetec.TaskExecution
{
    /// <summary>
    /// Base of the workflow tasks. Execute reports start, completion, abort or fault to the
    /// registered callbacks, stops at breakpoints and runs ExecuteTask in between.
    /// </summary>
    [Serializable]
    public abstract class Task : PersistentItem, ITask
    {
        /// <summary>
        /// Callbacks registered with a context that is not a BasicTaskExecutionContext, each paired
        /// with that context. The list is not serialized and is created on first use.
        /// </summary>
        [NonSerialized]
        List<KeyValuePair<TaskExecutionProgressNotification, IExecutionContext>> _listeners;

        /// <summary>
        /// Not serialized, so a deserialized task has no parent until one is set.
        /// </summary>
        [NonSerialized]
        ITask _parentTask;
        readonly List<ITask> _dependencies = new List<ITask>();

        /// <summary>
        /// The task this one was added to.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ITask ParentTask
        {
            get { return _parentTask; }
            set { _parentTask = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public ITask RootTask
        {
            get
            {
                ITask root = this;
                // Climbs parents while each one is a Task and stops at the first non-Task parent;
                // for C inside B inside A it returns A.
                for (var t = root as Task; t != null && t.ParentTask != null; t = root as Task) root = t.ParentTask;
                return root;
            }
        }

        /// <summary>
        /// Sibling tasks that must have run before this one when its parent runs its children side by side.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public IList<ITask> Dependencies
        {
            get { return _dependencies; }
        }

        public void DependsOn(ITask task)
        {
            // A task added twice is kept once; Contains compares with Equals.
            if (!_dependencies.Contains(task)) _dependencies.Add(task);
        }

        internal virtual IEnumerable<ITask> SubTasks()
        {
            // A leaf task has no subtasks; composite tasks return their children.
            return new ITask[0];
        }

        public virtual string GetTaskInformation()
        {
            return string.IsNullOrEmpty(Name) ? GetType().FullName : string.Format("{0} (of type {1})", Name, GetType().FullName);
        }

        /// <summary>
        /// The context derived for the key (normally the task) from the current context, or the
        /// current context when none was derived.
        /// </summary>
        protected IExecutionContext GetTaskExecutionContext(object contextKey, IExecutionContext currentContext)
        {
            var derivation = currentContext as ITaskContextDerivation;
            IExecutionContext taskContext;
            // A context derived for this key wins, so a task inside a ForEach reads its own
            // iteration's context; without one, the caller's context is used.
            if (derivation != null && derivation.DerivedTaskContexts.TryGetValue(contextKey, out taskContext))
                return taskContext;
            return currentContext;
        }

        Dictionary<string, object> _taskVariables;

        /// <summary>
        /// Variables the task itself holds, read by name in the context the task runs in.
        /// </summary>
        public IDictionary<string, object> TaskVariables
        {
            // Created on first access, so the readers below check for null instead of allocating.
            get { return _taskVariables ?? (_taskVariables = new Dictionary<string, object>()); }
        }

        public bool HasTaskVariable(string varName)
        {
            return _taskVariables != null && _taskVariables.ContainsKey(varName);
        }

        public object GetTaskVariable(string varName)
        {
            object value = null;
            // A missing name and a stored null both give null; use HasTaskVariable to tell them
            // apart.
            if (_taskVariables != null) _taskVariables.TryGetValue(varName, out value);
            return value;
        }

        public virtual void Execute(IExecutionContext context)
        {
            var basic = context as BasicTaskExecutionContext;
            // Enter and Leave are paired through finally, even when the task throws.
            if (basic != null) basic.EnterExecution();
            try
            {
                // Runs before TaskStarted; if it throws, the catch clauses report abort or fault
                // with no started event.
                context.CheckIfSuspendOrAbort();
                RaiseProgress(context, ProgressEventType.TaskStarted, 0.0, Name);
                _Break(context, "B");
                ExecuteTask(context);
                _Break(context, "E");
                RaiseProgress(context, ProgressEventType.TaskCompleted, 1.0, Name);
            }
            catch (AbortedTaskExecutionException ex)
            {
                RaiseProgress(context, ProgressEventType.TaskAborted, 1.0, ex.Message);
                // Rethrown so enclosing tasks report and handle it too.
                throw;
            }
            catch (Exception ex)
            {
                RaiseProgress(context, ProgressEventType.TaskFaulted, 1.0, ex.Message);
                throw;
            }
            finally
            {
                if (basic != null) basic.LeaveExecution();
            }
        }

        protected virtual void ExecuteTask(IExecutionContext context)
        {
        }

        public void NotifyProgress(TaskExecutionProgressNotification callback, IExecutionContext context)
        {
            // A callback given with one of our contexts hears every task run there; otherwise it
            // is kept by this task.
            var basic = context as BasicTaskExecutionContext;
            if (basic != null)
            {
                basic.AddProgressListener(callback);
                return;
            }
            if (_listeners == null) _listeners = new List<KeyValuePair<TaskExecutionProgressNotification, IExecutionContext>>();
            lock (_listeners)
                _listeners.Add(new KeyValuePair<TaskExecutionProgressNotification, IExecutionContext>(callback, context));
        }

        internal void RaiseProgress(IExecutionContext context, ProgressEventType eventType, double progress, string message)
        {
            // Walks from the given context outward and notifies every BasicTaskExecutionContext on
            // the way, always passing the innermost context.
            for (var c = context; c != null; c = c.OuterContext)
            {
                var basic = c as BasicTaskExecutionContext;
                if (basic != null) basic.NotifyListeners(this, context, eventType, progress, message);
            }
            if (_listeners == null) return;
            KeyValuePair<TaskExecutionProgressNotification, IExecutionContext>[] listeners;
            // A snapshot taken under the lock lets callbacks register listeners without changing
            // the list mid-loop.
            lock (_listeners) listeners = _listeners.ToArray();
            foreach (var l in listeners)
                if (l.Value == null || l.Value == context)
                    l.Key(this, context, eventType, progress, message);
        }

        void _Break(IExecutionContext context, string id)
        {
            var control = context as ParallelTaskExecutionContext;
            // Only a ParallelTaskExecutionContext holding a breakpoint for this task's Oid and id
            // ("B" or "E") stops here.
            if (control == null || !control.HasBreakpoint(Oid.ToString(), id)) return;
            control.SuspendTaskExecution();
            RaiseProgress(context, ProgressEventType.TaskBreaked, id == "B" ? 0.0 : 1.0, Name);
            // Suspend first, then report, so listeners see the stop before the thread blocks;
            // after resuming, an abort ends the task.
            control.WaitIfJobIsSuspended();
            control.ExitIfJobIsAborted();
        }
    }
}
