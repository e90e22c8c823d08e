/*
 * Runs a list of child tasks as one task, either one after another or in parallel, each child in
 * its own scope nested under the parent scope. The child list lives in an ExecutableTaskContainer,
 * and SubTasks only forwards to it. When the context is an enumerable, the whole run is handed to
 * the container instead of being run here. Children that derive from ExecutableTaskBase get this
 * task as their parent when they are added through the constructor or AddSubTask.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;
using System.Threading.Tasks;
using System.Collections;

namespace GALDALOR.BRIX.TaskExecution.ExecutionModel
{
	public class CompositeExecutableTask : ExecutableTaskBase, ICompositeExecutableTask
	{
		public CompositeExecutableTask()
		{
			TaskContainer = new ExecutableTaskContainer();
			RunSequentially = true;
			SubTasks = new List<IExecutableTask>();
		}

		/// <summary>
		/// The array is copied into a new list. Only children deriving from ExecutableTaskBase get
		/// the parent link.
		/// </summary>
		public CompositeExecutableTask(params IExecutableTask[] subTasks)
		{
			TaskContainer = new ExecutableTaskContainer();
			RunSequentially = true;
			SubTasks = new List<IExecutableTask>(subTasks);
			foreach (var subTask in SubTasks)
			{
				var t = subTask as ExecutableTaskBase;
				if (t != null) t.ParentExecutableTask = this;
			}
		}

		/// <summary>
		/// To provide a meaningful (non-zero) initial estimated duration for composite tasks,
		/// we calculate the total duration by summing the estimated durations for all the sub tasks.
		/// We assume, that the lowest-level tasks are single instance task.
		/// </summary>
		/// <returns></returns>
		public override double GetEstimatedDuration()
		{
			double totalDuration = 0.0d;
			foreach (var task in SubTasks)
			{
				// A child that does not derive from ExecutableTaskBase counts as 1.0. For example,
				// children estimating 2.0 and 3.0 plus one other child give 6.0. An empty list
				// gives 0.0.
				if (task is ExecutableTaskBase)
				{
					totalDuration += ((ExecutableTaskBase)task).GetEstimatedDuration();
				}
				else
				{
					totalDuration += 1.0d;
				}
			}
			return totalDuration;
		}


		public void AddSubTask(IExecutableTask task)
		{
			// A task that is already in the list, by Equals, is ignored, so no child is added
			// twice.
			if (!SubTasks.Contains(task))
			{
				SubTasks.Add(task);
				var t = task as ExecutableTaskBase;
				if (t != null) t.ParentExecutableTask = this;
			}
		}

		public void RemoveSubTask(IExecutableTask task)
		{
			if (SubTasks.Contains(task))
			{
				SubTasks.Remove(task);
			}
		}

		public bool RunSequentially { get; set; }

		protected override void ExecuteTask(IScope scope, object context)
		{
			// Any IEnumerable context takes this path, including a string.
			if (context is System.Collections.IEnumerable)
			{
				ExecuteTask(scope, context as System.Collections.IEnumerable);
				return;
			}
			// Create a scope for each of subtask being executed
			var subtaskScopes = new List<IScope>();
			// All scopes are created before any child runs, so the scope at index i belongs to
			// SubTasks[i] in both branches.
			foreach (var t in SubTasks)
			{
				var sscope = scope.NestScope(t, context);
				subtaskScopes.Add(sscope);
			}

			if (RunSequentially)
			{
				int count = 0;
				foreach (var t in SubTasks)
				{
					var sscope = subtaskScopes[count];
					t.Execute(sscope, context);
					count++;
				}
			}
			else
			{
				Action<int> exeTask = i =>
				{
					var t = SubTasks[i];
					var sscope = subtaskScopes[i];
					t.Execute(sscope, context);
				};
				// Children run concurrently, and any exceptions they throw come back from
				// Parallel.For together in one AggregateException.
				Parallel.For(0, SubTasks.Count, exeTask);
			}
		}

		protected void ExecuteTask(IScope scope, IEnumerable context)
		{
			TaskContainer.Execute(scope, context, RunSequentially);
		}
		
		/// <summary>
		/// Reading and writing the list go through TaskContainer, so replacing SubTasks replaces
		/// the container's list.
		/// </summary>
		[XmlIgnore]
		public IList<IExecutableTask> SubTasks
		{
			get { return TaskContainer.Tasks; }
			set { TaskContainer.Tasks = value; }
		}

		public ExecutableTaskContainer TaskContainer { get; set; }

    }
}
