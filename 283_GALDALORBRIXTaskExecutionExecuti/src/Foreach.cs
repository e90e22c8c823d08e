using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.BRIX.TaskExecution.Threading;

namespace GALDALOR.BRIX.TaskExecution.ExecutionModel
{
    /// <summary>
    /// A task which iterates over a collection, and runs a task for each item in the collection.
    /// </summary>
    /// <typeparam name="TData">The type of data on which the iterated task works.</typeparam>
    public class Foreach<TData, TIteration> : ExecutableTaskBase<TData>
    {
        /// <summary>
        /// Constructs a Foreach task which will run each iteration sequentially by default. The implicit 
        /// type parameter on this constructor is <c>TIteration</c>.
        /// </summary>
        public Foreach()
        {
            RunSequentially = true;
        }

        /// <summary>
        /// Whether or not to run each iteration sequentially or not. If false, then
        /// they will be run in parallel.
        /// </summary>
        public bool RunSequentially { get; set; }

        /// <summary>
        /// This function specifies what collection will be iterated.
        /// </summary>
        public Func<TData, IEnumerable<TIteration>> In { get; set; }

        /// <summary>
        /// This function will be called after all iterations are completed.
        /// </summary>
        public Action<TData, IEnumerable<TIteration>> Finally { get; set; }

        /// <summary>
        /// This task will be executed for each iteration in the list.
        /// </summary>
        public IExecutableTask<TIteration> Do { get; set; }

        /// <summary>
        /// Executes the Foreach task.
        /// </summary>
        /// <param name="scope">The task hierarchy scope.</param>
        /// <param name="data">The data on which to operate.</param>
        protected override void ExecuteTask(IScope scope, TData data)
        {
            // With no collection selector the task completes without running Do or Finally.
            if (In == null)
            {
                return;
            }

            // The collection comes from the task data passed in, not from scope.Context.
            var iterations = In(data); // don't use the scope's context in this case.

            if (RunSequentially)
            {
                // sequential iteration across all items in the collection...
                foreach (var iteration in iterations)
                {
                    // Each item gets its own nested scope, created just before that item runs.
                    var subscope = scope.NestScope(Do, iteration);
                    Do.Execute(subscope, iteration);
                }
            }
            else
            {
                // Parallel task execution. Parallel.ForEach doesn't guarantee
                // execution order, so results will be processed out-of-order.

                var subscopes = iterations.Select(d => scope.NestScope(Do, d));
                // This is the thread-pool helper from the Threading namespace. It copies the
                // sequence to an array, so every nested scope is created before any iteration
                // runs.
                Parallel.ForEach(subscopes, s =>
                {
                    // The nested scope's Context carries the item it was created for.
                    Do.Execute(s, s.Context);
                });
            }

            // Run a task when complete:
            if (Finally != null)
            {
                // Finally receives the same sequence that In returned. A lazy sequence is
                // enumerated again here.
                Finally(data, iterations);
            }
        }
    }
}
