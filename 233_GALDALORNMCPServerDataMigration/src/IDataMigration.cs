/*
 * Contract for moving each kind of source data into the EF database: Prepare, the Migrate
 * overloads, then CleanUp, with progress reported through the event.
 */
using GALDALOR.NMCP.WorkflowManager.Models;
using System.Collections.Generic;

namespace GALDALOR.NMCP.Server.DataMigration
{
    public interface IDataMigration
    {

        void Prepare();

        void Migrate(IList<IDepartment> departments);

        void Migrate(IList<IEmployee> employees);

        void Migrate(IDesignCodeLibrary library);

        void Migrate(IDictionary<string, string> miscs);

        void Migrate(IIconLibrary library);

        void Migrate(ICalculationToolLibrary library);

        void Migrate(ILightProjectsProxy projects);
        ProjectMigrationStatus Migrate(ILightProjectsProxy projects, string projectName, DuplicateNameMigrateOptions option);

        void Migrate(IExcitationLibrary library, ExcitationLibraryType excitationType);

        /// <summary>
        /// In DataMigration this applies the icon key mapping, so it belongs after icon migration.
        /// </summary>
        void CleanUp();

        event MigrateProgressInfoHandler MigrateProgressInfo;
    }
}
