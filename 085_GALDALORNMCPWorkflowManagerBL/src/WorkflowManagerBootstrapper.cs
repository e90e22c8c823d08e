using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Sqlite;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;

namespace GALDALOR.NMCP.WorkflowManager.BL
{
    /// <summary>
    /// Registers the service implementations for the active connection mode after the base services
    /// are set up.
    /// </summary>
    public class WorkflowManagerBootstrapper : CoreBootstrapper
    {
        protected override void ConfigureServices()
        {
            base.ConfigureServices();
            // Any mode other than Entity Framework, NoConnection included, registers the SQLite
            // types.
            switch (ObjectContainer.CurrentMode)
            {
                case ConnectionMode.EntityFramework:
                    RegisterEntityFramework();
                    break;
                default:
                    RegisterSqlite();
                    break;
            }
        }

        /// <summary>
        /// Each call adds a type only when no registration exists yet, so anything registered
        /// earlier, such as in base.ConfigureServices, is kept. All types are singletons, so one
        /// instance is shared.
        /// </summary>
        private void RegisterSqlite()
        {

            this.Container.RegisterTypeIfMissing<IEmployee, Employee>(ServiceLifetimeOption.Singleton);
            this.Container.RegisterTypeIfMissing<IIconLibrary, IconLibrary>(ServiceLifetimeOption.Singleton);
            this.Container.RegisterTypeIfMissing<IProject, ProjectObject>(ServiceLifetimeOption.Singleton);
            this.Container.RegisterTypeIfMissing<ILightProject, ProjectObject>(ServiceLifetimeOption.Singleton);
            this.Container.RegisterTypeIfMissing<ILightProjectProxy, ProjectObject>(ServiceLifetimeOption.Singleton);
            this.Container.RegisterTypeIfMissing<IBackgroundSaving, BackgroundSaving>(ServiceLifetimeOption.Singleton);
            this.Container.RegisterTypeIfMissing<ICalculationToolLibrary, CalculationToolLibrary>(ServiceLifetimeOption.Singleton);
            this.Container.RegisterTypeIfMissing<IDesignCodeLibrary, DesignCodeLibrary>(ServiceLifetimeOption.Singleton);
            this.Container.RegisterTypeIfMissing<IDesignCode, DesignCode>(ServiceLifetimeOption.Singleton);
            this.Container.RegisterTypeIfMissing<ILightCalculation, CalculationObject>(ServiceLifetimeOption.Singleton);
            this.Container.RegisterTypeIfMissing<IEngineExcitationFile, EngineExcitationFile>(ServiceLifetimeOption.Singleton);
            this.Container.RegisterTypeIfMissing<IMANMassElasticFile, MANMassElasticFile>(ServiceLifetimeOption.Singleton);
            this.Container.RegisterTypeIfMissing<ICrankShaftFile, CrankShaftFile>(ServiceLifetimeOption.Singleton);
        }


        /// <summary>
        /// This set must cover the same interfaces as RegisterSqlite, or resolving a missing one
        /// fails only in this mode.
        /// </summary>
        private void RegisterEntityFramework()
        {
            this.Container.RegisterTypeIfMissing<IEmployee, EntityFramework.Adapters.EmployeeEntityAdapter>(ServiceLifetimeOption.Singleton);
            this.Container.RegisterTypeIfMissing<IIconLibrary, EntityFramework.IconLibrary>(ServiceLifetimeOption.Singleton);
            this.Container.RegisterTypeIfMissing<IProject, EntityFramework.ProjectEntity>(ServiceLifetimeOption.Singleton);
            this.Container.RegisterTypeIfMissing<ILightProject, EntityFramework.LightProjectEntity>(ServiceLifetimeOption.Singleton);
            this.Container.RegisterTypeIfMissing<ILightProjectProxy, EntityFramework.LightProjectProxyEntity>(ServiceLifetimeOption.Singleton);
            this.Container.RegisterTypeIfMissing<ILightCalculation, EntityFramework.LightCalculationEntity>(ServiceLifetimeOption.Singleton);
            this.Container.RegisterTypeIfMissing<IBackgroundSaving, EntityFramework.BackgroundSaving>(ServiceLifetimeOption.Singleton);
            this.Container.RegisterTypeIfMissing<ICalculationToolLibrary, EntityFramework.CalculationToolLibrary>(ServiceLifetimeOption.Singleton);
            this.Container.RegisterTypeIfMissing<IDesignCodeLibrary, EntityFramework.DesignCodeLibrary>(ServiceLifetimeOption.Singleton);
            this.Container.RegisterTypeIfMissing<IDesignCode, EntityFramework.DesignCodeEntity>(ServiceLifetimeOption.Singleton);
            this.Container.RegisterTypeIfMissing<IEngineExcitationFile, EntityFramework.EngineExcitationEntity>(ServiceLifetimeOption.Singleton);
            this.Container.RegisterTypeIfMissing<IMANMassElasticFile, EntityFramework.MANMassElasticEntity>(ServiceLifetimeOption.Singleton);
            this.Container.RegisterTypeIfMissing<ICrankShaftFile, EntityFramework.CrankShaftEntity>(ServiceLifetimeOption.Singleton);
        }
    }
}
