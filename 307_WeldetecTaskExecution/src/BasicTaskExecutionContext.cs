/*
 * Execution contexts that chain outward: each holds named variables locally and falls back to its
 * outer context for reads, for writes to names held further out, for the progress aggregator and
 * for the suspend-or-abort check. Progress goes through the aggregator and is then raised on the
 * task, and registered listeners are called from a snapshot. A counter of entered executions,
 * raised and lowered in pairs, tells whether anything runs in the context.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml.Serialization;

namespace Weldetec.TaskExecution
{
    [Serializable]
    public class ContextVariable : IContextVariable
    {
        public ContextVariable(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        /// <summary>
        /// Mutable, so the indexer updates a held variable in place, and anyone holding this object
        /// sees the new value.
        /// </summary>
        public object Value { get; set; }
    }

    /// <summary>
    /// Context holding its variables in a list. Reading a name not held here reads the outer
    /// context; writing sets the variable where it is held, or adds it here.
    /// </summary>
    [Serializable]
    public class BasicTaskExecutionContext : IExecutionContext
    {
        readonly List<IContextVariable> _variables = new List<IContextVariable>();
        readonly IExecutionContext _outerContext;
        IExecutionProgressAggregator _progressAggregator;
        /// <summary>
        /// Count of EnterExecution calls not yet matched by LeaveExecution.
        /// </summary>
        int _executing;
        /// <summary>
        /// Not serialized, so it is null after deserialization; the null checks below cover that
        /// case.
        /// </summary>
        [NonSerialized]
        List<TaskExecutionProgressNotification> _listeners;

        public BasicTaskExecutionContext()
        {
        }

        protected BasicTaskExecutionContext(IExecutionContext outerContext)
        {
            _outerContext = outerContext;
        }

        [XmlIgnore]
        public object this[string varName]
        {
            get
            {
                var v = _Find(varName);
                if (v != null) return v.Value;
                // A missing name and a variable holding null both read as null; HasVariable tells
                // them apart.
                return _outerContext == null ? null : _outerContext[varName];
            }
            set
            {
                // Writes go to the nearest context on the outer chain that holds the name, so an
                // outer variable is updated rather than shadowed; only a name held nowhere is
                // added here.
                var v = _Find(varName);
                if (v != null)
                    v.Value = value;
                else if (_outerContext != null && _outerContext.HasVariable(varName))
                    _outerContext[varName] = value;
                else
                    lock (_variables) _variables.Add(new ContextVariable(varName, value));
            }
        }

        [XmlIgnore]
        public IList<IContextVariable> Variables
        {
            get { return _variables; }
        }

        public virtual bool HasVariable(string varName)
        {
            return _Find(varName) != null || (_outerContext != null && _outerContext.HasVariable(varName));
        }

        [XmlIgnore]
        public IExecutionProgressAggregator ProgressAggregator
        {
            // The nearest aggregator up the chain, or null if no context has one.
            get { return _progressAggregator ?? (_outerContext == null ? null : _outerContext.ProgressAggregator); }
            set { _progressAggregator = value; }
        }

        [XmlIgnore]
        public object This { get; set; }

        public void SetProgressAndCompute(ITask task, double progress, string msg)
        {
            var aggregator = ProgressAggregator;
            // The aggregator's return value replaces progress before it is raised, and only tasks
            // of type Task get the event.
            if (aggregator != null) progress = aggregator.SetProgressAndCompute(task, progress, msg);
            var t = task as Task;
            if (t != null) t.RaiseProgress(this, ProgressEventType.TaskProgress, progress, msg);
        }

        public virtual void CheckIfSuspendOrAbort()
        {
            // A context with no outer context does nothing here.
            if (_outerContext != null) _outerContext.CheckIfSuspendOrAbort();
        }

        [XmlIgnore]
        public IExecutionContext OuterContext
        {
            get { return _outerContext; }
        }

        [XmlIgnore]
        public IExecutionContext RootContext
        {
            get
            {
                IExecutionContext c = this;
                while (c.OuterContext != null) c = c.OuterContext;
                return c;
            }
        }

        [XmlIgnore]
        public bool IsExecuting
        {
            get { return _executing > 0; }
        }

        public void Clear()
        {
            lock (_variables) _variables.Clear();
        }

        internal void EnterExecution()
        {
            Interlocked.Increment(ref _executing);
        }

        internal void LeaveExecution()
        {
            Interlocked.Decrement(ref _executing);
        }

        internal void AddProgressListener(TaskExecutionProgressNotification callback)
        {
            if (_listeners == null) _listeners = new List<TaskExecutionProgressNotification>();
            // A callback already in the list is not added twice.
            lock (_listeners)
                if (!_listeners.Contains(callback)) _listeners.Add(callback);
        }

        internal void NotifyListeners(ITask task, IExecutionContext context, ProgressEventType eventType, double progress, string message)
        {
            if (_listeners == null) return;
            TaskExecutionProgressNotification[] listeners;
            // Listeners are copied under the lock and called outside it, so a callback can add
            // listeners without changing the list while it is being walked.
            lock (_listeners) listeners = _listeners.ToArray();
            foreach (var l in listeners) l(task, context, eventType, progress, message);
        }

        IContextVariable _Find(string varName)
        {
            // Ordinal, case-sensitive name match; the first variable with the name wins.
            lock (_variables)
                return _variables.Find(v => v.Name == varName);
        }
    }
}
