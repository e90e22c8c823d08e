using GALDALOR.Commons.ComponentModel;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD
{
    ///<summary>
    /// Performs application start-up when running the application in console mode.
    ///</summary>
    public class ConsoleBootstrapper : ConceptCoreBootstrapper
    {
        protected override void ConfigureServices()
        {
            // do the basic configuration.
            base.ConfigureServices();

            // Registered only if missing, so a service registered earlier in base configuration
            // wins; one instance for the application.
            Container.RegisterTypeIfMissing<IApplicationService, ConsoleApplicationService>(ServiceLifetimeOption.SingleInstance);

            // the console controller is the lord of the interaction.
            Container.RegisterTypeIfMissing<ConsoleController, ConsoleController>(ServiceLifetimeOption.InstancePerLifetimeScope);
        }

        /// <summary>
        /// Blocks until the controller's loop returns, which is how console mode ends.
        /// </summary>
        protected override void RunCore()
        {
            // by resolving the console controller we trigger the creation of all the
            // components in the application, and we are in a position to respond immediately to keyboard input.
            var controller = Container.Resolve<ConsoleController>();
            // give control to the console controller. Return when requested.
            controller.Run();
        }
    }
}
