using System;
using System.IO;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.FrameTable.Plugin;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Tests
{
    [Collection("Program workspace")]
    public class FrameConverterTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "scantlings-" + Guid.NewGuid().ToString("N"));
        private readonly IWorkspaceService workspaces;

        public FrameConverterTests()
        {
            var container = ProgramContainer.Get();
            new FrameTablePlugin().Initialize(container);
            PluginServiceConfig.RunSilent = true;
            ((PluginStorageService)container.Resolve<IPluginStorageService>()).ClientRoot = root;
            workspaces = container.Resolve<IWorkspaceService>();
            workspaces.Create("Hull", "V1");

            // The workspace's frame table: frame 0 lies 5 m aft of AP, 700 mm spacing from the stern, 800 mm from frame 10 on.
            var frameTable = workspaces.CreateConcept<FrameTable.Plugin.Model.FrameTable>(workspaces.CurrentWorkspace);
            var csis = new CsisFrameTable(workspaces.CurrentWorkspace.VesselId);
            frameTable.CsisFrameTable = csis;
            csis.CFrametable.mFrame0Offset = 5000;
            csis.DataSet.CFrameSectionTable.AddCFrameSection(csis.CFrametable, "", "", 0, "V1", "10", 800, 0, "", "");
            csis.DataSet.CFrameSectionTable.AddCFrameSection(csis.CFrametable, "", "", 0, "V1", "Stern", 700, 0, "", "");
            frameTable.RemapIndices();
        }

        public void Dispose()
        {
            workspaces.Close();
            PluginServiceConfig.RunSilent = false;
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }

        /// <summary>
        /// A position typed as a frame number of the workspace's frame table becomes its x position, and an x position
        /// is shown as the frame with its offset.
        /// </summary>
        [Fact]
        public void FrameNumbersAndPositionsConvertOverTheWorkspaceFrameTable()
        {
            Assert.False(FrameConverter.ConvertFrameStringToXValue("12", out var x));
            Assert.Equal(3600.0, x);
            Assert.Equal("#24+500", FrameConverter.ConvertXValueToFrameString(13700));
        }
    }
}
