using System;
using System.Collections.Generic;

namespace Weldetec.TaskExecution
{
    /// <summary>
    /// Work a task runs on its behalf (a Run's sub-activity).
    /// </summary>
    public interface ITaskActivity
    {
        void Execute(ITask spawningTask, IExecutionContext context);
    }

    /// <summary>
    /// The If of a Conditional or While.
    /// </summary>
    public interface IExecutionCondition
    {
        bool IsTrue(IExecutionContext outerContext);
    }

    /// <summary>
    /// An expression evaluated in a context, such as the In of a ForEach.
    /// </summary>
    public interface IContextExpression
    {
        object Evaluate(IExecutionContext context);
    }

    /// <summary>
    /// A context keeping the contexts derived from it, keyed by task or index.
    /// </summary>
    public interface ITaskContextDerivation
    {
        IDictionary<object, IExecutionContext> DerivedTaskContexts { get; }

        IExecutionContext FindTaskExecutionContext(object key);
    }

    [Serializable]
    public abstract class TaskActivity : PersistentItem, ITaskActivity
    {
        public void Execute(ITask spawningTask, IExecutionContext context)
        {
            context.CheckIfSuspendOrAbort();
            ExecuteActivity(spawningTask, context);
        }

        /// <summary>
        /// Executes the activity - this method is what is overridden by derived task activities.
        /// </summary>
        protected abstract void ExecuteActivity(ITask spawningTask, IExecutionContext context);
    }

    /// <summary>
    /// An activity that runs as one step, with no sub-activities.
    /// </summary>
    [Serializable]
    public abstract class AtomicTaskActivity : TaskActivity
    {
    }

    /// <summary>
    /// Thrown out of a task whose execution failed, naming the task and its context.
    /// </summary>
    public class TaskException : ApplicationException
    {
        public TaskException(ITask task, IExecutionContext context, string message, Exception innerException)
            : base(message, innerException)
        {
            Task = task;
            Context = context;
        }

        public ITask Task { get; private set; }

        public IExecutionContext Context { get; private set; }
    }
}
