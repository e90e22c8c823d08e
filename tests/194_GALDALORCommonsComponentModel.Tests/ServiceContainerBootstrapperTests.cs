/*
 * Checks the order of a ServiceContainerBootstrapper run. CreateContainer supplies the adapter,
 * ConfigureServices registers into it before ServiceContainer.Current is published, and RunCore
 * runs afterwards, when Current resolves through that same adapter. The bootstrapper also
 * registers the container in itself as IContainerFacade and passes a SingleInstance lifetime where
 * none is given.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.ComponentModel;
using Xunit;

namespace GALDALOR.Commons.ComponentModel.Tests
{
    public class ServiceContainerBootstrapperTests
    {
        // Test-only adapter: keeps registered instances by type (no adapter ships in 194).
        private class InstanceAdapter : IContainerAdapter
        {
            /// <summary>
            /// Keyed by the exact registered type; registering the same type again overwrites the
            /// entry.
            /// </summary>
            public readonly Dictionary<Type, object> Instances = new Dictionary<Type, object>();
            /// <summary>
            /// Records the lifetime that reached the only supported type registration; every other
            /// type registration throws, so the test fails if the bootstrapper uses one.
            /// </summary>
            public ServiceLifetimeOption? TypeOption;
            public void RegisterInstance<TInterface>(TInterface instance) where TInterface : class => Instances[typeof(TInterface)] = instance;
            public object TryResolve(Type interfaceType) => Instances.TryGetValue(interfaceType, out var o) ? o : null;
            /// <summary>
            /// Resolving an unregistered type throws, unlike TryResolve, which returns null.
            /// </summary>
            public object Resolve(Type interfaceType) => TryResolve(interfaceType) ?? throw new InvalidOperationException();
            public TInterface Resolve<TInterface>() where TInterface : class => (TInterface)Resolve(typeof(TInterface));
            public TInterface TryResolve<TInterface>() where TInterface : class => (TInterface)TryResolve(typeof(TInterface));
            /// <summary>
            /// The id overloads ignore the id and resolve by type only.
            /// </summary>
            public TInterface Resolve<TInterface>(object id) where TInterface : class => Resolve<TInterface>();
            public object Resolve(Type interfaceType, object id) => Resolve(interfaceType);
            public TInterface TryResolve<TInterface>(object id) where TInterface : class => TryResolve<TInterface>();
            public object TryResolve(Type interfaceType, object id) => TryResolve(interfaceType);
            public void ReleaseServiceLifeTimeScope(object id) { }
            public void RegisterType<TImplementation>(ServiceLifetimeOption option) => throw new NotSupportedException();
            public void RegisterType<TInterface, TImplementation>(ServiceLifetimeOption option) where TImplementation : TInterface => throw new NotSupportedException();
            public void RegisterType(Type i, Type t, ServiceLifetimeOption option) => throw new NotSupportedException();
            public void RegisterTypeIfMissing<TImplementation>(ServiceLifetimeOption option) => throw new NotSupportedException();
            public void RegisterTypeIfMissing<TInterface, TImplementation>(ServiceLifetimeOption option) where TImplementation : TInterface => TypeOption = option;
            public void RegisterTypeIfMissing(Type i, Type t, ServiceLifetimeOption option) => throw new NotSupportedException();
        }

        /// <summary>
        /// Records the order of the steps and what ServiceContainer.Current was at each one.
        /// </summary>
        private class TestBootstrapper : ServiceContainerBootstrapper
        {
            public readonly InstanceAdapter Adapter = new InstanceAdapter();
            public readonly List<string> Steps = new List<string>();
            public IContainerFacade CurrentDuringConfigure, CurrentDuringRun;
            public string ResolvedInRun;

            /// <summary>
            /// Hands back the test's own adapter so that assertions can inspect it afterwards.
            /// </summary>
            protected override IContainerAdapter CreateContainer() => Adapter;

            protected override void ConfigureServices()
            {
                Steps.Add("configure");
                // Captured to show that Current has not been published yet during configuration.
                CurrentDuringConfigure = ServiceContainer.Current;
                // TInterface is inferred as string, so the instance is stored under
                // typeof(string).
                Container.RegisterInstance("service");
                // No lifetime is passed here, yet the adapter must receive SingleInstance.
                Container.RegisterTypeIfMissing<IComparable, string>();
            }

            protected override void RunCore()
            {
                Steps.Add("run");
                CurrentDuringRun = ServiceContainer.Current;
                // Resolves the string registered during configuration through the published
                // container.
                ResolvedInRun = ServiceContainer.Current.Resolve<string>();
            }
        }

        [Fact]
        public void Run_RegistersServices_PublishesContainer_ThenRunsCore()
        {
            // Current is static, so it is cleared first to make the null check below independent
            // of other tests.
            ServiceContainer.Current = null;
            var bootstrapper = new TestBootstrapper();

            bootstrapper.Run();

            Assert.Equal(new[] { "configure", "run" }, bootstrapper.Steps);
            Assert.Null(bootstrapper.CurrentDuringConfigure);
            Assert.Same(bootstrapper.Adapter, bootstrapper.CurrentDuringRun);
            Assert.Equal("service", bootstrapper.ResolvedInRun);
            // The bootstrapper registered the adapter in itself as IContainerFacade.
            Assert.Same(bootstrapper.Adapter, bootstrapper.Adapter.Resolve<IContainerFacade>());
            Assert.Equal(ServiceLifetimeOption.SingleInstance, bootstrapper.Adapter.TypeOption);
        }
    }
}
