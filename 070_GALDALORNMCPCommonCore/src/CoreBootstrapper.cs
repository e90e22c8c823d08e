namespace GALDALOR.NMCP.Common.Core
{
    /// <summary>
    /// Creates the service container, lets the application register its services, then publishes
    /// the container as ServiceContainer.Current.
    /// </summary>
    public class CoreBootstrapper
    {
        protected IContainerAdapter Container { get; private set; }

        /// <summary>
        /// Services are registered before the container is published, so ConfigureServices must not
        /// read ServiceContainer.Current.
        /// </summary>
        public void Run()
        {
            Container = CreateContainer();

            ConfigureServices();

            // The container is its own facade, so services can take IContainerFacade as a dependency.
            Container.RegisterInstance<IContainerFacade>(Container);
            ServiceContainer.Current = Container;
        }

        protected virtual IContainerAdapter CreateContainer()
        {
            return new ServiceContainerAdapter();
        }

        protected virtual void ConfigureServices()
        {
        }
    }
}
