/*
 * Sets up the service container for the regression tests. NSubstitute substitutes for the
 * dock-dialog and selection-filter services are registered before the base configuration runs, and
 * the rule-calculation services and a geometry-and-rooms implementation are added after it. Once
 * the base run finishes, the resolved geometry service is stored in the static
 * GlobalGeometryAndRoomsService.Service.
 */
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Container;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.GlobalGeometryAndRoomsService;
using GALDALOR.Nauticus.RuleCalculations;
using NSubstitute;

namespace RulebaseRegressionTests
{
    public class RuleCalculationsInprocServiceBootstrapper : Bootstrapper
    {
        public void RegisterAdditionalServices()
        {
            RuleCalculationsInprocService.RegisterIn(Container);

            // The concrete type needs the global:: prefix because the class has the same name as
            // its own namespace.
            Container.RegisterTypeIfMissing<IGlobalGeometryAndRoomsService,
                global::GALDALOR.Nauticus.GlobalGeometryAndRoomsService.GlobalGeometryAndRoomsService>(
                ServiceLifetimeOption.InstancePerDependency);
        }

        protected override void ConfigureServices()
        {
            // Registered before base.ConfigureServices, so these substitutes are already in the
            // container when the base configuration runs.
            Container.RegisterInstance(Substitute.For<IDockDialogService>());
            Container.RegisterInstance(Substitute.For<ISelectionAndVisibilityFiltersService>());
            
            base.ConfigureServices();
            
            RegisterAdditionalServices();
        }
        
        protected override void RunCore()
        {
            base.RunCore();
            // The as cast leaves Service null if the container resolves some other
            // IGlobalGeometryAndRoomsService implementation.
            GlobalGeometryAndRoomsService.Service = ServiceContainer.Current
                .Resolve<IGlobalGeometryAndRoomsService>() as GlobalGeometryAndRoomsService;
        }
    }
}
