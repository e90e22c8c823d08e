/*
 * Registers, in the bootstrapper's container, which concrete class backs each workflow-manager
 * interface, picking one whole set of classes according to the connection mode. The mode is read
 * only once, during ConfigureServices, so ObjectContainer.CurrentMode must be set before
 * bootstrapping runs.
 */
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Sqlite;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;

namespace GALDALOR.NMCP.WorkflowManager.BL
{
    public class WorkflowManagerBootstrapper : CoreBootstrapper
    {
        protected override void ConfigureServices()
        {
            // Base services are registered before the mode-specific ones below.
            base.ConfigureServices();
            // Switching mode after this point does not change the classes already registered.
            switch (ObjectContainer.CurrentMode)
            {
                case ConnectionMode.EntityFramework:
                    RegisterEntityFramework();
                    break;
                // Every mode other than EntityFramework, NoConnection included, gets the Sqlite
                // classes.
                default:
                    RegisterSqlite();
                    break;
            }
        }

        /// <summary>
        /// In the Sqlite set ProjectObject is registered for IProject, ILightProject and
        /// ILightProjectProxy, whereas EntityFramework uses a separate class for each; every
        /// registration here asks for a single instance.
        /// </summary>
        private void RegisterSqlite()
        {

            this.Container.RegisterTypeIfMissing<IEmployee, Employee>(ServiceLifetimeOption.SingleInstance);
            this.Container.RegisterTypeIfMissing<IIconLibrary, IconLibrary>(ServiceLifetimeOption.SingleInstance);
            this.Container.RegisterTypeIfMissing<IProject, ProjectObject>(ServiceLifetimeOption.SingleInstance);
            this.Container.RegisterTypeIfMissing<ILightProject, ProjectObject>(ServiceLifetimeOption.SingleInstance);
            this.Container.RegisterTypeIfMissing<ILightProjectProxy, ProjectObject>(ServiceLifetimeOption.SingleInstance);
            this.Container.RegisterTypeIfMissing<IBackgroundSaving, BackgroundSaving>(ServiceLifetimeOption.SingleInstance);
            this.Container.RegisterTypeIfMissing<ICalculationToolLibrary, CalculationToolLibrary>(ServiceLifetimeOption.SingleInstance);
            this.Container.RegisterTypeIfMissing<IDesignCodeLibrary, DesignCodeLibrary>(ServiceLifetimeOption.SingleInstance);
            this.Container.RegisterTypeIfMissing<IDesignCode, DesignCode>(ServiceLifetimeOption.SingleInstance);
            this.Container.RegisterTypeIfMissing<ILightCalculation, CalculationObject>(ServiceLifetimeOption.SingleInstance);
            this.Container.RegisterTypeIfMissing<IEngineExcitationFile, EngineExcitationFile>(ServiceLifetimeOption.SingleInstance);
            this.Container.RegisterTypeIfMissing<IMANMassElasticFile, MANMassElasticFile>(ServiceLifetimeOption.SingleInstance);
            this.Container.RegisterTypeIfMissing<ICrankShaftFile, CrankShaftFile>(ServiceLifetimeOption.SingleInstance);
        }


        /// <summary>
        /// Maps the same thirteen interfaces as RegisterSqlite, this time to EntityFramework
        /// classes, with IEmployee going to an adapter rather than an entity. An interface added to
        /// one method must be added to the other so that both modes can resolve it.
        /// </summary>
        private void RegisterEntityFramework()
        {
            this.Container.RegisterTypeIfMissing<IEmployee, EntityFramework.Adapters.EmployeeEntityAdapter>(ServiceLifetimeOption.SingleInstance);
            this.Container.RegisterTypeIfMissing<IIconLibrary, EntityFramework.IconLibrary>(ServiceLifetimeOption.SingleInstance);
            this.Container.RegisterTypeIfMissing<IProject, EntityFramework.ProjectEntity>(ServiceLifetimeOption.SingleInstance);
            this.Container.RegisterTypeIfMissing<ILightProject, EntityFramework.LightProjectEntity>(ServiceLifetimeOption.SingleInstance);
            this.Container.RegisterTypeIfMissing<ILightProjectProxy, EntityFramework.LightProjectProxyEntity>(ServiceLifetimeOption.SingleInstance);
            this.Container.RegisterTypeIfMissing<ILightCalculation, EntityFramework.LightCalculationEntity>(ServiceLifetimeOption.SingleInstance);
            this.Container.RegisterTypeIfMissing<IBackgroundSaving, EntityFramework.BackgroundSaving>(ServiceLifetimeOption.SingleInstance);
            this.Container.RegisterTypeIfMissing<ICalculationToolLibrary, EntityFramework.CalculationToolLibrary>(ServiceLifetimeOption.SingleInstance);
            this.Container.RegisterTypeIfMissing<IDesignCodeLibrary, EntityFramework.DesignCodeLibrary>(ServiceLifetimeOption.SingleInstance);
            this.Container.RegisterTypeIfMissing<IDesignCode, EntityFramework.DesignCodeEntity>(ServiceLifetimeOption.SingleInstance);
            this.Container.RegisterTypeIfMissing<IEngineExcitationFile, EntityFramework.EngineExcitationEntity>(ServiceLifetimeOption.SingleInstance);
            this.Container.RegisterTypeIfMissing<IMANMassElasticFile, EntityFramework.MANMassElasticEntity>(ServiceLifetimeOption.SingleInstance);
            this.Container.RegisterTypeIfMissing<ICrankShaftFile, EntityFramework.CrankShaftEntity>(ServiceLifetimeOption.SingleInstance);
        }
    }
}
