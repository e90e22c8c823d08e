/*
 * Copies data read through BRUMReader into the EF models by handing each set to the wrapped
 * DataMigration object, timing and logging every step. Migrate runs a fixed order: Prepare,
 * departments, employees, misc data, design codes, engine libraries, icons, tools, then projects,
 * then CleanUp. Projects are split into index ranges of AppSettings.Divisor, and each range is
 * migrated one at a time, either by relaunching this executable with the range as two arguments or
 * on a BackgroundWorker. Per-project outcomes are kept in an XML file whose path comes from
 * AppSettings; it is read before each range is migrated and updated after it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using GALDALOR.NMCP.Server.DataMigration;
using GALDALOR.NMCP.WorkflowManager.Models;
using System.IO;
using System.Xml.Linq;


namespace GALDALOR.NMCP.Server.EF.DataMigration
{
    /// <summary>
    /// The main migrator to EF models in sql server.
    /// </summary>
    public class DataMigrator
    {
        #region fields

        private StringBuilder sb = new StringBuilder();
        /// <summary>
        /// Shared logger. The constructor's handlers also forward dm's progress messages and errors
        /// into it.
        /// </summary>
        private LogTool log = new LogTool("DataMigrator");
        /// <summary>
        /// One DataMigration instance, built in the constructor, that every migration method on
        /// this object calls.
        /// </summary>
        private GALDALOR.NMCP.Server.DataMigration.DataMigration dm;

        #endregion

        #region c'tor

        public DataMigrator()
        {
            // The data model comes from a fresh AppSettings. The two handlers send dm's progress
            // text and errors into this class's log, so inner steps appear in the same log.
            dm = new GALDALOR.NMCP.Server.DataMigration.DataMigration(new AppSettings().MachineryDataModel);
            dm.MigrateProgressInfo += (str) => { log.LogInfo(str); };
            dm.MigrateProgressError += (ex, err) => { log.LogError(ex, err); };
        }

        #endregion

        #region public methods

        /// <summary>
        /// Ad hoc in-process run over the projects the reader returns for 0 to 300. It skips
        /// Prepare, the XML status file and CleanUp, and any exception is logged rather than
        /// thrown.
        /// </summary>
        public void MigrateTest()
        {
            try
            {
                DateTime startTime = DateTime.Now;
                dm.Migrate(BRUMReader.GetProjects(0, 300));
                DateTime endTime = DateTime.Now;

                log.LogInfo("Migrate MAN Mass Elastic library consumes [" + (endTime - startTime).TotalSeconds + "] seconds.");
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failed to migrate projects.");
            }
        }

        /// <summary>
        /// Main entrance to migrate all data to mssql.
        /// Sequential sequence is important:
        /// 1) Departments and Engineers
        /// 2) Design code
        /// 3) Libraries
        /// 4) Projects and attached data
        /// </summary>
        public void Migrate()
        {
            DateTime startTime = DateTime.Now;

            // Prepare is outside any try, so a failure here escapes Migrate before any data is
            // moved.
            dm.Prepare();

            // Each step catches and logs its own exceptions, so a failing step does not stop the
            // later ones. The order only decides what has already been written when each step
            // starts.
            MigrateDepartments();
            MigrateEmployees();
            MigrateMiscs();
            MigrateDesignCodes();
            MigrateEngineLibrary();
            MigrateIcons();
            MigrateToolLibrary();

            // Runs project ranges in child processes and blocks until the last one exits, so
            // CleanUp below only runs after all project migration is over.
            MigrateProjectsInNewProcesses();

            try
            {
                // A CleanUp failure is only logged; the total time is still reported.
                dm.CleanUp();
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Cannot clean up the migration intermediate data.");
            }

            DateTime endTime = DateTime.Now;

            log.LogInfo("==========");
            log.LogInfo("Data migration finished in " + (endTime - startTime).TotalSeconds + " seconds.");
        }

        #endregion

        #region internal methods

        /// <summary>
        /// Same pattern as the other single-source steps: time the call, hand the reader's data to
        /// dm, log any exception, then log the elapsed seconds whether or not it failed.
        /// </summary>
        internal void MigrateDesignCodes()
        {
            DateTime startTime = DateTime.Now;
            try
            {
                dm.Migrate(BRUMReader.GetDesignCodes());
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Cannot migrate design codes");
            }

            DateTime endTime = DateTime.Now;
            log.LogInfo("Migrate design codes consumes [" + (endTime - startTime).TotalSeconds + "] seconds.");
        }

        internal void MigrateMiscs()
        {
            DateTime startTime = DateTime.Now;
            try
            {
                dm.Migrate(BRUMReader.GetMiscs());
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Cannot migrate misc data");
            }

            DateTime endTime = DateTime.Now;
            log.LogInfo("Migrate misc data consumes [" + (endTime - startTime).TotalSeconds + "] seconds.");
        }

        internal void MigrateDepartments()
        {
            DateTime startTime = DateTime.Now;
            try
            {
                dm.Migrate(BRUMReader.GetAllDepartments());
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Cannot migrate Departments.");
            }

            DateTime endTime = DateTime.Now;
            log.LogInfo("Migrate Departments consumes [" + (endTime - startTime).TotalSeconds + "] seconds.");
        }

        internal void MigrateEmployees()
        {
            DateTime startTime = DateTime.Now;
            try
            {
                dm.Migrate(BRUMReader.GetEmployees());
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Cannot migrate Employees");
            }

            DateTime endTime = DateTime.Now;
            log.LogInfo("Migrate Employees consumes [" + (endTime - startTime).TotalSeconds + "] seconds.");
        }

        internal void MigrateIcons()
        {
            DateTime startTime = DateTime.Now;
            try
            {
                dm.Migrate(BRUMReader.GetIconLibrary());
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Cannot migrate icon library");
            }

            DateTime endTime = DateTime.Now;
            log.LogInfo("Migrate icon library consumes [" + (endTime - startTime).TotalSeconds + "] seconds.");
        }

        /// <summary>
        /// Migrates three excitation libraries, each passed with its ExcitationLibraryType tag and
        /// wrapped in its own try, so a failure in one still lets the next run. Each is timed
        /// separately by resetting startTime.
        /// </summary>
        internal void MigrateEngineLibrary()
        {
            // engine excitation
            DateTime startTime = DateTime.Now;
            try
            {
                dm.Migrate(BRUMReader.GetEngineExcitationLibrary(), ExcitationLibraryType.EngineExcitation);
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Cannot migrate engine excitation library.");
            }

            DateTime endTime = DateTime.Now;
            log.LogInfo("Migrate engine excitation library consumes [" + (endTime - startTime).TotalSeconds + "] seconds.");

            // man mass elastic
            startTime = DateTime.Now;
            try
            {
                dm.Migrate(BRUMReader.GetManMassElasticLibrary(), ExcitationLibraryType.MANMassElastic);
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Cannot migrate MAN mass elastic library.");
            }

            endTime = DateTime.Now;
            log.LogInfo("Migrate mass elastic library consumes [" + (endTime - startTime).TotalSeconds + "] seconds.");

            // crank shaft
            startTime = DateTime.Now;
            try
            {
                dm.Migrate(BRUMReader.GetCrankShaftLibrary(), ExcitationLibraryType.CrankShaft);
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Cannot migrate crank shaft library.");
            }

            endTime = DateTime.Now;
            log.LogInfo("Migrate crank shaft models consumes [" + (endTime - startTime).TotalSeconds + "] seconds.");
        }

        /// <summary>
        /// DoWork handler for MigrateProjectsInBackgroundWorker. The argument must be a string
        /// "start,end". For example, "100,199" splits into two parts and calls MigrateProjects(100,
        /// 199). A null or empty string, any other number of parts, or a non-integer part makes it
        /// return without migrating or logging anything.
        /// </summary>
        private void MigrateProjectsWorkPartition(object sender, DoWorkEventArgs e)
        {
            string numbers = (string)e.Argument;
            if (string.IsNullOrEmpty(numbers))
            {
                return;
            }

            string[] numArray = numbers.Split(',');
            if (numArray.Length != 2)
            {
                return;
            }

            int startIndex, endIndex;
            if (int.TryParse(numArray[0], out startIndex) && int.TryParse(numArray[1], out endIndex))
            {
                MigrateProjects(startIndex, endIndex);
            }
        }

        internal void MigrateToolLibrary()
        {
            DateTime startTime = DateTime.Now;
            try
            {
                dm.Migrate(BRUMReader.GetToolLibrary());
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Cannot migrate Calculation tool library");
            }

            DateTime endTime = DateTime.Now;
            log.LogInfo("Migrate calculation tool library consumes [" + (endTime - startTime).TotalSeconds + "] seconds.");
        }

        #endregion

        #region multi-processes


        /// <summary>
        /// Splits all projects into consecutive ranges of Divisor and migrates each range in a
        /// child process started from this same executable. Example: 250 projects and Divisor 100
        /// give quotient 2 and the ranges 0-99, 100-199 and 200-249, with the last one clamped to
        /// totalNumber - 1. A Divisor of zero throws DivideByZeroException, which is caught and
        /// logged.
        /// </summary>
        public void MigrateProjectsInNewProcesses()
        {
            DateTime startTime = DateTime.Now;
            try
            {
                int totalNumber = BRUMReader.TotalProjectsNumber();
                int divisor = new AppSettings().Divisor;
                int quotient = totalNumber / divisor;
                for (int i = 0; i <= quotient; i++)
                {
                    int startIndex = i * divisor;
                    int endIndex = startIndex + divisor - 1;
                    if (endIndex > totalNumber - 1)
                    {
                        endIndex = totalNumber - 1;
                    }

                    Process process = new Process();
                    // Executable is the current process's module name, so the child is this
                    // program run again from its base directory with " start end" as arguments.
                    process.StartInfo = new ProcessStartInfo(AppDomain.CurrentDomain.BaseDirectory + Executable,
                        string.Format(" {0} {1}", startIndex, endIndex));
                    process.Exited += Process_Exited;
                    process.Start();
                    // Polling until exit makes the ranges run one at a time; the next child starts
                    // only after this one ends.
                    while (!process.HasExited)
                    {
                        Thread.Sleep(2000);
                    }
                }
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failed to migrate projects in new processes.");
            }

            DateTime endTime = DateTime.Now;
            log.LogInfo("Migrate projects consumes [" + (endTime - startTime).TotalSeconds + "] seconds.");
        }

        /// <summary>
        /// Same splitting as the parameterless overload, but within startIndex..endIndex inclusive.
        /// Example: 100 to 349 with Divisor 100 gives total 250, quotient 2, and the ranges
        /// 100-199, 200-299 and 300-349, with the last one clamped to endIndex.
        /// </summary>
        public void MigrateProjectsInNewProcesses(int startIndex, int endIndex)
        {
            DateTime startTime = DateTime.Now;
            try
            {
                int total = endIndex - startIndex + 1;
                int divisor = new AppSettings().Divisor;
                int quotient = total / divisor;
                for (int i = 0; i <= quotient; i++)
                {
                    bool isStopping = false;

                    int start = startIndex + i * divisor;
                    int end = start + divisor - 1;
                    if (end > endIndex)
                    {
                        end = endIndex;
                    }

                    Process process = new Process();
                    process.StartInfo = new ProcessStartInfo(AppDomain.CurrentDomain.BaseDirectory + Executable,
                        string.Format(" {0} {1}", start, end));
                    process.Exited += Process_Exited;
                    process.Start();
                    while (!process.HasExited)
                    {
                        Thread.Sleep(2000);
                    }

                    // An exit code of -1 from a child stops all remaining ranges; any other code
                    // moves on to the next range.
                    if (process.ExitCode == -1)
                    {
                        // mssql duplicated account name issue
                        isStopping = true;
                    }

                    if (isStopping)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failed to migrate projects in new processes.");
            }
            DateTime endTime = DateTime.Now;
            log.LogInfo("Migrate projects consumes [" + (endTime - startTime).TotalSeconds + "] seconds.");
        }

        /// <summary>
        /// Logs a fixed message without reading the exit code or which range the process handled.
        /// </summary>
        void Process_Exited(object sender, EventArgs e)
        {
            log.LogInfo("A process migrating projects exited.");
        }

        /// <summary>
        /// Migrates projects and its attached data in mssql with background workers.
        /// </summary>
        public void MigrateProjectsInBackgroundWorker()
        {
            DateTime startTime = DateTime.Now;

            try
            {
                // Ranges are computed as in MigrateProjectsInNewProcesses. For example, 250
                // projects with Divisor 100 give 0-99, 100-199 and 200-249.
                int totalNumber = BRUMReader.TotalProjectsNumber();
                int divisor = new AppSettings().Divisor;
                int quotient = totalNumber / divisor;
                for (int i = 0; i <= quotient; i++)
                {
                    int startIndex = i * divisor;
                    int endIndex = startIndex + divisor - 1;
                    if (endIndex > totalNumber - 1)
                    {
                        endIndex = totalNumber - 1;
                    }

                    // Each range gets a new BackgroundWorker that runs
                    // MigrateProjectsWorkPartition with "start,end". Polling IsBusy makes the
                    // ranges run one after another, so the calling thread still waits for each
                    // range.
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(MigrateProjectsWorkPartition);
                    worker.RunWorkerAsync(string.Format("{0},{1}", startIndex, endIndex));
                    while (worker.IsBusy)
                    {
                        Thread.Sleep(2000);
                    }
                }
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Cannot migrate projects and its attached data in backgroundworkers.");
            }

            DateTime endTime = DateTime.Now;
            log.LogInfo("Migrate projects consumes [" + (endTime - startTime).TotalSeconds + "] seconds.");
        }

        #endregion

        #region core migrate

        /// <summary>
        /// Migrate projects
        /// </summary>
        public void MigrateProjects(int startIndex, int endIndex)
        {
            // Reads the projects in the index range, loads any status already recorded for them in
            // the XML file, lets dm migrate with that list, then writes the returned statuses back
            // to the file.
            try
            {
                log.LogInfo("Start..........");

                // project
                ILightProjectsProxy ILightProjectsProxy = BRUMReader.GetProjects(startIndex, endIndex);
                // The stored status list is null when the file is missing or unreadable, and it is
                // passed to dm alongside the projects either way.
                IList<ProjectMigrationStatus> migratedProjects = SkipMigratedProjects(ILightProjectsProxy);
                IList<ProjectMigrationStatus> migratedStatus = dm.Migrate(ILightProjectsProxy, migratedProjects);
                NoteDownMigratedProjects(migratedStatus);
            }
            catch (OutOfMemoryException outofMemEx)
            {
                // Out-of-memory gets its own message. Like any other exception it is logged, and
                // the method still returns normally.
                log.LogError(outofMemEx, "Out of Memory exception occurs. Please terminate the process.");
            }
            catch (Exception ex)
            {
                log.LogError(ex, string.Format("Failed to migrate projects from {0} to {1}", startIndex, endIndex));
            }

            // This is logged after success or failure alike, so it does not mean the range
            // succeeded.
            log.LogInfo(string.Format("Migrate projects {0} to {1}.", startIndex, endIndex));
        }

        /// <summary>
        /// Use case 3.1 - Maintenance, migrate projects one by one.
        /// </summary>
        /// <param name="projectName">Project name</param>
        public void MigrateProjects(string projectName, DuplicateNameMigrateOptions option)
        {
            // Migrates the projects the reader returns for one name. The option is passed through
            // to dm, and the XML status file is neither read nor written.
            try
            {
                ILightProjectsProxy ILightProjectsProxy = BRUMReader.GetProjects(projectName);
                dm.Migrate(ILightProjectsProxy, projectName, option);
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failed to migrate project [" + projectName + "] to EF.");
            }

            log.LogInfo("Migrate project [" + projectName + "] finished.");
        }

        #endregion

        #region helper methods

        private void ProcessExitHandler(object sender, EventArgs e)
        {
            ProcessExitEventArgs args = (ProcessExitEventArgs)e;
            if (args == null)
            {
                return;
            }

            args.Process.Close();
        }

        /// <summary>
        /// Records each status in the XML file as a project element with name, migrated and id
        /// attributes, keyed by id. An existing element with the same id only has migrated
        /// overwritten; otherwise a new element is appended. The document is saved once after all
        /// statuses, so an exception mid-loop leaves the file unchanged.
        /// </summary>
        private void NoteDownMigratedProjects(IList<ProjectMigrationStatus> status)
        {
            // go to xml file to store the migrated projects
            string file = new AppSettings().XMLFile;
            // A missing file is first created with an empty projects root. If that fails, nothing
            // is recorded for this batch.
            if (!File.Exists(file))
            {
                try
                {
                    XDocument doc = new XDocument();
                    doc.Add(new XElement("projects"));
                    doc.Save(file);
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Failed to create xml file to store migrated project names.");

                    return;
                }
            }

            try
            {
                XDocument doc = XDocument.Load(file);
                foreach (ProjectMigrationStatus project in status)
                {
                    // Ids are compared as strings, so a match depends on the stored text equalling
                    // OriginalID.ToString(), which is the form written when an element is added
                    // below.
                    XElement element = doc.Root.Elements().FirstOrDefault(e => e.Attribute("id").Value == project.OriginalID.ToString());
                    if (element != null)
                    {
                        // update
                        element.Attribute("migrated").SetValue(project.IsSuccessfullyMigrated);
                        continue;
                    }

                    // add
                    XElement proj = new XElement("project");
                    proj.Add(new XAttribute("name", project.ProjectName));
                    proj.Add(new XAttribute("migrated", project.IsSuccessfullyMigrated));
                    proj.Add(new XAttribute("id", project.OriginalID));
                    doc.Root.Add(proj);
                }

                doc.Save(file);
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failed to store project names to the xml file.");
            }
        }

        /// <summary>
        /// Returns the recorded statuses for the projects in this batch, matched by LightProjectID
        /// against the id attribute; file entries for other projects are left out. It returns null,
        /// not an empty list, when the file is missing, has no root or cannot be read.
        /// </summary>
        private IList<ProjectMigrationStatus> SkipMigratedProjects(ILightProjectsProxy projects)
        {
            string file = new AppSettings().XMLFile;
            if (!File.Exists(file))
            {
                return null;
            }

            try
            {
                XDocument doc = XDocument.Load(file);
                if (doc == null || doc.Root == null)
                {
                    return null;
                }

                // remove migrated projects
                IEnumerable<string> ids = projects.Select<ILightProjectProxy, string>(project => project.LightProjectID.ToString());
                IEnumerable<XElement> elements = doc.Root.Elements().Where(element => ids.Contains(element.Attribute("id").Value));
                List<ProjectMigrationStatus> statusList = new List<ProjectMigrationStatus>();
                foreach (XElement element in elements)
                {
                    ProjectMigrationStatus status = new ProjectMigrationStatus();
                    status.ProjectName = element.Attribute("name").Value ?? "noname";

                    Guid id;
                    // An entry whose id or migrated value does not parse is dropped from the list
                    // rather than failing the whole read.
                    if (!Guid.TryParse(element.Attribute("id").Value, out id))
                    {
                        continue;
                    }
                    status.OriginalID = id;

                    bool isMigrated;
                    if (!bool.TryParse(element.Attribute("migrated").Value, out isMigrated))
                    {
                        continue;
                    }

                    // Entries with migrated set to false are still returned, so the list carries
                    // both outcomes to dm.
                    status.IsSuccessfullyMigrated = isMigrated;

                    statusList.Add(status);
                }

                return statusList;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Takes the child executable name from the running process, so the relaunch uses whatever
        /// name this program was started under. A fixed name is used if that name is empty.
        /// </summary>
        private string Executable
        {
            get
            {
                string file = System.Diagnostics.Process.GetCurrentProcess().MainModule.ModuleName;
                if (string.IsNullOrEmpty(file))
                {
                    file = "EF.DataMigration.exe";
                }

                return file;
            }
        }

        #endregion


    }
}
