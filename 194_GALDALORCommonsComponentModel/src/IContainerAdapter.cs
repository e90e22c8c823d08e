/*
 * Extends the resolve-only facade with registration calls, so setup code can bind implementation
 * types or ready-made instances. Each kind of registration comes in generic and Type-based forms.
 */
using GALDALOR.Commons.ComponentModel;
using System;

namespace GALDALOR.Commons.ComponentModel
{
    public interface IContainerAdapter : IContainerFacade
    {
        void RegisterInstance<TInterface>(TInterface instance) where TInterface : class;
        void RegisterType<TImplementation>(ServiceLifetimeOption option);
        /// <summary>
        /// Only the two-type generic overloads default to SingleInstance; the other overloads
        /// require an explicit option.
        /// </summary>
        void RegisterType<TInterface, TImplementation>(ServiceLifetimeOption option = ServiceLifetimeOption.SingleInstance) where TImplementation : TInterface;
        void RegisterType(Type interfaceType, Type implementationType, ServiceLifetimeOption option);
        void RegisterTypeIfMissing<TImplementation>(ServiceLifetimeOption option);
        void RegisterTypeIfMissing<TInterface, TImplementation>(ServiceLifetimeOption option = ServiceLifetimeOption.SingleInstance) where TImplementation : TInterface;
        void RegisterTypeIfMissing(Type interfaceType, Type implementationType, ServiceLifetimeOption option);
    }
}
