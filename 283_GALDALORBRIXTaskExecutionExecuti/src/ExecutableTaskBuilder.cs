using System;

namespace GALDALOR.BRIX.TaskExecution.ExecutionModel
{
	public abstract class ExecutableTaskBuilder : ExecutableTaskBase
	{
        // Locking of internal data due to Weldetec's thread handling of tasks
        private object _lock = new object();

		protected ExecutableTaskBuilder()
		{
		}

		private IExecutableTask _task;

		/// <summary>
		/// The built task is cached for the life of this instance, so BuildTask sees only the data
		/// from the first run, and later runs with other data reuse that tree.
		/// </summary>
		protected sealed override void ExecuteTask(IScope scope, object context)
		{
            // Lazy build with double-check lock
            if (_task == null)
            {
                // Protect the execution
                lock (_lock)
                {
                    // Now that we are locked, double-check that another thread hasn't 
                    // already created the task.
                    if (_task == null)
                    {
                        // If BuildTask returns null nothing is cached, so the next run calls
                        // BuildTask again.
                        _task = BuildTask(context);
                    }
                }
            }
            if (_task != null)
            {
                // Note that we do NOT nest the context in a new scope; and we pass current scope
                _task.Execute(scope, context);
            } 
		}
		protected abstract IExecutableTask BuildTask(object data);
	}

	public abstract class ExecutableTaskBuilder<TData> : ExecutableTaskBase<TData>
	{
        // Locking of internal data due to Weldetec's thread handling of tasks
        private object _lock = new object();

        private IExecutableTask<TData> _task;

		protected ExecutableTaskBuilder()
		{
		}

		protected sealed override void ExecuteTask(IScope scope, TData context)
		{
            // Lazy build with double-check lock
            if (_task == null)
            {
                // Protect the execution
                lock (_lock)
                {
                    // Now that we are locked, double-check that another thread hasn't 
                    // already created the task.
                    if (_task == null)
                    {
                        _task = BuildTask(context);
                    }
                }
            }
            if (_task != null)
            {
                // Context is the same, but we build a new scope
                _task.Execute(scope.NestScope(_task, context), context);
            } 
		}
		protected abstract IExecutableTask<TData> BuildTask(TData data);
	}
}
