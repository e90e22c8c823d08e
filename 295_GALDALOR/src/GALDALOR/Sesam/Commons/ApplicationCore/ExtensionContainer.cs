/*
 * Queues instance registrations and applies them, in the order they were added, when Build opens a
 * child Autofac lifetime scope of the given container. That scope then fills unset properties on
 * objects, so registrations must come before Build, and InjectProperties does nothing until Build
 * has run.
 */
using System;
using System.Collections.Generic;
using Autofac;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    public interface IExtensionContainer
    {
        IExtensionContainer Build();
        IExtensionContainer RegisterInstance<T>(T instance) where T : class;
        void InjectProperties(object obj);
    }

    public class ExtensionContainer : IExtensionContainer
    {
        /// <summary>
        /// Null until Build runs; each Build call replaces it with a new child scope.
        /// </summary>
        private ILifetimeScope lifeTimeScope;
        private readonly IContainer container;

        private readonly List<Action<ContainerBuilder>> registrationActions = new List<Action<ContainerBuilder>>();

        public ExtensionContainer(IContainer container)
        {
            this.container = container;
        }

        public IExtensionContainer RegisterInstance<T>(T instance) where T : class
        {
            // Registration is deferred; the captured instance is added to the child builder on
            // every later Build.
            registrationActions.Add(t => { t.RegisterInstance(instance); });
            return this;
        }

        public IExtensionContainer Build()
        {
            lifeTimeScope = container.BeginLifetimeScope(childBuilder =>
            {
                registrationActions.ForEach(action => action.Invoke(childBuilder));
            });

            return this;
        }

        public void InjectProperties(object obj)
        {
            // Only properties that are still unset are filled.
            lifeTimeScope?.InjectUnsetProperties(obj);
        }
    }
}
