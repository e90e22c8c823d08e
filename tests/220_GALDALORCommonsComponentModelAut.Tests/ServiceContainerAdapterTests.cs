/*
 * Checks the Autofac service container adapter, both through a small bootstrapper and directly.
 * The bootstrapper overrides the hooks that create the adapter, make the registrations and keep
 * ServiceContainer.Current; the tests take the facade from that after Run. The tests cover the
 * lifetime options: one shared instance, a new instance per resolve, and one instance per tagged
 * lifetime scope that is disposed when its tag is released. They also check that
 * RegisterTypeIfMissing keeps an existing registration.
 */
using System;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.ComponentModel.Autofac;
using Xunit;

namespace GALDALOR.Commons.ComponentModel.Autofac.Tests
{
    public interface IClock { }
    public interface IGreeter { }
    public interface ISessionState { }
    public class Clock : IClock { }
    public class OtherClock : IClock { }
    public class Greeter : IGreeter { public Greeter(IClock clock) { Clock = clock; } public IClock Clock { get; } }
    /// <summary>
    /// Records its disposal, so the tests can see when a released scope disposes it.
    /// </summary>
    public class SessionState : ISessionState, IDisposable { public bool Disposed; public void Dispose() => Disposed = true; }

    public class ServiceContainerAdapterTests
    {
        private class Bootstrapper : ServiceContainerBootstrapper
        {
            public IContainerFacade Facade;
            protected override IContainerAdapter CreateContainer() => new ServiceContainerAdapter();
            protected override void ConfigureServices()
            {
                Container.RegisterType<IClock, Clock>(ServiceLifetimeOption.SingleInstance);
                // IClock is already mapped to Clock, so OtherClock is not used.
                Container.RegisterTypeIfMissing<IClock, OtherClock>();
                // Registered as the class, yet the tests resolve it through its interface
                // IGreeter, getting a new instance on each resolve with the shared Clock injected.
                Container.RegisterType<Greeter>(ServiceLifetimeOption.InstancePerDependency);
                Container.RegisterTypeIfMissing(typeof(ISessionState), typeof(SessionState), ServiceLifetimeOption.InstancePerLifetimeScope);
            }
            protected override void RunCore() => Facade = ServiceContainer.Current;
        }

        [Fact]
        public void Bootstrapper_RegistersSingletonsAndPerDependency_KeepsFirstRegistration()
        {
            var bootstrapper = new Bootstrapper();
            bootstrapper.Run();
            var facade = bootstrapper.Facade;

            Assert.IsType<Clock>(facade.Resolve<IClock>());
            Assert.Same(facade.Resolve<IClock>(), facade.Resolve(typeof(IClock)));
            var first = (Greeter)facade.Resolve<IGreeter>();
            Assert.NotSame(first, facade.Resolve<IGreeter>());
            Assert.Same(facade.Resolve<IClock>(), first.Clock);
            // The facade can resolve itself; IServiceProvider is not registered, so TryResolve
            // returns null instead of throwing.
            Assert.Same(facade, facade.Resolve<IContainerFacade>());
            Assert.Null(facade.TryResolve<IServiceProvider>());
        }

        [Fact]
        public void TaggedScopes_ShareSessionServicesPerTag_AndDisposeOnRelease()
        {
            var bootstrapper = new Bootstrapper();
            bootstrapper.Run();
            var facade = bootstrapper.Facade;

            // The tag names a lifetime scope: resolves with tag a share one instance, while tag b
            // gets another.
            var a = (SessionState)facade.Resolve<ISessionState>("a");
            Assert.Same(a, facade.Resolve(typeof(ISessionState), "a"));
            Assert.NotSame(a, facade.TryResolve<ISessionState>("b"));

            // Releasing tag a disposes its instance, and the next resolve under a makes a new one;
            // releasing an unknown tag does nothing.
            facade.ReleaseServiceLifeTimeScope("a");
            Assert.True(a.Disposed);
            Assert.NotSame(a, facade.Resolve<ISessionState>("a"));
            facade.ReleaseServiceLifeTimeScope("unknown");
        }

        [Fact]
        public void RegisterTypeIfMissing_OfAClassTwice_RegistersItOnce()
        {
            var adapter = new ServiceContainerAdapter();
            adapter.RegisterTypeIfMissing<Clock>(ServiceLifetimeOption.SingleInstance);
            adapter.RegisterTypeIfMissing<Clock>(ServiceLifetimeOption.SingleInstance);

            // Resolving all IClock registrations gives one, so the second call added nothing.
            Assert.Single(adapter.Resolve<System.Collections.Generic.IEnumerable<IClock>>());
        }
    }
}
