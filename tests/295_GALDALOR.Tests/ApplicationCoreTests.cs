using System.Collections.Generic;
using System.Linq;
using Autofac;
using GALDALOR.Sesam.Commons.ApplicationCore;
using Xunit;

namespace GALDALOR.Sesam.Commons.ApplicationCore.Tests
{
    public class Saved { public string Name; }
    public class Closed { }
    public class Target { public Saved Message { get; set; } }

    public class ApplicationCoreTests
    {
        [Fact]
        public void EventAggregator_DeliversToSubscribersOfTheType_UntilUnsubscribed()
        {
            var aggregator = new EventAggregator();
            var received = new List<string>();
            var first = aggregator.Subscribe<Saved>(m => received.Add("1:" + m.Name));
            aggregator.Subscribe<Saved>(m => received.Add("2:" + m.Name));
            aggregator.Subscribe<Closed>(m => received.Add("closed"));

            aggregator.Publish(new Saved { Name = "a" });
            aggregator.Unsubscribe(first);
            aggregator.Publish(new Saved { Name = "b" });

            Assert.Equal(new[] { "1:a", "2:a", "2:b" }, received);
            Assert.Single(aggregator.GetSubscriptions<Saved>());
            Assert.DoesNotContain(first, aggregator.GetSubscriptions<Saved>());
            Assert.Empty(aggregator.GetSubscriptions<string>());
        }

        [Fact]
        public void ExtensionContainer_InjectsRegisteredInstances_OnlyAfterBuild()
        {
            var message = new Saved();
            var extensions = new ExtensionContainer(new ContainerBuilder().Build()).RegisterInstance(message);
            var before = new Target();
            extensions.InjectProperties(before);

            var after = new Target();
            extensions.Build().InjectProperties(after);

            Assert.Null(before.Message);
            Assert.Same(message, after.Message);
        }
    }
}
