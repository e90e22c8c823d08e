/*
 * Runs startup in a fixed order: create the container, let the subclass register services, publish
 * the container as the facade, then call RunCore.
 */
using GALDALOR.Commons.ComponentModel;

namespace GALDALOR.Commons.ComponentModel
{
    public abstract class ServiceContainerBootstrapper
    {   
        protected abstract IContainerAdapter CreateContainer();
        protected abstract void ConfigureServices();
        protected abstract void RunCore();

        protected IContainerAdapter Container { get; private set; }

        public void Run()
        {
            Container = CreateContainer();

            ConfigureServices();

            ConfigureContainerFacade();

            RunCore();
        }

        private void ConfigureContainerFacade()
        {
            // Done after ConfigureServices, so services resolved from this point can depend on the
            // facade itself.
            Container.RegisterInstance<IContainerFacade>(Container);

            ServiceContainer.Current = Container;
        }
    }
}
