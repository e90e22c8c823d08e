/*
 * Runs each work item on the thread pool with its own CancellationTokenSource, kept in running
 * under sync while it runs. When the work ends, a continuation removes it and reports one outcome:
 * canceled, faulted or completed. Terminate cancels every source still registered and can wait for
 * the work to end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Runs each enqueued work item as a task; Terminate cancels those still running.
    /// </summary>
    public class BackgroundWorkerService : IBackgroundWorkerService
    {
        private readonly object sync = new object();
        private readonly Dictionary<Task, CancellationTokenSource> running = new Dictionary<Task, CancellationTokenSource>();

        public CancellationTokenSource Enqueue(Func<CancellationToken, object> work, Action<object> completed, Action canceled, Action<Exception> faulted)
        {
            var tokenSource = new CancellationTokenSource();
            var token = tokenSource.Token;
            // Because the token is passed to Task.Run, cancelling before the work starts makes the
            // task canceled without ever calling work.
            var task = Task.Run(() => work(token), token);
            lock (sync)
            {
                // The task is registered before the continuation is attached, so the removal
                // always follows this add.
                running[task] = tokenSource;
            }

            task.ContinueWith(t =>
            {
                lock (sync)
                {
                    running.Remove(t);
                }

                // Checking the token makes a requested cancellation win, even when the work then
                // returned normally or threw.
                if (t.IsCanceled || token.IsCancellationRequested)
                {
                    canceled?.Invoke();
                }
                else if (t.IsFaulted)
                {
                    // Only the first inner exception is passed on.
                    faulted?.Invoke(t.Exception.InnerException);
                }
                else
                {
                    completed?.Invoke(t.Result);
                }
            });
            // The returned source lets the caller cancel this one item.
            return tokenSource;
        }

        public void Terminate(bool waitForCompletion)
        {
            Task[] tasks;
            lock (sync)
            {
                // The snapshot and the cancelling both happen under the lock, so a task added
                // meanwhile is either in both or in neither.
                tasks = running.Keys.ToArray();
                foreach (var tokenSource in running.Values)
                {
                    tokenSource.Cancel();
                }
            }

            if (waitForCompletion)
            {
                try
                {
                    // Waits only for the work tasks, not their continuations, so callbacks can
                    // still run after this returns.
                    Task.WaitAll(tasks);
                }
                catch (AggregateException)
                {
                    // the work items report their own faults and cancellations
                }
            }
        }
    }
}
