/*
 * Execution control shared across a context tree: a root context creates one ExecutionControl, and
 * every context derived from it through New keeps the same object, so aborting, suspending,
 * resuming or setting a breakpoint on any of them affects all. That object is also the lock and
 * monitor on which suspended work waits. Derived contexts are registered by index so that
 * FindTaskExecutionContext can locate them anywhere below.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Weldetec.TaskExecution
{
    /// <summary>
    /// Context whose execution can be aborted, suspended and stopped at breakpoints. Contexts derived
    /// from it (one per index, for tasks run side by side) share that control with it.
    /// </summary>
    [Serializable]
    public class ParallelTaskExecutionContext : BasicTaskExecutionContext, ITaskExecutionControl, ITaskContextCoordination, ITaskContextDerivation
    {
        [Serializable]
        class ExecutionControl
        {
            /// <summary>
            /// Once set, this class never clears it, so a control stays aborted.
            /// </summary>
            public bool Aborted;
            public bool Suspended;
            public readonly HashSet<string> Breakpoints = new HashSet<string>();
        }

        readonly ExecutionControl _control;
        readonly Dictionary<object, IExecutionContext> _derivedContexts = new Dictionary<object, IExecutionContext>();

        public ParallelTaskExecutionContext()
        {
            _control = new ExecutionControl();
        }

        protected ParallelTaskExecutionContext(IExecutionContext nestedContext) : base(nestedContext)
        {
            var outer = nestedContext as ParallelTaskExecutionContext;
            // An outer context of this type lends its control; any other outer context, or none,
            // gets a fresh control not linked to anything.
            _control = outer != null ? outer._control : new ExecutionControl();
        }

        public IDictionary<object, IExecutionContext> DerivedTaskContexts
        {
            get { return _derivedContexts; }
        }

        /// <summary>
        /// The context derived for the key here or, depth first, in the derived contexts; null when none.
        /// </summary>
        public IExecutionContext FindTaskExecutionContext(object key)
        {
            IExecutionContext context;
            lock (_derivedContexts)
            {
                // Direct children win over deeper matches; the deeper search goes child by child
                // in dictionary order and takes each child's lock while still holding this one.
                if (_derivedContexts.TryGetValue(key, out context)) return context;
                foreach (var derived in _derivedContexts.Values)
                {
                    var derivation = derived as ITaskContextDerivation;
                    context = derivation == null ? null : derivation.FindTaskExecutionContext(key);
                    if (context != null) return context;
                }
            }
            return null;
        }

        public IExecutionContext New(object self)
        {
            return New(self, self);
        }

        /// <summary>
        /// A new context nested in this one, for the object self, registered under index.
        /// </summary>
        public IExecutionContext New(object index, object self)
        {
            // Holding this lock while the virtual New runs keeps the registration from overlapping
            // a search or another New on this context.
            lock (_derivedContexts)
                return New(index, self, this);
        }

        protected virtual IExecutionContext New(object index, object self, IExecutionContext nestedContext)
        {
            var context = new ParallelTaskExecutionContext(nestedContext);
            ConnectDerivedContext(context, self, index);
            return context;
        }

        protected void ConnectDerivedContext(IExecutionContext context, object self, object index)
        {
            var basic = context as BasicTaskExecutionContext;
            if (basic != null) basic.This = self;
            // A null index leaves the context unregistered and so not findable; an index already
            // in use is replaced.
            if (index != null) _derivedContexts[index] = context;
        }

        public override void CheckIfSuspendOrAbort()
        {
            // The wait ends on resume or on abort, so the abort test is repeated after it, before
            // the outer chain is checked.
            ExitIfJobIsAborted();
            WaitIfJobIsSuspended();
            ExitIfJobIsAborted();
            base.CheckIfSuspendOrAbort();
        }

        public void AbortTaskExecution()
        {
            lock (_control)
            {
                _control.Aborted = true;
                // Wakes threads blocked in WaitIfJobIsSuspended so they see the abort and stop
                // waiting.
                Monitor.PulseAll(_control);
            }
        }

        public void SuspendTaskExecution()
        {
            // No pulse is needed, because waiters exist only while suspended.
            lock (_control) _control.Suspended = true;
        }

        public void ResumeTaskExecution()
        {
            lock (_control)
            {
                _control.Suspended = false;
                Monitor.PulseAll(_control);
            }
        }

        public void ExitIfJobIsAborted()
        {
            if (_control.Aborted) throw new AbortedTaskExecutionException("Task execution has been aborted", This);
        }

        public void WaitIfJobIsSuspended()
        {
            // Monitor.Wait releases the lock while it blocks and retakes it afterwards; the loop
            // re-tests both flags after each wake.
            lock (_control)
                while (_control.Suspended && !_control.Aborted)
                    Monitor.Wait(_control);
        }

        public void AddBreakpoint(string taskId, string id)
        {
            // Breakpoints are keyed as taskId, a slash, then id, so ("T1", "3") is stored as
            // "T1/3".
            lock (_control) _control.Breakpoints.Add(taskId + "/" + id);
        }

        public void RemoveBreakpoint(string taskId, string id)
        {
            lock (_control) _control.Breakpoints.Remove(taskId + "/" + id);
        }

        internal bool HasBreakpoint(string taskId, string id)
        {
            lock (_control) return _control.Breakpoints.Contains(taskId + "/" + id);
        }
    }
}
