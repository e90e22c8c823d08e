/*
 * Adds typed tasks: the generic base checks that the untyped context is a TData and then runs the
 * typed ExecuteTask. It wraps each run in scope checks, state updates (started, faulted,
 * completed) and pre- and post-execute hooks. ConditionalTask uses this base to run either its
 * Then or its Else child, chosen by a predicate on the data, in a scope nested under its own.
 */
using System;

namespace GALDALOR.BRIX.TaskExecution.ExecutionModel
{
	public abstract class ExecutableTaskBase<TData> : ExecutableTaskBase, IExecutableTask<TData>
	{
		protected ExecutableTaskBase()
		{
		}

		/// <summary>
		/// Sealed, so subclasses implement only the typed overload. A context that is not a TData
		/// is logged and rejected with ArgumentException.
		/// </summary>
		protected sealed override void ExecuteTask(IScope scope, object context)
		{
			if (context is TData)
			{
				ExecuteTask(scope, (TData) context);
				return;
			}
			string typeMismatch = String.Format("Invalid context type {0} used with task type {1}. Expected context type is {2}",
				context.GetType().FullName, GetType().FullName, typeof(TData).FullName);
			Weldetec.TaskExecution.Log.Error(typeMismatch, this, Weldetec.TaskExecution.LogEventTypes.Workflow);
			throw new ArgumentException(typeMismatch);
		}

		protected abstract void ExecuteTask(IScope scope, TData data);

		public void Execute(TData data)
		{
			var scope = new Scope(data);
			Execute(scope, data);
		}

		public void Execute(IScope scope, TData context)
		{
			// A scope with no task is claimed by this task. A scope already owned by a different
			// task is refused.
			if (scope.Task == null)
			{
				scope.Task = this;
			}
			else if (scope.Task!=this)
			{
				string mismatch = "Invalid scope: Cannot execute task in the scope of another task";
				Weldetec.TaskExecution.Log.Error(mismatch, this, Weldetec.TaskExecution.LogEventTypes.Workflow);
				throw new InvalidOperationException(mismatch);
			}

			if (!scope.Context.Equals(context))
			{
				string mismatch = "Task context differs from the scope context";
				Weldetec.TaskExecution.Log.Error(mismatch, this, Weldetec.TaskExecution.LogEventTypes.Workflow);
				throw new ArgumentException(mismatch);
			}

			scope.State = TaskProgressEventType.TaskStarted;
			scope.Update();

			PreExecute(scope, context);

			// Scope.Current points to this scope only while ExecuteTask runs. The finally block
			// restores the parent scope even on failure.
			var parentScope = Scope.Current;
			Scope.Current = scope;
			try
			{
				ExecuteTask(scope, context);
			}
			catch (System.Threading.ThreadAbortException)
			{
				throw;
			}
			catch (ExecutableTaskAbortException)
			{
				throw;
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

			// Reached only if ExecuteTask did not throw, so a faulted run never reports
			// completion.
			PostExecute(scope, context);

			scope.State = TaskProgressEventType.TaskCompleted;
			scope.Update();

		}

		public System.Threading.Tasks.Task ExecuteAsync(IScope scope, TData context)
		{
			// The task starts on the default scheduler, and exceptions surface only through the
			// returned Task.
			var o = new System.Threading.Tasks.Task(() => Execute(scope,context));
			o.Start();
			return o;
		}

		public System.Threading.Tasks.Task ExecuteAsync(TData context)
		{
			var o = new System.Threading.Tasks.Task(() => Execute(context));
			o.Start();
			return o;
		}

		/// <summary>
		/// The true flag makes any call to this method a compile error.
		/// </summary>
		[Obsolete("Use ExecuteAsync instead", true)]
		public System.Threading.Tasks.Task Start(TData context)
		{
			var o = new System.Threading.Tasks.Task(() => Execute(context));
			o.Start();
			return o;
		}
	}


	public class ConditionalTask<TData> : ExecutableTaskBase<TData>
	{
		public ConditionalTask()
		{
			// Defaults to always true, so by default Then runs.
			If = (c) => true;
		}
		public Func<TData,bool> If { get; set; }
		public IExecutableTask<TData> Then { get; set; }
		public IExecutableTask<TData> Else { get; set; }

		protected override void ExecuteTask(IScope data, TData context)
		{
			// With a null predicate, neither branch runs.
			if (If == null) return;
			if (If(context))
			{
				if (Then != null)
				{
					Then.Execute(data.NestScope(Then, context), context);
				}
			}
			else 
			{
				if (Else != null)
				{
					Else.Execute(data.NestScope(Else,context), context);
				}
			}
		}

	}
}
