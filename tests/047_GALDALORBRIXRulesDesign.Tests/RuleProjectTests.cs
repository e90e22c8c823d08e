using System;
using System.IO;
using System.Linq;
using GALDALOR.BRIX.Rules.Design;
using Xunit;

namespace GALDALOR.BRIX.Rules.Design.Tests
{
    public class RuleProjectTests
    {
        [Fact]
        public void SavedProjectOpensWithItsFilesRelativeToTheProject()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            try
            {
                string projectPath = Path.Combine(dir, "hull.rpj");
                var manager = new RuleProjectManager();
                RuleProject project = manager.NewProject("Hull", projectPath);
                project.AddFile(RuleProject.FileCategoryTable, Path.Combine(dir, "thickness.xml"));
                project.AddFile("Interface", Path.Combine(dir, "hull.xml"));
                project.SaveProject();

                RuleProject opened = new RuleProjectManager().OpenProject(projectPath);
                Assert.Equal("thickness.xml", Path.GetFileName(opened.GetTablePaths().Single()));
                Assert.Equal("hull.xml", opened.GetInterfacePaths().Single());
                Assert.Equal(Path.Combine(dir, "hull.xml"), opened.GetFiles(RuleProject.FileCategoryInterface, false).Cast<string>().Single());
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
