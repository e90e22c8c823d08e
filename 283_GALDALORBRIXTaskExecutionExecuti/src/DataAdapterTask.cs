using System;
using System.Diagnostics;

namespace GALDALOR.BRIX.TaskExecution.ExecutionModel
{
	public class DataAdapterTask : ExecutableTaskBase
	{
		public DataAdapterTask()
		{
			
		}

		/// <summary>
		/// Converts the incoming data, runs the sub task on the result in a nested scope, then
		/// passes both the original and the converted data to OutputConverter so results can be
		/// copied back.
		/// </summary>
		protected override void ExecuteTask(IScope scope, object data)
		{
            if (SubTask == null)
            {
                // Both checks run before anything else, so a misconfigured adapter fails without
                // calling any converter or running the sub task.
                string msg = string.Format("Sub task not set");
                Trace.TraceError(msg);
                throw new InvalidOperationException(msg);
            }

            if (InputConverter == null)
            {
                string msg = string.Format("Input converter not set");
                Trace.TraceError(msg);
                throw new InvalidOperationException(msg);
            }

            // Pass the data through the input converter
            object processedData = InputConverter(data);
            // Execute the subtask in a new scope.
			IScope subScope = scope.NestScope(SubTask, processedData);
            SubTask.Execute(subScope, processedData);

            // Finally pass the sub-task output data (if any) through the output converter (if any)
            if (OutputConverter != null)
            {
                OutputConverter(data, processedData);
            }
        }

        public IExecutableTask SubTask { get; set; }
        public Func<object, object> InputConverter { get; set; }
        public Action<object, object> OutputConverter { get; set; }
    }

	/// <summary>
	/// Typed form of the adapter: the parent data type is checked by the base class and the sub
	/// task must accept TData.
	/// </summary>
	public class DataAdapterTask<TParentData, TData> : ExecutableTaskBase<TParentData>
	{
		public DataAdapterTask()
		{

		}

		protected override void ExecuteTask(IScope scope, TParentData data)
		{
			if (SubTask == null)
			{
				string msg = string.Format("Sub task not set");
				Trace.TraceError(msg);
				throw new InvalidOperationException(msg);
			}

			if (InputConverter == null)
			{
				string msg = string.Format("Input converter not set");
				Trace.TraceError(msg);
				throw new InvalidOperationException(msg);
			}

			// Pass the data through the input converter
			TData processedData = InputConverter(data);
			// Execute the subtask in a new scope.
			IScope subScope = scope.NestScope(SubTask, processedData);
			SubTask.Execute(subScope, processedData);

			// Finally pass the sub-task output data (if any) through the output converter (if any)
			if (OutputConverter != null)
			{
				OutputConverter(data, processedData);
			}
		}

		public IExecutableTask<TData> SubTask { get; set; }
		public Func<TParentData, TData> InputConverter { get; set; }
		public Action<TParentData, TData> OutputConverter { get; set; }
	}
}
