/*
 * Funnels messages from any thread into one background consumer. RequestNotifications queues
 * messages under a lock and pulses; Run waits on the same monitor, waits NotificationDelay once
 * per batch, then drains the queue one message at a time outside the lock. The sync object guards
 * queue, State and busy, and every change to them pulses waiters, which is how WaitOnUpdate, Run
 * and StopAsync wake one another. Nothing is processed until Start is called.
 */
namespace GALDALOR.Commons.ModelCore
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Processes requested notifications on a background task. A request is first invalidated, then
    /// queued; an equal request already queued is merged into it (when the message is
    /// <see cref="IMergeable{T}"/>) and moved to the back. After the first request the worker waits
    /// <see cref="NotificationDelay"/> milliseconds so that bursts of requests are processed together.
    /// </summary>
    public class NotificationWorker<T> where T : class
    {
        /// <summary>
        /// Receives the cancellation token, so a long message can end early when StopAsync cancels.
        /// </summary>
        private readonly Action<T, CancellationToken> process;
        private readonly Action<T, Exception> error;
        private readonly Action<T> invalidate;
        /// <summary>
        /// A linked list lets a duplicate be taken out of the middle and the message appended at
        /// the back. Finding the duplicate is still a linear search by Equals.
        /// </summary>
        private readonly LinkedList<T> queue = new LinkedList<T>();
        private readonly object sync = new object();
        private CancellationTokenSource cancellation;
        private Task worker;
        /// <summary>
        /// True from when Run takes a batch until it finds the queue empty, is suspended or is
        /// cancelled. This lets WaitOnUpdate treat a message in progress, already off the queue, as
        /// still pending.
        /// </summary>
        private bool busy;

        /// <param name="process">Processes one message.</param>
        /// <param name="error">Receives a message whose processing threw; may be null.</param>
        /// <param name="invalidate">Called for each message when it is requested; may be null.</param>
        /// <param name="notificationDelay">Milliseconds to wait before processing queued messages.</param>
        public NotificationWorker(Action<T, CancellationToken> process, Action<T, Exception> error, Action<T> invalidate, int notificationDelay)
        {
            this.process = process;
            this.error = error;
            this.invalidate = invalidate;
            NotificationDelay = notificationDelay;
        }

        public int NotificationDelay { get; set; }

        public NotificationWorkerState State { get; private set; }

        public void Start()
        {
            lock (sync)
            {
                // Only an Inactive worker starts. While Stopping, Start does nothing until the
                // stop continuation sets Inactive.
                if (State != NotificationWorkerState.Inactive)
                {
                    return;
                }

                State = NotificationWorkerState.Active;
                cancellation = new CancellationTokenSource();
                var token = cancellation.Token;
                // LongRunning asks for a dedicated thread, because Run blocks in Monitor.Wait for
                // its whole life.
                worker = Task.Factory.StartNew(() => Run(token), TaskCreationOptions.LongRunning);
            }
        }

        public void Stop()
        {
            // Blocks until Run has returned, so it must not be called from process: the wait would
            // include the very task that is running it.
            StopAsync().Wait();
        }

        /// <summary>
        /// Cancels the message in progress and ends the worker; messages still queued are kept for the next Start.
        /// </summary>
        public Task StopAsync()
        {
            Task running;
            lock (sync)
            {
                if (State == NotificationWorkerState.Inactive || State == NotificationWorkerState.Stopping)
                {
                    // If already stopping, this returns the continuation from the earlier call; if
                    // never started, it returns a completed task.
                    return worker ?? Task.FromResult(0);
                }

                State = NotificationWorkerState.Stopping;
                // Cancel cuts the delay wait short, and PulseAll wakes Run from Monitor.Wait so it
                // rechecks the token.
                cancellation.Cancel();
                Monitor.PulseAll(sync);
                running = worker;
            }

            // State becomes Inactive only after Run has returned, so Start cannot launch a second
            // worker while the first is still inside process.
            worker = running.ContinueWith(t =>
            {
                lock (sync)
                {
                    State = NotificationWorkerState.Inactive;
                    Monitor.PulseAll(sync);
                }
            });
            return worker;
        }

        public void Suspend()
        {
            lock (sync)
            {
                if (State == NotificationWorkerState.Active)
                {
                    // Only an Active worker suspends. Run finishes the message in hand, then waits
                    // with the queue kept.
                    State = NotificationWorkerState.Suspended;
                }
            }
        }

        public void Resume()
        {
            lock (sync)
            {
                if (State == NotificationWorkerState.Suspended)
                {
                    State = NotificationWorkerState.Active;
                    Monitor.PulseAll(sync);
                }
            }
        }

        /// <summary>
        /// Waits until every queued message has been processed. Returns false on timeout, or at once
        /// when the worker is not active and messages are left.
        /// </summary>
        public bool WaitOnUpdate(int timeoutMilliseconds = -1)
        {
            var watch = Stopwatch.StartNew();
            lock (sync)
            {
                while (queue.Count > 0 || busy)
                {
                    // While suspended or stopped nothing drains the queue, so waiting could not
                    // end; a Suspended worker makes this return false at once.
                    if (State != NotificationWorkerState.Active)
                    {
                        return false;
                    }

                    int remaining = Timeout.Infinite;
                    if (timeoutMilliseconds >= 0)
                    {
                        // For example, with a timeout of 500 ms and 320 ms already gone, the next
                        // wait lasts at most 180 ms. The remainder is recomputed after every
                        // wakeup.
                        remaining = timeoutMilliseconds - (int)watch.ElapsedMilliseconds;
                        if (remaining <= 0)
                        {
                            return false;
                        }
                    }

                    // Wakes on each pulse (new request, batch end, state change) or on timeout,
                    // then the loop rechecks.
                    Monitor.Wait(sync, remaining);
                }

                return true;
            }
        }

        public void RequestNotification(T message)
        {
            RequestNotifications(new[] { message });
        }

        public void RequestNotifications(IEnumerable<T> messages)
        {
            foreach (var message in messages)
            {
                if (invalidate != null)
                {
                    // Runs on the caller's thread, outside the lock and before queuing, so it
                    // never blocks the worker.
                    invalidate(message);
                }

                lock (sync)
                {
                    // Find compares by Equals, so an equal but distinct message counts as a
                    // duplicate. For example, queue [A, B] plus a request equal to A gives [B,
                    // A'], with A merged into A'.
                    var match = queue.Find(message);
                    if (match != null)
                    {
                        queue.Remove(match);
                        var mergeable = message as IMergeable<T>;
                        // The same instance requested again is only moved to the back, never
                        // merged with itself.
                        if (mergeable != null && !ReferenceEquals(message, match.Value))
                        {
                            mergeable.Merge(match.Value);
                        }
                    }

                    queue.AddLast(message);
                    Monitor.PulseAll(sync);
                }
            }
        }

        private void Run(CancellationToken token)
        {
            while (true)
            {
                lock (sync)
                {
                    while (!token.IsCancellationRequested && (queue.Count == 0 || State == NotificationWorkerState.Suspended))
                    {
                        Monitor.Wait(sync);
                    }

                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    // Set before the delay, so WaitOnUpdate keeps waiting through both the delay
                    // and the processing.
                    busy = true;
                }

                if (NotificationDelay > 0)
                {
                    // Waits on the cancellation handle so that a stop ends the delay at once.
                    // Requests arriving meanwhile join this batch.
                    token.WaitHandle.WaitOne(NotificationDelay);
                }

                while (true)
                {
                    T message;
                    lock (sync)
                    {
                        // Messages queued during processing extend this batch without another
                        // delay.
                        if (token.IsCancellationRequested || State == NotificationWorkerState.Suspended || queue.Count == 0)
                        {
                            // Clears busy and pulses so WaitOnUpdate can see the batch has ended.
                            busy = false;
                            Monitor.PulseAll(sync);
                            break;
                        }

                        message = queue.First.Value;
                        queue.RemoveFirst();
                    }

                    try
                    {
                        // Runs outside the lock, so requests can queue while a message is
                        // processed.
                        process(message, token);
                    }
                    catch (Exception exception)
                    {
                        // Exceptions, including cancellation thrown by process, never end the
                        // worker. With no error callback they are simply dropped.
                        if (error != null)
                        {
                            error(message, exception);
                        }
                    }
                }
            }
        }
    }
}
