/*
 * Tests for TaskExecutionService. Each test queues work as an IExecutableTask or an action, then
 * checks the activity's status, its progress, its callbacks and the announcements it makes.
 * DelegateTask wraps a lambda as a task. WaitUntil polls a condition for up to ten seconds and
 * then asserts it, so a timeout fails the test instead of hanging it. The abort tests set
 * NumberOfProcessors to 1 and keep the only processor busy with a gated first task, so the second
 * one stays queued.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using Xunit;

namespace GALDALOR.Sesam.Commons.ApplicationCore.Tests
{
    public class TaskExecutionServiceTests
    {
        private class DelegateTask : IExecutableTask
        {
            private readonly Action<IScope, object> body;
            public DelegateTask(Action<IScope, object> body) { this.body = body; }
            public void Execute(IScope scope, object context) { body(scope, context); }
        }

        /// <summary>
        /// Checks every 10 ms until the condition holds or ten seconds pass; the final assert
        /// reports the timeout as a failure.
        /// </summary>
        private static void WaitUntil(Func<bool> condition)
        {
            var end = DateTime.UtcNow.AddSeconds(10);
            while (!condition() && DateTime.UtcNow < end) Thread.Sleep(10);
            Assert.True(condition());
        }

        [Fact]
        public void QueuedTaskRunsAndCompletesWithItsContext()
        {
            var service = new TaskExecutionService();
            var context = new List<string>();
            object completedWith = null;
            // The task writes into the shared context and sets progress to 100, so both effects
            // can be checked after the run.
            var activity = service.ExecuteTask(null, new DelegateTask((s, c) => { ((List<string>)c).Add("ran"); s.Progress = 100; }),
                                               context, c => completedWith = c);
            service.WaitForAllActivitiesToStop();
            Assert.Equal(ActivityStatus.Completed, activity.Status);
            Assert.Equal(new[] { "ran" }, context);
            // The completion callback receives the same context object that was passed in.
            Assert.Same(context, completedWith);
            Assert.Equal(100, activity.Progress);
            Assert.Contains(activity, service.GetActivities());
        }

        [Fact]
        public void AnnouncesEachQueuedActivity()
        {
            var events = new EventAggregator();
            var added = new List<IActivity>();
            // Subscribing before the service exists ensures the ActivityAddedMessage cannot be
            // missed.
            events.Subscribe<ActivityAddedMessage>(m => added.Add(m.Activity));
            var service = new TaskExecutionService(events);

            var activity = service.ExecuteAction<object>(null, (s, c) => { });
            service.WaitForAllActivitiesToStop();

            Assert.Same(activity, added.Single());
        }

        [Fact]
        public void ReportsEachStatusChange()
        {
            var service = new TaskExecutionService();
            var statuses = new List<ActivityStatus>();
            service.ExecuteAction<object>(null, (s, c) => { }, progressNotification: a => statuses.Add(a.Status));
            service.WaitForAllActivitiesToStop();
            // The observed statuses must be exactly these three, in this order.
            Assert.Equal(new[] { ActivityStatus.Starting, ActivityStatus.InProgress, ActivityStatus.Completed }, statuses.ToArray());
        }

        [Fact]
        public void AbortStopsRunningAndQueuedActivities()
        {
            var service = new TaskExecutionService { NumberOfProcessors = 1 };
            var aborted = 0;
            var secondRan = false;
            // The first holds the processor until the queued one has been aborted, or the processor could start it first.
            var gate = new ManualResetEventSlim();
            // The loop ends only through CheckIfSuspendOrAbort after the abort request; without
            // that call the first task would never stop.
            var first = service.ExecuteTask(null, new DelegateTask((s, c) => { gate.Wait(); while (true) { s.CheckIfSuspendOrAbort(); Thread.Sleep(5); } }),
                                            null, abortedAction: () => Interlocked.Increment(ref aborted));
            var second = service.ExecuteTask(null, new DelegateTask((s, c) => secondRan = true), null,
                                             abortedAction: () => Interlocked.Increment(ref aborted));
            WaitUntil(() => first.Status == ActivityStatus.InProgress);
            // With a single processor taken by the first task, the second must still be waiting.
            Assert.Equal(ActivityStatus.Queued, second.Status);

            // Not awaited here; the WaitUntil calls below observe the result.
            service.AbortRunningActivitiesAsync();
            WaitUntil(() => second.IsStopped());
            // The gate is released only after the second task has been aborted, so the first can
            // then reach its abort check.
            gate.Set();
            WaitUntil(() => first.IsStopped());
            Assert.Equal(ActivityStatus.Aborted, first.Status);
            Assert.Equal(ActivityStatus.Aborted, second.Status);
            Assert.False(secondRan);
            // Each task's aborted handler ran once, giving 2.
            WaitUntil(() => aborted == 2);
        }

        [Fact]
        public void AbortCanBeAwaitedAndReportsAFailingAbortHandler()
        {
            var service = new TaskExecutionService { NumberOfProcessors = 1 };
            var gate = new ManualResetEventSlim();
            var first = service.ExecuteTask(null, new DelegateTask((s, c) => { gate.Wait(); s.CheckIfSuspendOrAbort(); }), null);
            var second = service.ExecuteTask(null, new DelegateTask((s, c) => { }), null,
                                             abortedAction: () => { throw new InvalidOperationException("abort failed"); });
            WaitUntil(() => first.Status == ActivityStatus.InProgress);

            // Wait wraps the handler's exception in an AggregateException, whose inner exception
            // carries the handler's message.
            var error = Assert.Throws<AggregateException>(() => service.AbortRunningActivitiesAsync().Wait());
            Assert.Equal("abort failed", error.InnerException.Message);
            // Even though its abort handler throws, the second activity is still marked Aborted.
            Assert.Equal(ActivityStatus.Aborted, second.Status);
            gate.Set();
            WaitUntil(() => first.IsStopped());
        }

        [Fact]
        public void FailingTaskFaultsWithItsException()
        {
            var service = new TaskExecutionService();
            FaultedEventArgs fault = null;
            var activity = service.ExecuteTask(null, new DelegateTask((s, c) => { throw new InvalidOperationException("bad input"); }),
                                               null, faultedAction: e => fault = e);
            service.WaitForAllActivitiesToStop();
            Assert.Equal(ActivityStatus.Faulted, activity.Status);
            Assert.IsType<InvalidOperationException>(fault.Exception);
            // DisplayableMessage is the thrown exception's message.
            Assert.Equal("bad input", fault.DisplayableMessage);
        }
    }
}
