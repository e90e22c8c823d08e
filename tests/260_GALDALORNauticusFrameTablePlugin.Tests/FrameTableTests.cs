using System;
using System.IO;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.Hull.CsisModel;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Nauticus.FrameTable.Plugin.Tests
{
    /// <summary>
    /// The frame table of a workspace of the program, with the plugin initialized in the program's
    /// container. Its regions are written as rows of the table's data set: the frame section
    /// entries of the table (its editable rows) show a WPF message box on a bad frame number, so
    /// Mono can't run them, and reopening a workspace fills them in. Closing a workspace asks the
    /// WPF application too, so the tests share one workspace.
    /// </summary>
    public class WorkspaceWithFrameTable : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "frametable-" + Guid.NewGuid().ToString("N"));

        public WorkspaceWithFrameTable()
        {
            var container = ProgramContainer.Get();
            new FrameTablePlugin().Initialize(container);
            PluginServiceConfig.RunSilent = true;
            ((PluginStorageService)container.Resolve<IPluginStorageService>()).ClientRoot = root;
            Workspaces = container.Resolve<IWorkspaceService>();
            Workspaces.Create("Hull", "V1");
            WorkspaceFolder = Path.Combine(root, "Vessels", "V1", "Hull");

            // As the plugin's session start: the workspace's table, stored in FrameTable.xml.
            FrameTable = Workspaces.CreateConcept<Model.FrameTable>(Workspaces.CurrentWorkspace);
            FrameTable.FileName = "FrameTable.xml";
            var csis = new CsisFrameTable(Workspaces.CurrentWorkspace.VesselId);
            FrameTable.CsisFrameTable = csis;

            // Frame 0 lies 5 m aft of AP; 700 mm spacing from the stern, 800 mm from frame 10 on.
            FrameTable.CsisFrameTable.CFrametable.mFrame0Offset = 5000;
            var sections = csis.DataSet.CFrameSectionTable;
            sections.AddCFrameSection(csis.CFrametable, "", "", 0, "V1", "10", 800, 0, "", "");
            sections.AddCFrameSection(csis.CFrametable, "", "", 0, "V1", "Stern", 700, 0, "", "");
            FrameTable.RemapIndices();
        }

        public IWorkspaceService Workspaces { get; }

        public string WorkspaceFolder { get; }

        public Model.FrameTable FrameTable { get; }

        public void Dispose()
        {
            PluginServiceConfig.RunSilent = false;
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }
    }

    public class FrameTableTests : IClassFixture<WorkspaceWithFrameTable>
    {
        private readonly WorkspaceWithFrameTable fixture;
        private readonly Model.FrameTable frameTable;

        public FrameTableTests(WorkspaceWithFrameTable fixture)
        {
            this.fixture = fixture;
            frameTable = fixture.FrameTable;
        }

        [Fact]
        public void FramesOfOwnSpacingRegions_ConvertBetweenNumbersAndPositions_AndAreSavedWithTheWorkspace()
        {
            var scripting = (ScriptingService)ProgramContainer.Get().Resolve<IScriptingService>();

            Assert.Equal(3600.0, Convert.ToDouble(scripting.Execute("Frd(12)")));
            Assert.Equal("-6400", frameTable.Convert_FrameToPos("#-2"));
            Assert.Equal("#24+500", frameTable.GetFrameNoAtPos(13700));
            Assert.True(frameTable.TryEvaluateXPosString("12.5m", out var frame, out var xPos, out _));
            Assert.Equal("#23+100", frame);
            Assert.Equal(12500, xPos);

            fixture.Workspaces.Save();

            var saved = Path.Combine(fixture.WorkspaceFolder, "FrameTable.xml");
            var reread = new CsisFrameTable { VesselID = "V1" };
            using (var stream = File.OpenRead(saved))
            {
                reread.ReadStream(stream);
            }
            Assert.True(reread.GetPosOfFrameNo("#12", out var position, out _));
            Assert.Equal(3600, position);
            Assert.Equal(new[] { "Stern", "10" }, reread.CFrametable.GetCFrameSectionRows().OrderBy(s => s.mIndex).Select(s => s.mFrameNo));
        }

        [Fact]
        public void ConversionErrors_AreReportedAsTheCallersExpect()
        {
            var error = Assert.Throws<ArgumentException>(() => frameTable.GetPosition("abc"));
            Assert.NotEmpty(error.Message);
            Assert.Equal("NOT DOUBLE", frameTable.Convert_PosToFrame("aft"));
            // An extra frame of a lengthening is no frame of a table that was not lengthened.
            Assert.Equal("ERROR", frameTable.Convert_FrameToPos("#12,2"));
            Assert.False(frameTable.TryEvaluateXPosString("", out _, out _, out var why));
            Assert.Equal("Position is undefined", why);
        }
    }
}
