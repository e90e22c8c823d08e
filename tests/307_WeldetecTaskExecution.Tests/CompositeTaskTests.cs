using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Weldetec.TaskExecution.Tests
{
    public class CompositeTaskTests
    {
        class Record : Task
        {
            public List<string> Log;
            public string Read;

            protected override void ExecuteTask(IExecutionContext context)
            {
                lock (Log) Log.Add(Name + (Read == null ? "" : "=" + context[Read]));
                System.Threading.Thread.Sleep(20);
            }
        }

        [Fact]
        public void SideBySideChildrenWaitForTheirDependencies()
        {
            var log = new List<string>();
            var first = new Record { Name = "first", Log = log };
            var second = new Record { Name = "second", Log = log };
            second.DependsOn(first);
            var run = new Run(second, first) { InSequence = false };

            run.Execute(new ParallelTaskExecutionContext());

            Assert.Equal(new[] { "first", "second" }, log);
            Assert.Same(run, second.ParentTask);
            Assert.Same(run, second.RootTask);
        }

        [Fact]
        public void ParallelForEachGivesEachItemItsOwnVariable()
        {
            var log = new List<string>();
            var context = new ParallelTaskExecutionContext();
            context["item"] = "outer";
            context["items"] = new[] { 1, 2, 3 };
            var loop = new ForEach { Var = "item", In = "items", InSequence = false, Do = new Record { Name = "do", Read = "item", Log = log } };

            loop.Execute(context);

            Assert.Equal(new[] { "do=1", "do=2", "do=3" }, log.OrderBy(s => s));
            Assert.Equal("outer", context["item"]);
        }
    }
}
