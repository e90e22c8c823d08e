/*
 * Tests for the workflow manager's SQLite data layer, each run against a database built from the
 * SQL scripts in the constructor. The tests cover settings in the Misc data, departments, design
 * codes, engine excitation files, calculation copies, drawings, and calculation tools saved
 * through BackgroundSaving. Many tests read back through a new library object, so each assert
 * checks what was stored and not a cached list. Tool tests start from StoredTool, which inserts
 * one tool row with one version and one responsible unit. Saves that run in the background are
 * awaited with SaveAndWait before anything is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;
using GALDALOR.NMCP.WorkflowManager.Sqlite;
using Xunit;

namespace GALDALORNMCPWorkflowManagerSqlit.Tests
{
    /// <summary>
    /// Every test gets a new database in its own temp folder, made from the part's SQL scripts.
    /// </summary>
    public class SqliteTests
    {
        public SqliteTests()
        {
            // A random folder name keeps each test's database apart from the others.
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            // The AppDomain's DataDirectory is set to the new folder before any script runs.
            AppDomain.CurrentDomain.SetData("DataDirectory", folder);
            foreach (var script in new[] { "CreateDatabase.sql", "InitData.sql" })
            {
                // CreateDatabase.sql runs before InitData.sql, so the data is inserted into tables
                // that already exist.
                SqliteDataAccess.ExecuteNoQuery(File.ReadAllText(Path.Combine(SqlFolder(), script)), null);
            }
        }

        /// <summary>
        /// CallerFilePath supplies the compile-time path of this source file, so the scripts are
        /// found next to the source whatever the working directory is.
        /// </summary>
        private static string SqlFolder([CallerFilePath] string here = null)
        {
            return Path.Combine(Path.GetDirectoryName(here), "..", "..", "087_GALDALORNMCPWorkflowManagerSqlit", "src", "SQL");
        }

        [Fact]
        public void SettingsAreReadAndWrittenInMisc()
        {
            // A fresh database reports version "1" and an empty company name before anything is
            // written.
            Assert.Equal("1", Utility.GetDatabaseVersion());
            Assert.Equal(string.Empty, Utility.GetCompanyName());
            Utility.SetCompanyName("Yard");
            Utility.SetMaximumAttachmentSize(2.5);
            Assert.Equal("Yard", Utility.GetCompanyName());
            Assert.Equal(2.5, Utility.GetMaximumAttachmentSize());
        }

        [Fact]
        public void NewDepartmentIsStoredAndFound()
        {
            // The constructor alone stores the department; no save call follows before Find reads
            // it back.
            new Department("Machinery", "MCH");
            Assert.Equal("Machinery", Department.Find("MCH").LongName);
            Assert.True(Department.GetAllDepartments().ContainsKey("MCH"));
        }

        [Fact]
        public void DesignCodeIsAddedOnceAndAllEmptyIsRefused()
        {
            var library = new DesignCodeLibrary();
            var first = library.AddDesignCode("DNV", "Pt.4 Ch.2", "2024");
            // Adding the same society, chapter and year a second time must not create a second
            // row.
            library.AddDesignCode("DNV", "Pt.4 Ch.2", "2024");
            Assert.NotEqual(Guid.Empty, library.GetDesignCodeId("DNV", "Pt.4 Ch.2", "2024"));
            // A new library reads the stored codes, so Single proves that only one row exists.
            Assert.Single(new DesignCodeLibrary().DesignCodes, x => x.ToString() == first.ToString());
            // An all-empty design code is refused with an ArgumentException.
            Assert.Throws<ArgumentException>(() => library.AddDesignCode(null, "", null));
            library.GetOrCreateDesignCode("DNV", null, "2024");
            // GetOrCreateDesignCode with a null chapter does not leave a code that is found under
            // an empty chapter.
            Assert.Equal(Guid.Empty, library.GetDesignCodeId("DNV", "", "2024"));
        }

        [Fact]
        public void DesignCodeWithSocietyInOtherCaseIsNotAddedTwice()
        {
            var library = new DesignCodeLibrary();
            library.AddDesignCode("DNV", "Pt.5 Ch.1", "2023");
            // The society is compared without regard to case, so "dnv" matches the stored "DNV".
            library.AddDesignCode("dnv", "Pt.5 Ch.1", "2023");
            Assert.Single(new DesignCodeLibrary().DesignCodes, x => x.Chapter == "Pt.5 Ch.1");
        }

        [Fact]
        public void EngineExcitationFileIsStoredWithItsPropertiesAndRemoved()
        {
            var library = new EngineExcitationLibrary();
            var file = new EngineExcitationFile { FileName = "engine.txt", FileType = "MAN", DataFormat = "B&W", EngineType = "6S50", EngineMark = "MC-C" };
            // The file is stored with its original bytes and its converted XML content.
            Assert.True(library.AddFile(file, new byte[] { 7, 8 }, Encoding.UTF8.GetBytes("<Excitation />")));

            var reloaded = new EngineExcitationLibrary();
            // A second library loads from the database, so every property asserted below comes
            // from the stored row.
            reloaded.GetFilesFromDataBase();
            var stored = (EngineExcitationFile)reloaded.Files.Single();
            Assert.Equal(file.ID, stored.ID);
            Assert.Equal("6S50", stored.EngineType);
            Assert.Equal("MC-C", stored.EngineMark);
            Assert.Equal(new byte[] { 7, 8 }, stored.OriginalContent);
            Assert.Equal("<Excitation />", stored.NauticusFile);

            Assert.True(reloaded.DeleteFile(file.ID));
            // Files are loaded again after DeleteFile so the empty list reflects the database.
            reloaded.GetFilesFromDataBase();
            Assert.Empty(reloaded.Files);
        }

        [Fact]
        public void CopiedCalculationIsInactiveWritableAndOwnsItsContent()
        {
            var source = new CalculationObject { Name = "Shaft", ProgID = "Shaft Alignment", FileName = "shaft.xml", Content = new byte[] { 1, 2 }, Status = CalculationStatus.OK, ReadOnly = true };
            var copy = new CalculationObject();
            // Status and ProgID are copied, but the copy is inactive and writable and has an entry
            // in its history.
            copy.CopyCalculationData(source);

            Assert.Equal("Shaft Alignment", copy.ProgID);
            Assert.Equal(CalculationStatus.OK, copy.Status);
            Assert.False(copy.IsActive);
            Assert.False(copy.ReadOnly);
            Assert.Equal(source.Content, copy.Content);
            // The content is equal but is a separate array, so changing one does not affect the
            // other.
            Assert.NotSame(source.Content, copy.Content);
            Assert.Contains("Copied by", copy.History);
        }

        [Fact]
        public void DrawingWithoutContentLoadsWithTheOthers()
        {
            var scopeId = Guid.NewGuid();
            // One scope node with two drawings is inserted directly: Plan has one byte of content
            // and Section has NULL content.
            SqliteDataAccess.ExecuteNoQuery("INSERT INTO TreeObject (OID, Path, Type) VALUES (@Scope, @Scope, 1);" +
                "INSERT INTO Drawing (DrawingID, TreeObjectID, Content, DisplayName, Orientation) VALUES (@Plan, @Scope, x'05', 'Plan', 0), " +
                "(@Section, @Scope, NULL, 'Section', 0);", null,
                new Dictionary<string, object> { { "@Scope", scopeId.ToString() }, { "@Plan", Guid.NewGuid().ToString() }, { "@Section", Guid.NewGuid().ToString() } });

            var drawings = new Node(scopeId).Drawings;
            Assert.Equal(new[] { "Plan", "Section" }, drawings.Select(d => d.DisplayName).OrderBy(n => n));
            // A NULL content column loads as null Data and does not stop the other drawing from
            // loading.
            Assert.Null(drawings.Single(d => d.DisplayName == "Section").Data);
        }

        /// <summary>
        /// A node that loads when first read, so no calculation query (and its message box) runs.
        /// </summary>
        private class Node : TreeObject
        {
            /// <summary>
            /// The false argument is the constructor flag that, per the class summary, defers
            /// loading until first read.
            /// </summary>
            public Node(Guid oid) : base(oid, false) { }
        }
    

        private static void SaveAndWait(Action<BackgroundSaving> save)
        {
            using (var done = new ManualResetEventSlim())
            {
                // The saver's callback sets the event, and the wait allows one minute before the
                // assert fails.
                save(new BackgroundSaving { CallBack = done.Set });
                Assert.True(done.Wait(TimeSpan.FromMinutes(1)));
            }
        }

        private static ICalculationTool StoredTool()
        {
            // The tool, its version 1 and its responsible unit share the one fixed tool id.
            SqliteDataAccess.ExecuteNoQuery("INSERT INTO Tool (ToolID, ToolType, ToolName) VALUES ('6f1c3c8e-0d8b-4a43-9a55-2f4ad3b1c001', 'Excel', 'Gear');" +
                "INSERT INTO ToolContent (ToolContentID, ToolID, Version, RevisionDescription, Content) VALUES ('c1', '6f1c3c8e-0d8b-4a43-9a55-2f4ad3b1c001', 1, 'First', x'03');" +
                "INSERT INTO ToolResponsible (ToolResponsibleID, ToolID, ResponsibleUnit) VALUES ('r1', '6f1c3c8e-0d8b-4a43-9a55-2f4ad3b1c001', 'MCH');", null);
            // A new library reads the tool back, and Single requires exactly one stored tool.
            return new CalculationToolLibrary().ToolsFromLibrary.Single();
        }

        [Fact]
        public void EditedToolInformationIsStoredAndReadBack()
        {
            var tool = StoredTool();
            // InitialMissingAttributes is called before the edits, as in the other edit test.
            tool.InitialMissingAttributes();
            tool.Name = "Gear rating";
            tool.ResponsibleUnit = "ENG";
            tool.RevisionDescription = "Renamed";
            SaveAndWait(s => s.Save("edit", tool, SavingType.Edit));

            var stored = new CalculationToolLibrary().ToolsFromLibrary.Single(t => t.OID == tool.OID);
            Assert.Equal("Gear rating", stored.Name);
            Assert.Equal("ENG", stored.ResponsibleUnit);
            // The revision description is stored on the version row and read back through
            // GetVersions.
            Assert.Equal("Renamed", new CalculationToolLibrary().GetVersions(stored).Single().RevisionDescription);
        }

        [Fact]
        public void CheckedInToolIsStoredAsItsNextVersion()
        {
            var tool = StoredTool();
            var file = Path.GetTempFileName();
            File.WriteAllBytes(file, new byte[] { 4 });
            tool.CheckOut(out _);
            // The tool must be checked out before CheckIn takes the temp file; the message is
            // shown if it fails.
            Assert.True(tool.CheckIn(file, out var message), message);
            // Setting the action to CheckIn makes the save store a new version.
            tool.RevisionAction = ActionType.CheckIn;
            SaveAndWait(s => s.Save("check in", tool, SavingType.Edit));

            var stored = new CalculationToolLibrary().ToolsFromLibrary.Single();
            Assert.False(stored.CheckOutStatus);
            Assert.Equal(new byte[] { 4 }, stored.ByteArray);
            // The versions are listed newest first: the checked-in version 2, then the original 1.
            Assert.Equal(new[] { 2, 1 }, new CalculationToolLibrary().GetVersions(stored).Select(v => v.Version));
        }

        [Fact]
        public void ToolCheckedOutByAnotherUserIsNotTakenOver()
        {
            StoredTool();
            // The tool is marked as checked out by another user directly in the table.
            SqliteDataAccess.ExecuteNoQuery("UPDATE Tool SET CheckoutStatus = 1, CheckoutResponsible = 'ZZOTHER';", null);
            var tool = new CalculationToolLibrary().ToolsFromLibrary.Single();

            // CheckOut is refused and the other user stays recorded as the one responsible.
            Assert.False(tool.CheckOut(out _));
            Assert.Equal("ZZOTHER", tool.CheckedOutResponsible);
        }

        [Fact]
        public void ToolWithoutResponsibleUnitGetsOneWhenEdited()
        {
            var tool = StoredTool();
            SqliteDataAccess.ExecuteNoQuery("DELETE FROM ToolResponsible;", null);
            // With no responsible unit row, InitialMissingAttributes sets the action to
            // Contribute.
            tool.InitialMissingAttributes();
            Assert.Equal(ActionType.Contribute, tool.RevisionAction);
            tool.ResponsibleUnit = "ENG";
            SaveAndWait(s => s.Save("edit", tool, SavingType.Edit));

            // The saved edit stores ENG as the tool's responsible unit.
            Assert.Equal("ENG", new CalculationToolLibrary().ToolsFromLibrary.Single(t => t.OID == tool.OID).ResponsibleUnit);
        }
    }
}
