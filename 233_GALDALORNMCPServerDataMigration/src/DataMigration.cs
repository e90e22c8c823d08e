/*
 * Copies departments, employees, library data and projects from the older data model into an
 * Entity Framework database through one shared MachineryDataModel context. Each Migrate overload
 * takes one kind of source data and builds entities, either directly or through service classes.
 * Per-item failures in most overloads are caught and reported through the two events, so one bad
 * item does not stop the run. Icon migration records old-to-new image keys that PostMigrate, run
 * by CleanUp, applies to every Function, so icons must be migrated before CleanUp. Project
 * migration returns status records that can be passed back in to skip projects that already
 * succeeded, or moves one named project under a duplicate-name option.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.WorkflowManager.BRUM;
using GALDALOR.NMCP.WorkflowManager.EntityFramework;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Excitation = GALDALOR.NMCP.WorkflowManager.EntityFramework.EngineExcitationEntity;
using MassElastic = GALDALOR.NMCP.WorkflowManager.EntityFramework.MANMassElasticEntity;
using EngineLibrary = GALDALOR.NMCP.WorkflowManager.BRUM.EngineExcitationLibrary;
using CrankShaft = GALDALOR.NMCP.WorkflowManager.EntityFramework.CrankShaftEntity;
using System.Data.Entity;

namespace GALDALOR.NMCP.Server.DataMigration
{
    /// <summary>
    /// What to do when a project's name already matches a Folder in the EF database. Values are
    /// compared with == and never combined as flags; Omitted is what the name-based Migrate passes
    /// when there is no clash, giving a plain add.
    /// </summary>
    public enum DuplicateNameMigrateOptions
    {
        Overwrite = 1, 
        Rename = 2,
        Skip = 4,
        Omitted = 8
    }
    /// <summary>
    /// Receives readable progress text, while per-item failures go to the error handler with the
    /// caught exception instead of propagating.
    /// </summary>
    public delegate void MigrateProgressInfoHandler(string info);
    public delegate void MigrateProgressErrorHandler(Exception ex, string errorMessage);
    public class DataMigration : IDataMigration
    {
        /// <summary>
        /// Maps an employee signature to a department short name; when Migrate(employees) finds the
        /// signature here it sets DepartmentShortName from the stored value.
        /// </summary>
        private Hashtable _employeesHashtable;
        /// <summary>
        /// Source icon ImageKey to the ImageKey of the entity created for it, filled by
        /// Migrate(IIconLibrary) and read by PostMigrate. Dictionary.Add throws on a repeated
        /// source key, so a duplicate key, or migrating icons twice on one instance, stops the icon
        /// loop.
        /// </summary>
        private Dictionary<string, string> _iconMapper;

        /// <summary>
        /// Context shared by every overload except the excitation paths, whose services get no
        /// context argument. Entities left tracked by one call are written by the next SaveChanges
        /// on this context in any later call.
        /// </summary>
        private MachineryDataModel _model;

        public event MigrateProgressInfoHandler MigrateProgressInfo;

        public event MigrateProgressErrorHandler MigrateProgressError;

        /// <summary>
        /// A value containing ';' is taken as a full connection string and stored in the static
        /// ConnectionString; otherwise the static value comes from configuration. In both cases the
        /// argument itself goes to the context constructor, and the static value is shared by all
        /// instances. A null argument throws at Contains.
        /// </summary>
        public DataMigration(string modelOrConnectionString)
        {
            if (modelOrConnectionString.Contains(";"))
            {
                MachineryDataModel.ConnectionString = modelOrConnectionString;
            }
            else
            {
                MachineryDataModel.ConnectionString = ConfigurationHelper.GetEFConnectionString(true);
            }
            _model = new MachineryDataModel(modelOrConnectionString);
            
            // Empty handlers keep both events non-null, so the Migrate methods raise them without
            // null checks.
            MigrateProgressInfo += (string info) => { };
            MigrateProgressError += (Exception ex, string errorMessage) => { };
            _employeesHashtable = new Hashtable();
            _iconMapper = new Dictionary<string, string>();
        }
        /// <summary>
        /// Uses the name "MachineryDataModel" both as the static setting and as the context
        /// constructor argument.
        /// </summary>
        public DataMigration()
        {
            MachineryDataModel.ConnectionString = "MachineryDataModel";
            _model = new MachineryDataModel(MachineryDataModel.ConnectionString);
            MigrateProgressInfo += (string info) => { };
            MigrateProgressError += (Exception ex, string errorMessage) => { };
            _employeesHashtable = new Hashtable();
            _iconMapper = new Dictionary<string, string>();
        }

        #region IDataMigration Members

        /// <summary>
        /// No work is done here; all setup happens in the constructors.
        /// </summary>
        public void Prepare()
        {
        }

        /// <summary>
        /// Applies the icon key mapping, so it must come after Migrate(IIconLibrary).
        /// </summary>
        public void CleanUp()
        {
            PostMigrate();
        }

        /// <summary>
        /// A department with a null or empty ShortName is skipped with no message. Every other
        /// department is saved on its own, and a failure is reported through the error event before
        /// the loop moves on.
        /// </summary>
        public void Migrate(IList<IDepartment> departments)
        {
            DateTime start = DateTime.Now;
            foreach(IDepartment dep in departments)
            {
                try
                {
                    if (string.IsNullOrEmpty(dep.ShortName))
                        continue;
                    DepartmentEntity efDepartment = _model.Departments.Create();
                    string shortname = dep.ShortName;
                    efDepartment.ShortName = shortname;
                    efDepartment.LongName = dep.LongName;
                    efDepartment.IsHistorical = dep.IsHistorical;
                    _model.Departments.Add(efDepartment);
                    // Saving per item means one failure only loses that department; a failed
                    // entity is detached from the context, so later saves are not affected.
                    try
                    {
                        _model.SaveChanges();
                    }
                    catch
                    {
                        _model.Entry(efDepartment).State = EntityState.Detached;
                        throw;
                    }
                    MigrateProgressInfo("Department " + dep.ShortName + " is migrated to EF.");
                }
                catch (Exception ex)
                {
                    MigrateProgressError(ex, "Department " + dep.ShortName + " failed to migrate to EF. ");
                }
            }
        }

        /// <summary>
        /// A null, empty or whitespace-only signature is skipped with an info message. Find looks
        /// up by primary key, so the signature acts as the key and one already saved, in this run
        /// or before, is skipped as a duplicate. Example: five employees, one blank and one
        /// duplicate, end with "... to Add 3 employees".
        /// </summary>
        public void Migrate(IList<IEmployee> employees)
        {
            DateTime start = DateTime.Now;
            int count = 0;
            foreach(IEmployee emp in employees)
            {
                try
                {
                    if (string.IsNullOrEmpty(emp.Signature) || string.IsNullOrEmpty(emp.Signature.Trim()))
                    {
                        MigrateProgressInfo("Employee (" + emp.Signature + ") has empty signature. it's skipped.");
                        continue;
                    }
                    if (_model.Employees.Find(emp.Signature) != null)
                    {
                        MigrateProgressInfo("Employee (" + emp.Signature + ") is duplicated. it's skipped.");
                        continue;
                    }
                    EmployeeEntity efEmployee = _model.Employees.Create();
                    efEmployee.FirstName = emp.FirstName;
                    efEmployee.LastName = emp.LastName;
                    efEmployee.Signature = emp.Signature;
                    // Without a matching entry the department stays unset.
                    if (_employeesHashtable.ContainsKey(emp.Signature))
                        efEmployee.DepartmentShortName = (string)_employeesHashtable[emp.Signature];
                    efEmployee.IsHistorical = emp.IsHistorical;
                    efEmployee.IsOrgAdmin = emp.IsOrgAdmin;
                    efEmployee.IsToolAdmin = emp.IsToolAdmin;
                    _model.Employees.Add(efEmployee);
                    try
                    {
                        _model.SaveChanges();
                    }
                    catch
                    {
                        _model.Entry(efEmployee).State = EntityState.Detached;
                        throw;
                    }
                    // Counts only employees whose save succeeded, for the summary message.
                    count++;
                    MigrateProgressInfo("Employee (" + emp.Signature + ") is migrated to EF.");
                }
                catch (Exception ex)
                {
                    MigrateProgressError(ex, "Failed to migrate Employee (" + emp.Signature + ") to EF.");
                }
            }
            TimeSpan costedTime = DateTime.Now - start;
            MigrateProgressInfo(String.Format("{0} seconds to Add {1} employees into EF database.", costedTime.TotalSeconds, count));
        }

        /// <summary>
        /// Codes are added through the service on the shared context and written by one
        /// SaveChanges. Nothing is caught here, so any failure propagates to the caller. The time
        /// is taken before SaveChanges, so the reported seconds exclude the database write.
        /// </summary>
        public void Migrate(IDesignCodeLibrary library)
        {
            DateTime start = DateTime.Now;
            foreach (var code in (library.DesignCodes))
            {
                new DesignCodeServices(_model).CreateDesignCode(code);
            }
            TimeSpan costedTime = DateTime.Now - start;
            _model.SaveChanges();
            MigrateProgressInfo(String.Format("{0} seconds to add {1} design codes into EF database.", costedTime.TotalSeconds, library.DesignCodes.Count));
        }

        /// <summary>
        /// Each pair becomes one entity, all written by a single SaveChanges; failures propagate.
        /// Here the time is taken after the save, so it includes the write.
        /// </summary>
        public void Migrate(IDictionary<string, string> miscs)
        {
            DateTime start = DateTime.Now;
            foreach (KeyValuePair<string, string> pair in miscs)
            {
                new MiscEntityServices(_model).CreateMiscEntity(pair.Key, pair.Value);
            }
            _model.SaveChanges();
            TimeSpan costedTime = DateTime.Now - start;
            MigrateProgressInfo(String.Format("{0} seconds to add {1} key-value pairs into EF database.", costedTime.TotalSeconds, miscs.Count));
        }

        /// <summary>
        /// Nothing here catches exceptions or calls SaveChanges itself.
        /// </summary>
        public void Migrate(IIconLibrary library)
        {
            DateTime start = DateTime.Now;
            foreach (var icon in library.Icons)
            {
                var entity = new IconServices(_model).CreateIconEntity(icon);
                // Records the key change so PostMigrate can repoint functions at the new key.
                _iconMapper.Add(icon.ImageKey, entity.ImageKey);
            } 
            TimeSpan costedTime = DateTime.Now - start;
            MigrateProgressInfo(String.Format("{0} seconds to add {1} icons into EF database.", costedTime.TotalSeconds, library.Icons.Count));
        }

        /// <summary>
        /// Each tool passes three stages, each with its own error report: create the tool if
        /// missing, fetch its versions, create each revision. A failure in either of the first two
        /// skips to the next tool; a revision failure skips only that revision.
        /// </summary>
        public void Migrate(ICalculationToolLibrary library)
        {
            DateTime start = DateTime.Now;
            foreach (var toolFromLib in library.ToolsFromLibrary)
            {
                IList<ICalculationTool> versions = null;
                CalculationToolEntity existingTool = null;
                try
                {
                    MigrateProgressInfo("Start to migrate Calculation Tool [" + toolFromLib.Name + "].");
                    existingTool = new CalculationToolServices(_model).CreateCalculationToolIfMissing(toolFromLib);
                }
                catch (Exception ex)
                {
                    MigrateProgressError(ex, "Failed to migrate Calculation Tool " + toolFromLib.Name);
                    continue;
                }
                try
                {
                    // If fetching versions fails, the tool entity from the first stage stays
                    // tracked and is still written by the final SaveChanges.
                    versions = library.GetVersions(toolFromLib);
                    MigrateProgressInfo(String.Format("Retrieved {0} versions", versions.Count));
                }
                catch (Exception ex)
                {
                    MigrateProgressError(ex, "Failed to retrieve revisions of Calculation Tool " + toolFromLib.Name);
                    continue;
                }
                foreach (var version in versions)
                {
                    try
                    {
                        // Revisions attach to the tool through its OID.
                        new ToolRevisionServices(_model).CreateRevision(existingTool.OID, version);
                        MigrateProgressInfo(String.Format("Revision {0} migrated.", version.Version));
                    }
                    catch (Exception ex)
                    {
                        MigrateProgressError(ex, String.Format("Failed to migrate revision {0}.", version.Version));
                    }
                }
            }
            // Revisions logged above are written only here; an exception from this save propagates
            // to the caller.
            _model.SaveChanges();
            TimeSpan costedTime = DateTime.Now - start;
            MigrateProgressInfo(String.Format("{0} seconds to add {1} tool templates into EF database.", costedTime.TotalSeconds, library.ToolsFromLibrary.Count));
        }

        /// <summary>
        /// Passes no skip list, so every project is attempted; the returned statuses are not passed
        /// on.
        /// </summary>
        public void Migrate(ILightProjectsProxy projects)
        {
            this.Migrate(projects, null);
        }
        /// <summary>
        /// Returns one status per attempted project; projects skipped through the list get no
        /// entry. Feeding an earlier result back as skipped resumes a run.
        /// </summary>
        public IList<ProjectMigrationStatus> Migrate(ILightProjectsProxy projects, IList<ProjectMigrationStatus> skipped)
        {
            // cnt is the last index, so the inclusive loop covers indices 0 to Count-1.
            int cnt = projects.Count() - 1;
            List<ProjectMigrationStatus> statusList = new List<ProjectMigrationStatus>();
            for (int i = 0; i <= cnt; i++)
            {
                ILightProjectProxy project = projects[i];
                // Only successful earlier entries skip. Example: an entry with this project's ID
                // but IsSuccessfullyMigrated false does not match, so the project is tried again.
                if (skipped != null && skipped.FirstOrDefault(s => s.OriginalID == project.LightProjectID && s.IsSuccessfullyMigrated) != null)
                {
                    continue;
                }
                DateTime start = DateTime.Now;
                // Snapshot of entities already pending before this project, so a failure can
                // detach only what this attempt added.
                List<object> pending = _model.ChangeTracker.Entries().Where(e => e.State == EntityState.Added).Select(e => e.Entity).ToList();
                try
                {
                    MigrateProgressInfo(string.Format("Start migrating [{0}]: [{1}].", i, project.ProjectName));
                    ProjectEntity efProject = _model.Projects.Create();
                    efProject.CopyPropertiesFrom(project, _model);
                    _model.Projects.Add(efProject);
                    _model.SaveChanges();
                    statusList.Add(new ProjectMigrationStatus() { ProjectName = project.ProjectName, OriginalID = project.LightProjectID, IsSuccessfullyMigrated = true });
                    TimeSpan costedTime = DateTime.Now - start;
                    MigrateProgressInfo(string.Format("{0} seconds to add project [{1}] into EF database", costedTime.TotalSeconds, project.ProjectName??"noname"));
                }
                catch (InvalidCastException ice)
                {
                    // Without detaching, the failed project's entities would stay Added and make
                    // every following SaveChanges fail too.
                    DetachAddedExcept(pending);
                    statusList.Add(new ProjectMigrationStatus() { ProjectName = project.ProjectName, OriginalID = project.LightProjectID, IsSuccessfullyMigrated = false });
                    MigrateProgressError(ice, project.ProjectName + " encounters error in migrating. \nPlease manually export it and import in Entity Framework environment.");
                }
                catch (OutOfMemoryException)
                {
                    // Recorded, then rethrown, ending the whole run; added entities are not
                    // detached and statusList does not reach the caller.
                    statusList.Add(new ProjectMigrationStatus() { ProjectName = project.ProjectName, OriginalID = project.LightProjectID, IsSuccessfullyMigrated = false });
                    throw;
                }
                catch (Exception ex)
                {
                    DetachAddedExcept(pending);
                    statusList.Add(new ProjectMigrationStatus() { ProjectName = project.ProjectName, OriginalID = project.LightProjectID, IsSuccessfullyMigrated = false });
                    MigrateProgressError(ex, project.ProjectName + " encounters error in migrating. \nPlease manually export it and import in Entity Framework environment.");
                }
            }
            return statusList;
        }
       
        /// <summary>
        /// Migrates the first source project whose name matches. If the source list is null or has
        /// no match, a failure status with Guid.Empty is returned and nothing changes.
        /// </summary>
        public ProjectMigrationStatus Migrate(ILightProjectsProxy projects, string projectName, DuplicateNameMigrateOptions option)
        {
            ILightProjectProxy sourceProject = projects != null ? projects.FirstOrDefault(p => p.ProjectName == projectName) : null;
            if (sourceProject == null)
            {
                return new ProjectMigrationStatus() { ProjectName = projectName, OriginalID = Guid.Empty, IsSuccessfullyMigrated = false };
            }
            // A clash means an EF project whose Folder equals the source name.
            if (_model.Projects.FirstOrDefault(p => p.Folder == projectName) == null)
            {
                return MigrateSpecificProject(sourceProject, DuplicateNameMigrateOptions.Omitted);
            }
            else
            {
                if (option == DuplicateNameMigrateOptions.Skip)
                {
                    // Skip leaves the database untouched but reports failure with the real source
                    // ID.
                    return new ProjectMigrationStatus() { ProjectName = projectName, OriginalID = sourceProject.LightProjectID, IsSuccessfullyMigrated = false };
                }
                else
                {
                    // Overwrite and Rename go on with their option. Any other value, such as
                    // Omitted or a combined 3, matches neither branch in MigrateSpecificProject
                    // and is added under the same Folder.
                    return MigrateSpecificProject(sourceProject, option);
                }
            }
        }

        /// <summary>
        /// Unknown library types fall through to default and do nothing.
        /// </summary>
        public void Migrate(IExcitationLibrary library, ExcitationLibraryType excitationType)
        {
            switch (excitationType)
            {
                case ExcitationLibraryType.EngineExcitation:
                    MigrateEngineLibrary(library);
                    break;
                case ExcitationLibraryType.MANMassElastic:
                    MigrateManMassElastic(library);
                    break;
                case ExcitationLibraryType.CrankShaft:
                    MigrateCrankShaft(library);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Loads every Function and rewrites its IconKey when that key was mapped during icon
        /// migration; unmapped keys are left as they are. A null IconKey makes ContainsKey throw.
        /// All changes are written by one SaveChanges.
        /// </summary>
        public void PostMigrate()
        {
            foreach (var function in _model.Functions.ToList())
            {
                if (_iconMapper.ContainsKey(function.IconKey))
                {
                    function.IconKey = _iconMapper[function.IconKey];
                }
            }
            _model.SaveChanges();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Detaches every Added entry not in keep, matched by Equals. Example: keep holds A and B,
        /// a failed project added P and its child C; P and C are detached, while A and B stay for a
        /// later save.
        /// </summary>
        private void DetachAddedExcept(List<object> keep)
        {
            // ToList materialises the matches before states change, so the change tracker is not
            // modified while it is being enumerated.
            foreach (var entry in _model.ChangeTracker.Entries().Where(e => e.State == EntityState.Added && !keep.Contains(e.Entity)).ToList())
            {
                entry.State = EntityState.Detached;
            }
        }
      
        /// <summary>
        /// Each file is saved on its own through the service, so one failure only loses that file.
        /// The summary reports successes against the total, e.g. 8 saved out of 10 gives "8 / 10".
        /// </summary>
        private void MigrateEngineLibrary(IExcitationLibrary library)
        {
            DateTime start = DateTime.Now;
            EngineLibrary efLibrary = new EngineLibrary();
            // Loads the library's file list; it has to run before Files is read.
            library.GetFilesFromDataBase();
            int cnt = 0;
            foreach (IToolFile item in library.Files)
            {
                try
                {
                    // These services get no context argument, unlike those used for design codes
                    // and tools.
                    Excitation efExcitation = new EngineExcitationServices().CreateEngineExcitation();
                    byte[] dataContent = library.ExportOriginalFileContent(item, null);
                    // The exported content is read to the end as text and stored next to the
                    // original bytes.
                    string calc = new StreamReader(library.ExportNauticusFileContent(item)).ReadToEnd();
                    efExcitation.CopyPropertiesFrom(item, dataContent, calc);
                    new EngineExcitationServices().SaveEngineExcitation(efExcitation, SavingType.Add);
                    cnt++;
                    MigrateProgressInfo(String.Format("Engine Excitation {0} ({1}) is migrated.", item.FileName, item.ID));
                }
                catch (Exception ex)
                {
                    MigrateProgressError(ex, String.Format("Failed to migrate Engine Excitation {0} ({1}).", item.FileName, item.ID));
                }
            }
            TimeSpan costedTime = DateTime.Now - start;
            MigrateProgressInfo(string.Format("{0} seconds to add {1} / {2} harmonic files into EF database", costedTime.TotalSeconds, cnt, library.Files.Count));
        }
       
        private void MigrateCrankShaft(IExcitationLibrary library)
        {
            DateTime start = DateTime.Now;
            GALDALOR.NMCP.WorkflowManager.EntityFramework.CrankShaftLibrary efLibrary = new GALDALOR.NMCP.WorkflowManager.EntityFramework.CrankShaftLibrary();
            library.GetFilesFromDataBase();
            int cnt = 0;
            foreach (IToolFile item in library.Files)
            {
                try
                {
                    CrankShaft efCrankShaft = new CrankShaftServices().CreateCrankShaft();
                    // The exported content is decoded as UTF-8 and used as a file path; the bytes
                    // stored are that file's contents. A missing or unreadable file throws and is
                    // reported for that item only.
                    byte[] dataContent = File.ReadAllBytes(Encoding.UTF8.GetString(library.ExportOriginalFileContent(item, null)));
                    efCrankShaft.CopyPropertiesFrom(item, dataContent);
                    new CrankShaftServices().SaveCrankShaft(efCrankShaft, SavingType.Add);
                    cnt++;
                    MigrateProgressInfo("Crank Shaft model " + item.FileName + " is migrated.");
                }
                catch (Exception ex)
                {
                    MigrateProgressError(ex, String.Format("Failed to migrate Crank Shaft {0} ({1}).", item.FileName, item.ID));
                }
            }
            TimeSpan costedTime = DateTime.Now - start;
            MigrateProgressInfo(string.Format("{0} seconds to add {1} / {2} Crank Shaft model files into EF database", costedTime.TotalSeconds, cnt, library.Files.Count));
        }
        private void MigrateManMassElastic(IExcitationLibrary library)
        {
            DateTime start = DateTime.Now;
            GALDALOR.NMCP.WorkflowManager.EntityFramework.MANMassElasticLibrary efLibrary = new GALDALOR.NMCP.WorkflowManager.EntityFramework.MANMassElasticLibrary();
            library.GetFilesFromDataBase();
            int cnt = 0;
            foreach (IToolFile item in library.Files)
            {
                try
                {
                    MassElastic efMassElastic = new MANMassElasticServices().CreateMANMassElastic(); 
                    // Unlike the crank shaft path, the exported bytes are stored as they are.
                    byte[] dataContent = library.ExportOriginalFileContent(item, null);
                    efMassElastic.CopyPropertiesFrom(item, dataContent);
                    new MANMassElasticServices().SaveMANMassElastic(efMassElastic, SavingType.Add);
                    cnt++;
                    MigrateProgressInfo(String.Format("Man Mass Elastic {0} ({1}) is migrated.", item.FileName, item.ID));
                }
                catch (Exception ex)
                {
                    MigrateProgressError(ex, String.Format("Failed to migrate Mass Elastic {0} ({1}).", item.FileName, item.ID));
                }
            }
            TimeSpan costedTime = DateTime.Now - start;
            MigrateProgressInfo(string.Format("{0} seconds to add {1} / {2} Mass Elastic files into EF database", costedTime.TotalSeconds, cnt, library.Files.Count));
        }

        /// <summary>
        /// Adds one project under the given option, with one SaveChanges for the whole change. A
        /// null source returns a "noname" failure status.
        /// </summary>
        private ProjectMigrationStatus MigrateSpecificProject(ILightProjectProxy source, DuplicateNameMigrateOptions options)
        {
            if (source == null)
            {
                return new ProjectMigrationStatus() { ProjectName = "noname", OriginalID = Guid.Empty, IsSuccessfullyMigrated = false };
            }
            ProjectMigrationStatus status = null;
            ProjectEntity existing = _model.Projects.FirstOrDefault(p => p.Folder == source.ProjectName);
            try
            {
                DateTime start = DateTime.Now;
                MigrateProgressInfo("Start migrating [" + source.ProjectName + "].");
                if (options == DuplicateNameMigrateOptions.Overwrite && existing != null)
                {
                    // The removal and the new project's add are written by the same SaveChanges,
                    // which EF wraps in one transaction, so a failed save commits neither.
                    _model.Projects.Remove(existing);
                }
                ProjectEntity efProject = _model.Projects.Create();
                efProject.CopyPropertiesFrom(source, _model);
                if (options == DuplicateNameMigrateOptions.Rename)
                {
                    // The local timestamp in format yyyy-MM-dd_HH-mm-ss keeps the new Folder
                    // distinct, e.g. "Hull" becomes "Hull <timestamp> migrated".
                    efProject.Folder = source.ProjectName + " " + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + " migrated";
                }
                _model.Projects.Add(efProject);
                _model.SaveChanges();
                status = new ProjectMigrationStatus() { ProjectName = source.ProjectName, OriginalID = source.LightProjectID, IsSuccessfullyMigrated = true };
                TimeSpan costedTime = DateTime.Now - start;
                // Every option other than Overwrite, Omitted included, gets the new-name message
                // showing the final Folder.
                if (options == DuplicateNameMigrateOptions.Overwrite)
                {
                    MigrateProgressInfo(string.Format("{0} seconds to overwrite project [{1}] in EF database.", costedTime.TotalSeconds, source.ProjectName));
                }
                else
                {
                    MigrateProgressInfo(string.Format("{0} seconds to add project [{1}] into EF database with new name [{2}].", costedTime.TotalSeconds, source.ProjectName, efProject.Folder));
                }
            }
            catch (InvalidCastException ice)
            {
                status = new ProjectMigrationStatus() { ProjectName = source.ProjectName, OriginalID = source.LightProjectID, IsSuccessfullyMigrated = false };
                MigrateProgressError(ice, source.ProjectName + " encounters error in migrating. \nPlease manually export it and import in Entity Framework environment.");
            }
            catch (OutOfMemoryException)
            {
                status = new ProjectMigrationStatus() { ProjectName = source.ProjectName, OriginalID = source.LightProjectID, IsSuccessfullyMigrated = false };
                throw;
            }
            catch (Exception ex)
            {
                status = new ProjectMigrationStatus() { ProjectName = source.ProjectName, OriginalID = source.LightProjectID, IsSuccessfullyMigrated = false };
                MigrateProgressError(ex, source.ProjectName + " encounters error in migrating. \nPlease manually export it and import in Entity Framework environment.");
            }
            return status;
        }

        #endregion
    }

    /// <summary>
    /// Outcome of one project attempt. OriginalID ties it back to the source project, which is how
    /// the resume overload recognises projects that already succeeded.
    /// </summary>
    public class ProjectMigrationStatus
    {
        public string ProjectName { get; set; }
        public Guid OriginalID { get; set; }
        public bool IsSuccessfullyMigrated { get; set; }
    }
}
