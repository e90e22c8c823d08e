using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GALDALOR.Commons.ModelCore;
using Xunit;

namespace GALDALORCommonsModelCore.Tests
{
    public class ChangeNotificationServiceTests
    {
        private class Source : IChangeable
        {
            public readonly List<IUpdatable> Dependents = new List<IUpdatable>();
            public IEnumerable<IUpdatable> GetDependents() => Dependents;
        }

        private class Target : Source, IUpdatable
        {
            public int Invalidated;
            public readonly List<List<IChangeable>> Updates = new List<List<IChangeable>>();
            public bool Throw;
            public void Invalidate() => Invalidated++;
            public void Update(IEnumerable<IChangeable> sources, CancellationToken cancellationToken)
            {
                Updates.Add(sources.ToList());
                if (Throw) throw new InvalidOperationException();
            }
        }

        [Fact]
        public void QueuedRequestsForOneTargetMergeIntoOneUpdate()
        {
            var service = new ChangeNotificationService { NotificationDelay = 10 };
            var first = new Source();
            var second = new Source();
            var target = new Target();
            service.RegisterDependency(target, typeof(Source), s => s != target);
            service.Suspend();
            service.RequestUpdate(first);
            service.RequestUpdate(second);
            Assert.Equal(2, target.Invalidated);
            Assert.False(service.WaitOnUpdate(50));
            service.Resume();
            Assert.True(service.WaitOnUpdate(5000));
            var update = Assert.Single(target.Updates);
            Assert.Equal(new IChangeable[] { first, second }.OrderBy(x => x.GetHashCode()), update.OrderBy(x => x.GetHashCode()));
            service.Stop();
            Assert.Equal(NotificationWorkerState.Inactive, service.State);
        }

        [Fact]
        public void IndirectDependentsUpdateInOrderInSyncMode()
        {
            var service = new ChangeNotificationService { SyncUpdate = true };
            var source = new Source();
            var middle = new Target { Throw = true };
            var last = new Target();
            source.Dependents.Add(middle);
            middle.Dependents.Add(last);
            service.RequestUpdate(source);
            Assert.Single(middle.Updates);
            Assert.Same(source, Assert.Single(Assert.Single(last.Updates)));
            service.RegisterDependency(last, typeof(Source), s => true);
            Assert.Throws<InvalidOperationException>(() => service.RegisterDependency(last, typeof(Source), s => true));
            service.Stop();
        }
    }
}
