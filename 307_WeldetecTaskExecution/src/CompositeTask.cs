using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Weldetec.TaskExecution
{
    /// <summary>
    /// A task holding child tasks.
    /// </summary>
    public interface ICompositeTask : ITask
    {
        IList<ITask> Items { get; }

        /// <summary>
        /// The child tasks; the same list as Items.
        /// </summary>
        IList<ITask> Tasks { get; }

        void Add(ITask task);

        void AddTask(ITask task);

        /// <summary>
        /// Adds the task as a child and links it to this parent; levels above 1 also link the
        /// task's own sub-tasks (Do, If, Then, Else, children) to it, that many levels down.
        /// </summary>
        void AddTask(ITask task, int parentLinkLevels);
    }

    /// <summary>
    /// Runs its children one after the other (InSequence) or side by side; in the side-by-side
    /// case a child waits for the children it depends on.
    /// </summary>
    [Serializable]
    public abstract class CompositeTask : Task, ICompositeTask
    {
        readonly List<ITask> _items = new List<ITask>();

        public IList<ITask> Items
        {
            get { return _items; }
        }

        public IList<ITask> Tasks
        {
            get { return _items; }
        }

        public virtual bool InSequence { get; set; } = true;

        public void Add(ITask task)
        {
            _items.Add(task);
        }

        public void AddTask(ITask task)
        {
            AddTask(task, 1);
        }

        public void AddTask(ITask task, int parentLinkLevels)
        {
            _items.Add(task);
            LinkParent(task, this, parentLinkLevels);
        }

        static void LinkParent(ITask task, ITask parent, int levels)
        {
            var t = task as Task;
            if (t == null || levels < 1) return;
            t.ParentTask = parent;
            foreach (var sub in t.SubTasks())
                LinkParent(sub, t, levels - 1);
        }

        internal override IEnumerable<ITask> SubTasks()
        {
            return _items;
        }

        /// <summary>
        /// Runs the task in the context derived for it from the given one (its own scope, whose
        /// outer context is the given one); a context that derives none runs it directly.
        /// </summary>
        protected static void ExecuteInOwnContext(ITask task, IExecutionContext context)
        {
            var derivation = context as ParallelTaskExecutionContext;
            task.Execute(derivation == null ? context : derivation.New(task, task));
        }

        /// <summary>
        /// Runs the children, each in its own context derived from the given one.
        /// </summary>
        protected void ExecuteChildren(IExecutionContext context)
        {
            if (InSequence)
            {
                foreach (var task in _items.ToArray())
                    ExecuteInOwnContext(task, context);
                return;
            }
            var pending = _items.ToList();
            var done = new HashSet<ITask>();
            while (pending.Count > 0)
            {
                var ready = pending.Where(t => !(t is Task) || ((Task)t).Dependencies.All(d => done.Contains(d) || !pending.Contains(d) && !_items.Contains(d))).ToList();
                if (ready.Count == 0)
                    throw new TaskException(this, context, "Child tasks of " + Name + " depend on each other in a circle", null);
                System.Threading.Tasks.Parallel.ForEach(ready, t => ExecuteInOwnContext(t, context));
                foreach (var t in ready)
                {
                    done.Add(t);
                    pending.Remove(t);
                }
            }
        }
    }

    /// <summary>
    /// The common composite task: runs its sub-activity, if any, and then its children, in the
    /// context derived for it if one was, else in the context it is run in.
    /// </summary>
    [Serializable]
    public class Run : CompositeTask
    {
        public Run()
        {
        }

        public Run(string name)
        {
            Name = name;
        }

        /// <summary>
        /// A run of the given tasks, linked to it as their parent.
        /// </summary>
        public Run(params ITask[] tasks)
        {
            foreach (var task in tasks) AddTask(task);
        }

        public ITaskActivity Activity { get; set; }

        protected override void ExecuteTask(IExecutionContext context)
        {
            var taskContext = GetTaskExecutionContext(this, context);
            if (Activity != null) Activity.Execute(this, taskContext);
            ExecuteChildren(taskContext);
        }
    }

    /// <summary>
    /// Runs the activity it was made for.
    /// </summary>
    [Serializable]
    public class RunActivity : Run
    {
        public RunActivity()
        {
        }

        public RunActivity(ITaskActivity activity)
        {
            Activity = activity;
        }
    }

    /// <summary>
    /// Runs Then when If holds, else Else.
    /// </summary>
    [Serializable]
    public class Conditional : Run
    {
        public IExecutionCondition If { get; set; }

        public ITask Then { get; set; }

        public ITask Else { get; set; }

        internal override IEnumerable<ITask> SubTasks()
        {
            return new[] { If as ITask, Then, Else }.Where(t => t != null).Concat(base.SubTasks());
        }

        protected override void ExecuteTask(IExecutionContext context)
        {
            var taskContext = GetTaskExecutionContext(this, context);
            var branch = If.IsTrue(taskContext) ? Then : Else;
            if (branch != null) ExecuteInOwnContext(branch, taskContext);
        }
    }

    /// <summary>
    /// Runs Do and then the children once for each item of In, with the item in the variable Var.
    /// In is an expression, the name of a variable or the items themselves.
    /// </summary>
    [Serializable]
    public class ForEach : Run
    {
        public string Var { get; set; }

        public object In { get; set; }

        public ITask Do { get; set; }

        internal override IEnumerable<ITask> SubTasks()
        {
            return new[] { In as ITask, Do }.Where(t => t != null).Concat(base.SubTasks());
        }

        protected override void ExecuteTask(IExecutionContext context)
        {
            var taskContext = GetTaskExecutionContext(this, context);
            object items = In;
            if (In is IContextExpression) items = ((IContextExpression)In).Evaluate(taskContext);
            else if (In is string) items = taskContext[(string)In];
            var list = items is IEnumerable ? ((IEnumerable)items).Cast<object>().ToList() : new List<object>();

            if (InSequence)
                for (var i = 0; i < list.Count; i++) _RunItem(taskContext, i, list[i]);
            else
                System.Threading.Tasks.Parallel.For(0, list.Count, i => _RunItem(taskContext, i, list[i]));
        }

        /// <summary>
        /// Runs Do and the children for one item, in a context derived for the item that holds
        /// Var; a context that derives none gets Var set itself.
        /// </summary>
        void _RunItem(IExecutionContext context, int index, object item)
        {
            var derivation = context as ParallelTaskExecutionContext;
            var itemContext = derivation == null ? context : derivation.New(new KeyValuePair<ITask, int>(this, index), item);
            var variable = derivation == null ? null : itemContext.Variables.FirstOrDefault(v => v.Name == Var);
            if (derivation == null) itemContext[Var] = item;
            else if (variable != null) variable.Value = item;
            else itemContext.Variables.Add(new ContextVariable(Var, item));
            if (Do != null) ExecuteInOwnContext(Do, itemContext);
            ExecuteChildren(itemContext);
        }
    }

    /// <summary>
    /// Runs Do and then the children as long as If holds.
    /// </summary>
    [Serializable]
    public class While : Run
    {
        public IExecutionCondition If { get; set; }

        public ITask Do { get; set; }

        internal override IEnumerable<ITask> SubTasks()
        {
            return new[] { If as ITask, Do }.Where(t => t != null).Concat(base.SubTasks());
        }

        protected override void ExecuteTask(IExecutionContext context)
        {
            var taskContext = GetTaskExecutionContext(this, context);
            while (If.IsTrue(taskContext))
            {
                taskContext.CheckIfSuspendOrAbort();
                if (Do != null) ExecuteInOwnContext(Do, taskContext);
                ExecuteChildren(taskContext);
            }
        }
    }
}
