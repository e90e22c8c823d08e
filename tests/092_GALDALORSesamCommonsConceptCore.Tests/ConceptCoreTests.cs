using System;
using System.IO;
using System.Linq;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Core;
using GALDALOR.Sesam.Commons.Licensing;
using Xunit;

namespace GALDALOR.Sesam.Commons.ConceptCore.Tests
{
    public class ConceptCoreTests
    {
        [Fact]
        public void CommandLineNamesWorkspaceAndSwitches()
        {
            var dir = Path.GetTempPath();
            var result = CommandLineParser.Parse(dir, "HydroD.exe demo /new /exit");

            Assert.Equal(dir, result.WorkspaceFolder);
            Assert.Equal("demo", result.WorkspaceName);
            Assert.True(result.IsNewWorkspace);
            Assert.True(result.ExitAfterRunning);
        }

        [Fact]
        public void CommandLineRefusesTwoUnnamedArgumentsAndRelativePaths()
        {
            Assert.Throws<InvalidOperationException>(() => CommandLineParser.Parse(Path.GetTempPath(), "HydroD.exe one two"));
            Assert.Throws<InvalidOperationException>(() => CommandLineParser.Parse(Path.GetTempPath(), "HydroD.exe ws/demo"));
        }

        [Fact]
        public void WorkspaceOfConceptsSavesAndLoads()
        {
            var workspace = new Workspace();
            workspace.Children.Add(new Folder { Name = "Loads" });
            var service = new SerializationService<Concept>(null, new JsonSerializer());
            service.RegisterTypes(typeof(Workspace), typeof(Folder));

            using (var stream = new MemoryStream())
            {
                service.Serialize(workspace, stream, SerializationFormat.XML);
                stream.Seek(0, SeekOrigin.Begin);
                var loaded = (Workspace)service.Deserialize(stream, SerializationFormat.XML);

                Assert.Equal("Loads", loaded.Children.Single().Name);
            }
        }

        [Fact]
        public void LicenceChecksOfTheBootstrapperAreRefused()
        {
            License.Checker = new LicenseChecker();

            Assert.Throws<LicenseException>(() => License.Check(GALDALOR.Sesam.Commons.Core.LicenseKeys.HydrostaticAnalysis));
        }
    }
}
