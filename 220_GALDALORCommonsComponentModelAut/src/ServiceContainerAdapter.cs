/*
 * Wraps an Autofac ContainerBuilder so services can be registered by type or instance, then
 * resolved from a container that is built lazily on the first resolve call. Every registration
 * also records its service types in a local set, which the "if missing" variants check to skip
 * duplicates without asking Autofac. Tagged child lifetime scopes are created on demand from the
 * container's root scope, cached by tag, and disposed when released. All registration has to
 * happen before the first resolve, since later registrations only reach the builder, which is
 * never rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Autofac.Builder;


namespace GALDALOR.Commons.ComponentModel.Autofac
{
    public class ServiceContainerAdapter : IContainerAdapter, IContainerFacade
    {
        private readonly ContainerBuilder containerBuilder;
        /// <summary>
        /// Holds the service types of each registration, plus the concrete type for single-type
        /// registrations; IsRegistered consults only this set.
        /// </summary>
        private readonly HashSet<Type> registeredTypes = new HashSet<Type>();

        /// <summary>
        /// Created on the first scoped resolve; each caller-supplied tag maps to one child scope
        /// until it is released.
        /// </summary>
        private Dictionary<object, ILifetimeScope> lifetimeScopeMap;
        /// <summary>
        /// Stays null until EnsureContainer builds it from containerBuilder.
        /// </summary>
        private IContainer container;

        public ServiceContainerAdapter()
        {
            this.containerBuilder = new ContainerBuilder();
        }

        public void RegisterInstance<TInterface>(TInterface instance)
            where TInterface : class
        {
            this.containerBuilder.RegisterInstance(instance);
            // Recorded under TInterface, so a later RegisterTypeIfMissing keyed on TInterface
            // skips its registration.
            this.registeredTypes.Add(typeof(TInterface));
        }


        public void RegisterType<TImplementation>(ServiceLifetimeOption scope)
        {
            var implementationType = typeof(TImplementation);
            // Because As is given this list, the component is exposed under these interfaces
            // rather than under its own type. For example, a class whose base implements public
            // IDisposable and which itself implements only a non-public interface ends up exposed
            // as IDisposable alone.
            var supportedServices = GetSupportedServices(implementationType);
            var registration = 
                this.containerBuilder.RegisterType(implementationType).As(supportedServices);
            foreach (var service in supportedServices)
            {
                this.registeredTypes.Add(service);
            } 
            this.registeredTypes.Add(implementationType);

            // A value not listed here leaves Autofac's default lifetime, a new instance per
            // dependency.
            switch(scope)
            {
                case ServiceLifetimeOption.SingleInstance:
                    registration.SingleInstance();
                    break;
                case ServiceLifetimeOption.InstancePerDependency:
                    registration.InstancePerDependency();
                    break;
                case ServiceLifetimeOption.InstancePerLifetimeScope:
                    registration.InstancePerLifetimeScope();
                    break;
            }
        }
       
        public void RegisterType<TInterface, TImplementation>(ServiceLifetimeOption scope)
             where TImplementation : TInterface
        {
            this.RegisterType(typeof(TInterface), typeof(TImplementation), scope);
        }

        public void RegisterType(Type interfaceType, Type implementationType, ServiceLifetimeOption scope)
        {
            // Only interfaceType is recorded, not implementationType, so a later check on the
            // implementation type returns false.
            var registration = this.containerBuilder.RegisterType(implementationType).As(interfaceType);
            this.registeredTypes.Add(interfaceType);

            switch(scope)
            {
                case ServiceLifetimeOption.SingleInstance:
                    registration.SingleInstance();
                    break;
                case ServiceLifetimeOption.InstancePerDependency:
                    registration.InstancePerDependency();
                    break;
                case ServiceLifetimeOption.InstancePerLifetimeScope:
                    registration.InstancePerLifetimeScope();
                    break;
            }
        }

        public void RegisterTypeIfMissing<TImplementation>(ServiceLifetimeOption scope)
        {
            // The check uses the implementation type itself, which RegisterType<TImplementation>
            // records alongside the public interfaces it exposes.
            if (!this.IsRegistered(typeof(TImplementation)))
            {
                this.RegisterType<TImplementation>(scope);
            }
        }

        public void RegisterTypeIfMissing<TInterface, TImplementation>(ServiceLifetimeOption scope) 
            where TImplementation : TInterface
        {
            // Keyed on the interface, so a second implementation for an interface that is already
            // registered is silently ignored.
            if (!this.IsRegistered(typeof(TInterface)))
            {
                this.RegisterType<TInterface, TImplementation>(scope);
            }
        }

        public void RegisterTypeIfMissing(Type interfaceType, Type implementationType, ServiceLifetimeOption scope)
        {
            if (!this.IsRegistered(interfaceType))
            {
                this.RegisterType(interfaceType, implementationType, scope);
            }
        }


        public TInterface Resolve<TInterface>() where TInterface : class
        {
            this.EnsureContainer();
            return this.container.Resolve<TInterface>();
        }

        public object Resolve(Type interfaceType)
        {
            this.EnsureContainer();
            return this.container.Resolve(interfaceType);
        }

        public TInterface TryResolve<TInterface>() where TInterface : class
        {
            this.EnsureContainer();
            TInterface value;
            // Autofac leaves value at its default, null here, when nothing is registered for
            // TInterface.
            this.container.TryResolve(out value);
            return value;
        }

        public object TryResolve(Type interfaceType)
        {
            this.EnsureContainer();
            object value;
            this.container.TryResolve(interfaceType, out value);
            return value;
        }

        public TInterface Resolve<TInterface>(object serviceLifeTimeID) 
            where TInterface : class
        {
            // Builds the container if needed and reuses the scope already cached for this tag, or
            // creates one.
            var lifeTimeScope = this.EnsureLifetimeScope(serviceLifeTimeID);
            return lifeTimeScope.Resolve<TInterface>();
        }

        public object Resolve(Type interfaceType, object serviceLifeTimeID)
        {
            var lifetimeScope = this.EnsureLifetimeScope(serviceLifeTimeID);
            return lifetimeScope.Resolve(interfaceType);
        }

        public TInterface TryResolve<TInterface>(object serviceLifeTimeID) 
            where TInterface : class
        {
            var lifetimeScope = this.EnsureLifetimeScope(serviceLifeTimeID);
            TInterface value;
            lifetimeScope.TryResolve(out value);
            return value;
        }

        public object TryResolve(Type interfaceType, object serviceLifeTimeId)
        {
            var lifetimeScope = this.EnsureLifetimeScope(serviceLifeTimeId);
            object value;
            lifetimeScope.TryResolve(interfaceType, out value);
            return value;
        }


        public void ReleaseServiceLifeTimeScope(object serviceLifeTimeId)
        {
            // Unknown tags, or a call before any scoped resolve, do nothing.
            if (this.lifetimeScopeMap != null && this.lifetimeScopeMap.ContainsKey(serviceLifeTimeId))
            {
                var lifetimeScope = this.lifetimeScopeMap[serviceLifeTimeId];
                // The scope is removed from the map and then disposed at the end of the using
                // block, which also disposes the instances it tracked.
                using (lifetimeScope)
                {
                    this.lifetimeScopeMap.Remove(serviceLifeTimeId);
                }
            }
        }

        private static Type[] GetSupportedServices(Type implementationType)
        {
            var serviceList = new HashSet<Type>();
            // Walks the class chain; GetInterfaces already includes inherited interfaces, so the
            // HashSet absorbs the repeats. IsPublic is false for nested interfaces, even public
            // ones, so those are never added.
            while (implementationType != null)
            {
                foreach (var interfaceType in implementationType.GetInterfaces())
                {
                    if (interfaceType.IsPublic)
                    {
                        serviceList.Add(interfaceType);
                    }
                }

                implementationType = implementationType.BaseType;
            }

            return serviceList.ToArray();
        }

        private void EnsureContainer()
        {
            // Ensures the builder is built at most once; every resolve path passes through here.
            if (this.container == null)
            {
                this.container = this.containerBuilder.Build();
            }
        }

        private ILifetimeScope EnsureLifetimeScope(object lifetimeScopeTag)
        {
            this.EnsureContainer();

            // A null tag would make the dictionary lookups below throw.
            if (this.lifetimeScopeMap == null)
            {
                this.lifetimeScopeMap = new Dictionary<object, ILifetimeScope>();
            }

            if (this.lifetimeScopeMap.ContainsKey(lifetimeScopeTag))
            {
                return this.lifetimeScopeMap[lifetimeScopeTag];
            }

            // Autofac supplies ILifetimeScope implicitly, so from the container this yields its
            // root scope; the exception below is reached only if that resolution fails.
            var rootLifetimeScope = this.TryResolve<ILifetimeScope>();
            if (rootLifetimeScope != null)
            {
                // The tag is also passed to Autofac as the scope's own tag.
                var lifetimeScope = rootLifetimeScope.BeginLifetimeScope(lifetimeScopeTag);
                this.lifetimeScopeMap.Add(lifetimeScopeTag, lifetimeScope);
                return lifetimeScope;
            }

            throw new InvalidOperationException("Missing lifetime scope service.");
        }

        private bool IsRegistered(Type serviceType)
        {
            return this.registeredTypes.Contains(serviceType);
        }

    }
}
