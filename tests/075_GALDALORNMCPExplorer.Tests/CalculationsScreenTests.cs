/*
 * Tests the calculations screen against a fresh SQLite database. The import view model reads
 * project XML files from a folder, filters them by tool and adds them to a project under names not
 * yet used. A saved calculation's stored state is checked as its row changes. The constructor
 * builds the database, registers a background-saving callback and a one-tool library in the static
 * service container, and Dispose puts the previous container back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Explorer.ViewModel;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;
using GALDALOR.NMCP.WorkflowManager.Sqlite;
using Xunit;

namespace GALDALORNMCPExplorer.Tests
{
    /// <summary>
    /// The calculations screen: calculation files of a folder imported into a project, and the stored state it checks before
    /// it opens, copies or exports a calculation.
    /// </summary>
    [Collection("ServiceContainer")]
    public class CalculationsScreenTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the container from
        /// before the constructor replaces it; Dispose restores it.
        /// </summary>
        private readonly IContainerFacade _saved = ServiceContainer.Current;
        /// <summary>
        /// The callback sets this event once a background save finishes; as a manual-reset event it
        /// stays set afterwards.
        /// </summary>
        private readonly ManualResetEventSlim _stored = new ManualResetEventSlim();
        private readonly CalculationTool _shaftAlignment = new CalculationTool();

        public CalculationsScreenTests()
        {
            Directory.CreateDirectory(_folder);
            AppDomain.CurrentDomain.SetData("DataDirectory", _folder);
            foreach (var script in new[] { "CreateDatabase.sql", "InitData.sql" })
                SqliteDataAccess.ExecuteNoQuery(File.ReadAllText(Path.Combine(SqlFolder(), script)), null);
            _shaftAlignment.SetProperties("Shaft Alignment", "Pt.4 Ch.4", "16.1", "SubWf", "Shaft alignment", "MCH", "2024");
            var services = new ServiceContainerAdapter();
            services.RegisterInstance<IBackgroundSaving>(new BackgroundSaving(() => _stored.Set()));
            // The library returns the single shaft alignment tool, whose name matches the
            // CalculationProgram written into the test files.
            services.RegisterInstance<ICalculationToolLibrary>(new Tools(_shaftAlignment));
            ServiceContainer.Current = services;
        }

        public void Dispose() => ServiceContainer.Current = _saved;

        private static string SqlFolder([CallerFilePath] string here = null) =>
            Path.Combine(Path.GetDirectoryName(here), "..", "..", "087_GALDALORNMCPWorkflowManagerSqlit", "src", "SQL");

        /// <summary>
        /// Writes a minimal project file whose ProjectInfo gives the program name, a reference, a
        /// responsible person, a date and a project name. The assertions show the import reading
        /// ToolName, Reference and Responsible from this block, and the calculation's ProductName
        /// from ProjectName.
        /// </summary>
        private string CalculationFile(string name, string program)
        {
            var file = Path.Combine(_folder, name);
            File.WriteAllText(file, "<Project><ProjectInfo><CalculationProgram>" + program + "</CalculationProgram><ProjectReference>P-17</ProjectReference>" +
                                    "<RespPerson>ABC</RespPerson><Date>2024-05-02</Date><ProjectName>Bulk carrier</ProjectName></ProjectInfo></Project>");
            return file;
        }

        [Fact]
        public void ImportCalculations_FromAFolder_AddsThemToTheProjectUnderFreeNames()
        {
            var file = CalculationFile("shaft.xml", "Shaft Alignment");
            // This XML file has no ProjectInfo, and the assertion below shows it left out of
            // CalculationFiles.
            File.WriteAllText(Path.Combine(_folder, "notes.xml"), "<Notes />");
            var project = new AddCalculationTests.ProjectNode();
            // The list names the calculation names already in use. "shaft" is taken, so the file
            // shaft.xml is imported as "shaft (2)".
            var import = new ImportCalculationsViewModel(project, new List<string> { "shaft" });
            var completed = 0;
            import.ImportCompleted += (sender, refreshed) => completed++;

            import.CalculationsFolder = _folder;
            Assert.Equal(new[] { "Shaft Alignment P-17 ABC" }, import.CalculationFiles.Select(c => $"{c.ToolName} {c.Reference} {c.Responsible}"));

            import.SelectedCalculationFiles = import.CalculationFiles.ToList();
            import.Import();

            var calculation = project.Calculations.Single();
            Assert.Equal("shaft (2)", calculation.CalculationName);
            Assert.Equal("Bulk carrier", calculation.ProductName);
            Assert.Equal("Shaft Alignment", calculation.ProgID);
            // One import of one selected file raises ImportCompleted exactly once.
            Assert.Equal(1, completed);
            Assert.True(_stored.Wait(TimeSpan.FromSeconds(60)));
            // After the background save, the stored data reads back as exactly the text of the
            // imported file.
            using (var stream = calculation.LoadDataToStream())
            using (var reader = new StreamReader(stream))
                Assert.Equal(File.ReadAllText(file), reader.ReadToEnd());
        }

        [Fact]
        public void ImportCalculations_ToolFilter_ListsTheFilesOfTheToolChosen()
        {
            CalculationFile("shaft.xml", "Shaft Alignment");
            CalculationFile("gear.xml", "Gear Rating");
            var import = new ImportCalculationsViewModel(new AddCalculationTests.ProjectNode(), new List<string>());

            import.CalculationsFolder = _folder;
            // ToolNames holds "All" plus each program found in the folder. The OrderBy maps "All"
            // to the empty string so it sorts first, giving All, Gear Rating, Shaft Alignment.
            Assert.Equal(new[] { "All", "Gear Rating", "Shaft Alignment" }, import.ToolNames.OrderBy(n => n == "All" ? "" : n));
            import.ToolFilter = "Gear Rating";
            Assert.Equal(new[] { "gear.xml" }, import.CalculationFiles.Select(c => Path.GetFileName(c.File)));
            import.ToolFilter = ImportCalculationsViewModel.AllTools;
            Assert.Equal(2, import.CalculationFiles.Count);
        }

        [Fact]
        public void StoredState_IsOutOfDateOnceSavedElsewhereUntilReloaded_AndNotFoundOnceDeleted()
        {
            var project = new AddCalculationTests.ProjectNode();
            // The calculation is saved with a name and tool but no file. The cast reaches
            // LastModified and Reload, which the assertions use.
            var calculation = (CalculationObject)new AddEditCalculationViewModel(project, null) { CalculationName = "Stern tube", SelectedTool = _shaftAlignment }.Save();
            Assert.True(_stored.Wait(TimeSpan.FromSeconds(60)));
            var id = new Dictionary<string, object> { { "@CalculationID", calculation.OID.ToString() } };
            // The stored LastModified is copied into the object, so the object and the row start
            // with the same timestamp.
            calculation.LastModified = SqliteDataAccess.ReadData(SqliteDataAccess.ExecuteTable("SELECT LastModified FROM Calculation WHERE OID = @CalculationID;", null, id).Rows[0][0], DateTime.MinValue);

            // With matching timestamps the state is up to date.
            Assert.Equal(CalculationState.Up_To_Date, calculation.CheckCalculationState(out _, out _, out _));

            // Simulates a save from elsewhere: the row's timestamp is written one hour later in
            // seconds-precision text (10:15:00 becomes 11:15:00) and LockedBy is set.
            SqliteDataAccess.ExecuteNoQuery("UPDATE Calculation SET LastModified = @LastModified, LockedBy = @LockedBy WHERE OID = @CalculationID;", null,
                new Dictionary<string, object>(id) { { "@LastModified", calculation.LastModified.AddHours(1).ToString("yyyy-MM-dd HH:mm:ss") }, { "@LockedBy", "XYZ" } });
            // A newer stored timestamp makes the calculation out of date, and the second out
            // parameter returns the row's LockedBy.
            Assert.Equal(CalculationState.Out_Of_Date, calculation.CheckCalculationState(out _, out var lockedBy, out _));
            Assert.Equal("XYZ", lockedBy);
            // the screen reloads an out-of-date calculation before it goes on
            calculation.Reload();
            // After Reload the object's timestamp matches the row again.
            Assert.Equal(CalculationState.Up_To_Date, calculation.CheckCalculationState(out _, out _, out _));

            SqliteDataAccess.ExecuteNoQuery("DELETE FROM Calculation WHERE OID = @CalculationID;", null, id);
            // Once the row is deleted, the state becomes Not_Found.
            Assert.Equal(CalculationState.Not_Found, calculation.CheckCalculationState(out _, out _, out _));
        }

        /// <summary>
        /// The tool library as the workflow answers it, with the tool the files name.
        /// </summary>
        private class Tools : CalculationToolLibrary, ICalculationToolLibrary
        {
            private readonly CalculationTool _tool;
            public Tools(CalculationTool tool) => _tool = tool;
            /// <summary>
            /// Only ToolsFromNauticus is overridden, and it returns a new collection holding the
            /// one tool on each call; all other members come from CalculationToolLibrary.
            /// </summary>
            CalculationTools ICalculationToolLibrary.ToolsFromNauticus => new CalculationTools { _tool };
        }
    }
}
