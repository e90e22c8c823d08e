using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using GALDALOR.NMCP.WorkflowManager.Models;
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
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            AppDomain.CurrentDomain.SetData("DataDirectory", folder);
            foreach (var script in new[] { "CreateDatabase.sql", "InitData.sql" })
            {
                SqliteDataAccess.ExecuteNoQuery(File.ReadAllText(Path.Combine(SqlFolder(), script)), null);
            }
        }

        private static string SqlFolder([CallerFilePath] string here = null)
        {
            return Path.Combine(Path.GetDirectoryName(here), "..", "..", "087_GALDALORNMCPWorkflowManagerSqlit", "src", "SQL");
        }

        [Fact]
        public void SettingsAreReadAndWrittenInMisc()
        {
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
            new Department("Machinery", "MCH");
            Assert.Equal("Machinery", Department.Find("MCH").LongName);
            Assert.True(Department.GetAllDepartments().ContainsKey("MCH"));
        }

        [Fact]
        public void DesignCodeIsAddedOnceAndAllEmptyIsRefused()
        {
            var library = new DesignCodeLibrary();
            var first = library.AddDesignCode("DNV", "Pt.4 Ch.2", "2024");
            library.AddDesignCode("DNV", "Pt.4 Ch.2", "2024");
            Assert.NotEqual(Guid.Empty, library.GetDesignCodeId("DNV", "Pt.4 Ch.2", "2024"));
            Assert.Single(new DesignCodeLibrary().DesignCodes, x => x.ToString() == first.ToString());
            Assert.Throws<ArgumentException>(() => library.AddDesignCode(null, "", null));
            library.GetOrCreateDesignCode("DNV", null, "2024");
            Assert.Equal(Guid.Empty, library.GetDesignCodeId("DNV", "", "2024"));
        }

        [Fact]
        public void EngineExcitationFileIsStoredWithItsPropertiesAndRemoved()
        {
            var library = new EngineExcitationLibrary();
            var file = new EngineExcitationFile { FileName = "engine.txt", FileType = "MAN", DataFormat = "B&W", EngineType = "6S50", EngineMark = "MC-C" };
            Assert.True(library.AddFile(file, new byte[] { 7, 8 }, Encoding.UTF8.GetBytes("<Excitation />")));

            var reloaded = new EngineExcitationLibrary();
            reloaded.GetFilesFromDataBase();
            var stored = (EngineExcitationFile)reloaded.Files.Single();
            Assert.Equal(file.ID, stored.ID);
            Assert.Equal("6S50", stored.EngineType);
            Assert.Equal("MC-C", stored.EngineMark);
            Assert.Equal(new byte[] { 7, 8 }, stored.OriginalContent);
            Assert.Equal("<Excitation />", stored.NauticusFile);

            Assert.True(reloaded.DeleteFile(file.ID));
            reloaded.GetFilesFromDataBase();
            Assert.Empty(reloaded.Files);
        }

        [Fact]
        public void CopiedCalculationIsInactiveWritableAndOwnsItsContent()
        {
            var source = new CalculationObject { Name = "Shaft", ProgID = "Shaft Alignment", FileName = "shaft.xml", Content = new byte[] { 1, 2 }, Status = CalculationStatus.OK, ReadOnly = true };
            var copy = new CalculationObject();
            copy.CopyCalculationData(source);

            Assert.Equal("Shaft Alignment", copy.ProgID);
            Assert.Equal(CalculationStatus.OK, copy.Status);
            Assert.False(copy.IsActive);
            Assert.False(copy.ReadOnly);
            Assert.Equal(source.Content, copy.Content);
            Assert.NotSame(source.Content, copy.Content);
            Assert.Contains("Copied by", copy.History);
        }
    }
}
