using System;
using System.Collections.Generic;
using System.Threading;
using Weldetec.TaskExecution;
using Xunit;

namespace Weldetec.TaskExecution.Tests
{
    public class TaskExecutionTests
    {
        public class Sum : Task
        {
            [System.Xml.Serialization.XmlIgnore] public Action<IExecutionContext> Before;
            protected override void ExecuteTask(IExecutionContext context)
            {
                base.ExecuteTask(context);
                if (Before != null) Before(context);
                context.SetProgressAndCompute(this, 0.5, "half");
                context["Sum"] = (double)context["A"] + (double)context["B"];
            }
        }

        public class Context : ParallelTaskExecutionContext
        {
            public IExecutionContext Derive(object index, object self) { return New(index, self); }
            public int DerivedCount { get { return DerivedTaskContexts.Count; } }
        }

        [Fact]
        public void TaskReadsOuterVariablesAndReportsProgress()
        {
            var root = new Context();
            root["A"] = 2.0;
            root["Sum"] = 0.0;
            var task = new Sum { Name = "sum" };
            var inner = root.Derive("item", task);
            inner["B"] = 3.0;
            var events = new List<string>();
            task.NotifyProgress((t, c, e, p, m) => events.Add(e + ":" + p), root);

            task.Execute(inner);

            Assert.Equal(5.0, root["Sum"]);
            Assert.False(root.HasVariable("B"));
            Assert.Same(root, inner.RootContext);
            Assert.Same(task, inner.This);
            Assert.Equal(1, root.DerivedCount);
            Assert.Equal(new[] { "TaskStarted:0", "TaskProgress:0.5", "TaskCompleted:1" }, events);
        }

        [Fact]
        public void AbortStopsTaskAndIsReported()
        {
            var root = new Context();
            root["A"] = 1.0;
            root["B"] = 1.0;
            var events = new List<ProgressEventType>();
            var task = new Sum();
            task.NotifyProgress((t, c, e, p, m) => events.Add(e), root);
            task.Before = c => { root.AbortTaskExecution(); c.CheckIfSuspendOrAbort(); };

            Assert.Throws<AbortedTaskExecutionException>(() => task.Execute(root.Derive(1, task)));
            Assert.False(root.HasVariable("Sum"));
            Assert.Equal(ProgressEventType.TaskAborted, events[events.Count - 1]);
            Assert.Throws<AbortedTaskExecutionException>(() => new Sum().Execute(root));
        }

        [Fact]
        public void FaultIsReportedAndRethrown()
        {
            var root = new BasicTaskExecutionContext();
            var events = new List<ProgressEventType>();
            var task = new Sum();
            task.NotifyProgress((t, c, e, p, m) => events.Add(e), root);
            Assert.Throws<NullReferenceException>(() => task.Execute(root));
            Assert.Equal(ProgressEventType.TaskFaulted, events[events.Count - 1]);
            Assert.False(root.IsExecuting);
        }

        [Fact]
        public void BreakpointSuspendsUntilResumed()
        {
            var root = new Context();
            root["A"] = 1.0;
            root["B"] = 2.0;
            var task = new Sum();
            var broke = new ManualResetEvent(false);
            task.NotifyProgress((t, c, e, p, m) => { if (e == ProgressEventType.TaskBreaked) broke.Set(); }, root);
            root.AddBreakpoint(task.Oid.ToString(), "B");

            var run = new Thread(() => task.Execute(root));
            run.Start();
            Assert.True(broke.WaitOne(5000));
            Assert.True(root.IsExecuting);
            Assert.False(root.HasVariable("Sum"));
            root.ResumeTaskExecution();
            Assert.True(run.Join(5000));
            Assert.Equal(3.0, root["Sum"]);
        }

        [Fact]
        public void ContextsAndTasksGoThroughXml()
        {
            var xml = new System.IO.StringWriter();
            new System.Xml.Serialization.XmlSerializer(typeof(Context)).Serialize(xml, new Context());
            var task = new Sum { Name = "n" };
            var text = new System.IO.StringWriter();
            new System.Xml.Serialization.XmlSerializer(typeof(Sum)).Serialize(text, task);
            var back = (Sum)new System.Xml.Serialization.XmlSerializer(typeof(Sum)).Deserialize(new System.IO.StringReader(text.ToString()));
            Assert.Equal(task.Oid, back.Oid);
            Assert.Equal("n", back.Name);
        }
    }
}
