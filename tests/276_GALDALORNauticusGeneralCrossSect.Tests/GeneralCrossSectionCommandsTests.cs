using System;
using System.IO;
using System.Linq;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.GeneralCrossSection.Plugin.Commands;
using GALDALOR.Nauticus.GeneralCrossSection.Plugin.Model;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Nauticus.GeneralCrossSection.Plugin.Tests
{
    public class GeneralCrossSectionCommandsTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "generalcs-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            GeneralCrossSectionCommands.KeepOnlyOneGeneralCrossSectionInWorkspace = false;
            PluginServiceConfig.RunSilent = false;
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }

        /// <summary>
        /// A new general cross section, as the General Cross Section program makes one (only one kept in the workspace):
        /// the second replaces the first, is a general section, and is saved under its own .xSect name.
        /// </summary>
        [Fact]
        public void NewGeneralCrossSectionReplacesTheOtherInTheProgramsWorkspace()
        {
            var workspace = ProgramWorkspace();

            GeneralCrossSectionCommands.NewGeneralCrossSection("G0001");
            var second = GeneralCrossSectionCommands.NewGeneralCrossSection("G0002");

            Assert.Same(second, workspace.Children.OfType<GeneralCrossSectionPart>().Single());
            Assert.True(second.IsGeneralCrossSection);
            Assert.Equal("G0002.xSect", second.FileName);
        }

        /// <summary>
        /// A general cross section saved on its own as an .xSect file and opened again, as the program opens the file it
        /// is started with: it takes the file's name, replaces the section in the workspace and becomes the current item. The
        /// file is stamped with the newest model version, as every section is once opened (an older one is first migrated
        /// over the workspace's frame table, whose frame rows need WPF).
        /// </summary>
        [Fact]
        public void SavedGeneralCrossSectionFileIsOpenedIntoTheWorkspace()
        {
            var workspace = ProgramWorkspace();
            Directory.CreateDirectory(root);
            var file = Path.Combine(root, "Deck.xSect");
            var saved = GeneralCrossSectionCommands.NewGeneralCrossSection("G0001");
            saved.StdSpacingExpression = "0.8 m";
            saved.CurrentXmlVersion = ModelVersion.NewestXmlVersion;
            saved.SaveStandalone(file);

            GeneralCrossSectionCommands.ImportGeneralCrossSectionFile(file);

            var opened = workspace.Children.OfType<GeneralCrossSectionPart>().Single();
            Assert.NotSame(saved, opened);
            Assert.Same(opened, workspace.CurrentItem);
            Assert.Equal("Deck", opened.Name);
            Assert.Equal(file, opened.FullFileLocation);
            Assert.Equal("0.8 m", opened.StdSpacingExpression);
            Assert.True(opened.IsGeneralCrossSection);
        }

        /// <summary>
        /// The workspace as the program's start makes it (without its frame table, whose frame rows need WPF): a temporary
        /// workspace keeping one general cross section. It is made once per test run (closing a workspace loads WPF too).
        /// </summary>
        private PluginWorkspace ProgramWorkspace()
        {
            var container = ProgramContainer.Get();
            PluginServiceConfig.RunSilent = true;
            ((PluginStorageService)container.Resolve<IPluginStorageService>()).ClientRoot = root;
            var workspaceService = container.Resolve<IWorkspaceService>();
            if (workspaceService.CurrentWorkspace == null)
            {
                workspaceService.Create("TempWorkspace", "TempVessel");
            }

            GeneralCrossSectionCommands.KeepOnlyOneGeneralCrossSectionInWorkspace = true;
            return (PluginWorkspace)workspaceService.CurrentWorkspace;
        }
    }
}
