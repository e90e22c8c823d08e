/*
 * Resolves services by generic type or Type, optionally within a scope keyed by any object. That
 * scope is later ended through ReleaseServiceLifeTimeScope.
 */
using GALDALOR.Commons.ComponentModel;
using System;

namespace GALDALOR.Commons.ComponentModel
{
    public interface IContainerFacade
    {
        TInterface Resolve<TInterface>() where TInterface : class;
        object Resolve(Type interfaceType);
        TInterface TryResolve<TInterface>() where TInterface :class;
        object TryResolve(Type interfaceType);
        /// <summary>
        /// The same ID value passed here is what ReleaseServiceLifeTimeScope later takes.
        /// </summary>
        TInterface Resolve<TInterface>(object serviceLifeTimeID) where TInterface : class;
        object Resolve(Type interfaceType, object serviceLifeTimeID);
        TInterface TryResolve<TInterface>(object serviceLifeTimeID) where TInterface : class;
        object TryResolve(Type interfaceType, object serviceLifeTimeID);
        void ReleaseServiceLifeTimeScope(object serviceLifeTimeID);
    }
}
