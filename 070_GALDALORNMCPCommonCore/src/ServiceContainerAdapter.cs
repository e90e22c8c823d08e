/*
 * Wraps an Autofac ContainerBuilder. Registrations accumulate in the builder until the first
 * GetObject call builds the container once. The container is never rebuilt, so registrations added
 * after that first resolve are not part of it. A set of registered service types lets
 * RegisterTypeIfMissing skip repeats. Types registered through RegisterType get an activation
 * hook. When resolve-time parameters are supplied, this hook rebuilds the instance by reflection
 * from the best-matching constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;
using GALDALOR.NMCP.Common.Core.Annotations;

namespace GALDALOR.NMCP.Common.Core
{
    public class ServiceContainerAdapter : IContainerAdapter, IContainerFacade
    {
        /// <summary>
        /// Collects every registration; it is only used before EnsureContainer builds from it.
        /// </summary>
        private readonly ContainerBuilder containerBuilder;

        private IContainer container;

        /// <summary>
        /// Holds service types, not implementations; it only knows about registrations made through
        /// this adapter.
        /// </summary>
        private readonly HashSet<Type> registeredTypes = new HashSet<Type>();

        public ServiceContainerAdapter()
        {
            containerBuilder = new ContainerBuilder();
        }

        public TInterface GetObject<TInterface>() where TInterface : class
        {
            // An empty argument list takes the plain Resolve path, so no parameters reach the
            // activation hook.
            return GetObject<TInterface>(new object[] { });
        }

        public TInterface GetObject<TInterface>(IEnumerable<object> parameters) where TInterface : class
        {
            EnsureContainer();

            // Each argument is matched to a constructor parameter by its runtime type; for
            // example, a string argument fills a string parameter.
            var tParameters = parameters?.Select(x => new TypedParameter(x.GetType(), x)).ToArray();

            return tParameters == null || !tParameters.Any() ? container.Resolve<TInterface>() : container.Resolve<TInterface>(tParameters);
        }

        public TInterface GetObject<TInterface>(IDictionary<string, object> parameters) where TInterface : class
        {
            EnsureContainer();

            // Each entry is matched to a constructor parameter by name; the dictionary's
            // enumeration order becomes the positional order that IsMatchedConstructor checks.
            var tParameters = parameters?.Select(x => new NamedParameter(x.Key, x.Value)).ToArray();

            return tParameters == null || !tParameters.Any() ? container.Resolve<TInterface>() : container.Resolve<TInterface>(tParameters);
        }

        public void RegisterTypeIfMissing<TInterface, TImplementation>(ServiceLifetimeOption scope)
            where TImplementation : TInterface
        {
            // A second registration for the same interface is ignored, so the first implementation
            // and lifetime stay in effect.
            if (IsRegistered(typeof(TInterface)))
            {
                return;
            }

            RegisterType<TInterface, TImplementation>(scope);
        }

        public void RegisterInstance<TInterface>(TInterface instance) where TInterface : class
        {
            containerBuilder.RegisterInstance(instance);

            registeredTypes.Add(typeof(TInterface));
        }

        public void EnsureContainer()
        {
            if (container == null)
            {
                // Built only once; later calls reuse this container.
                container = containerBuilder.Build();
            }
        }

        private static void InitInstance<T>([NotNull] Autofac.Core.IActivatingEventArgs<T> e)
        {
            // With no resolve parameters, the instance Autofac already constructed is kept
            // unchanged.
            if (e.Parameters == null || !e.Parameters.Any())
                return;

            var instance = CreateInstance(e);
            // When no constructor matched, CreateInstance returns default, and Autofac's own
            // instance is kept.
            if (EqualityComparer<T>.Default.Equals(instance, default(T)))
            { return; }


            e.ReplaceInstance(instance);
        }

        /// <summary>
        /// Candidate constructors need at most as many required parameters as were supplied, and at
        /// least as many parameters in total. They are tried shortest first. Example: with 2
        /// supplied values, ctor(a) is skipped because it has fewer than 2 parameters, while
        /// ctor(a, b, c = 1) qualifies.
        /// </summary>
        private static T CreateInstance<T>(Autofac.Core.IActivatingEventArgs<T> e)
        {
            foreach (var ctor in typeof(T).GetConstructors()
                                         .Select(ctor => new { ctor, ps = ctor.GetParameters() })
                                         .Where(a => a.ps.Count(x => !x.IsOptional) <= e.Parameters.Count() &&
                                                     a.ps.Count() >= e.Parameters.Count())
                                         .OrderBy(a => a.ps.Length)
                                         .Select(a => a.ctor))
            {
                // Matching is positional: the i-th supplied parameter must be able to fill the
                // i-th constructor parameter.
                if (IsMatchedConstructor(ctor.GetParameters(), e.Parameters, e.Context, out var ps))
                {
                    var cLength = ps.Count;
                    var aLength = ctor.GetParameters().Length;
                    // Remaining optional parameters get their declared defaults. In the ctor(a, b,
                    // c = 1) example, ps becomes [a, b, 1] before Invoke.
                    for (var i = cLength; i < aLength; i++)
                    {
                        if (ctor.GetParameters()[i].IsOptional)
                            ps.Add(ctor.GetParameters()[i].DefaultValue);
                    }
                    object o = ctor.Invoke(ps.ToArray());
                    return o is T ? (T)o : default(T);
                }
            }
            return default(T);
        }

        private static bool IsMatchedConstructor(ParameterInfo[] ctorParameters, IEnumerable<Autofac.Core.Parameter> inputParameters, IComponentContext context, out IList<object> ps)
        {
            ps = new List<object>();
            var pArray = inputParameters.ToArray();
            for (var i = 0; i < pArray.Length; i++)
            {
                if (pArray[i].CanSupplyValue(ctorParameters[i], context, out var valueProvider))
                {
                    var o = valueProvider();
                    ps.Add(o);
                }
                else
                {
                    ps = null;
                    return false;
                }
            }
            return true;
        }

        private bool IsRegistered(Type type)
        {
            return registeredTypes.Contains(type);
        }

        private void RegisterType<TInterface, TImplementation>(ServiceLifetimeOption scope)
            where TImplementation : TInterface
        {
            // OnActivating attaches InitInstance, so resolve-time parameters can replace the
            // instance Autofac built.
            var builder = containerBuilder.RegisterType<TImplementation>().As<TInterface>().OnActivating(InitInstance);
            registeredTypes.Add(typeof(TInterface));

            // Any other option value leaves Autofac's default lifetime, which is instance per
            // dependency.
            switch (scope)
            {
                case ServiceLifetimeOption.SingleInstance:
                    builder.SingleInstance();
                    break;
                case ServiceLifetimeOption.InstancePerDependency:
                    builder.InstancePerDependency();
                    break;
                case ServiceLifetimeOption.InstancePerLifetimeScope:
                    builder.InstancePerLifetimeScope();
                    break;
            }
        }
    }
}
