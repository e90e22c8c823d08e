using System;
using System.IO;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Helpers;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.FrameTable.Plugin;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Utils;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.Interfaces;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.GirderPositions;
using GALDALOR.Nauticus.Hull.CsisModel;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;
using Model = GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Tests
{
    /// <summary>
    /// A workspace of the program with a frame table (frame 0 lies 5 m aft of AP; 700 mm spacing from the stern,
    /// 800 mm from frame 10 on) and the girders and bulkheads item, both plugins initialized in the program's
    /// container, the item made as the plugin's session start makes it. Closing a workspace asks the WPF
    /// application, so the tests share one workspace.
    /// </summary>
    public class WorkspaceWithPositions : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "girders-" + Guid.NewGuid().ToString("N"));

        public WorkspaceWithPositions()
        {
            var container = ProgramContainer.Get();
            new FrameTablePlugin().Initialize(container);
            new GirdersAndBulkheadsPlugin().Initialize(container);
            PluginServiceConfig.RunSilent = true;
            ((PluginStorageService)container.Resolve<IPluginStorageService>()).ClientRoot = root;
            Workspaces = container.Resolve<IWorkspaceService>();
            Workspaces.Create("Hull", "V1");
            WorkspaceFolder = Path.Combine(root, "Vessels", "V1", "Hull");

            var frameTable = Workspaces.CreateConcept<FrameTable.Plugin.Model.FrameTable>(Workspaces.CurrentWorkspace);
            frameTable.FileName = "FrameTable.xml";
            var csis = new CsisFrameTable(Workspaces.CurrentWorkspace.VesselId);
            frameTable.CsisFrameTable = csis;
            csis.CFrametable.mFrame0Offset = 5000;
            csis.DataSet.CFrameSectionTable.AddCFrameSection(csis.CFrametable, "", "", 0, "V1", "10", 800, 0, "", "");
            csis.DataSet.CFrameSectionTable.AddCFrameSection(csis.CFrametable, "", "", 0, "V1", "Stern", 700, 0, "", "");
            frameTable.RemapIndices();

            Item = Workspaces.CreateConcept<Model.GirdersAndBulkheads>((PluginWorkspace)Workspaces.CurrentWorkspace, "MainStructuralPos");
            Item.FileName = FileHelper.CreatePluginStorageFileName("MainStructuralPos", "xml");
            Item.StorageLevel = StorageLevel.Workspace;
            Item.GirderPositions.FrameTable = frameTable;
        }

        public IWorkspaceService Workspaces { get; }

        public string WorkspaceFolder { get; }

        public Model.GirdersAndBulkheads Item { get; }

        public void Dispose()
        {
            PluginServiceConfig.RunSilent = false;
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }
    }

    public class GirdersAndBulkheadsTests : IClassFixture<WorkspaceWithPositions>
    {
        private readonly WorkspaceWithPositions fixture;

        public GirdersAndBulkheadsTests(WorkspaceWithPositions fixture) { this.fixture = fixture; }

        [Fact]
        public void LongitudinalGirderLines_MadeFromOneInput_FollowTheirSymmetry_AndAreReadBackFromTheSavedItem()
        {
            // One input of the Y/Z grid: two girders from Y = 3 m, 1.5 m apart, on port and starboard.
            var grid = fixture.Item.YZGrid;
            var input = grid.CreateGridLineInput();
            input.SetNameAndUpdateGrid("LG1");
            input.SetCountAndUpdateGrid(2);
            input.SetSpacingAndUpdateGrid(1500);
            input.SetYStartAndUpdateGrid(3000);

            Assert.Equal(new[] { "LG1P", "LG2P" }, input.GridLinesPort.Select(l => l.Value.ScriptableName));
            Assert.Equal(new[] { 3.0, 4.5 }, input.GridLinesPort.Select(l => Math.Round(l.Value.GetValueInMeter(), 6)));
            Assert.Equal(new[] { "LG1S", "LG2S" }, input.GridLinesSB.Select(l => l.Value.ScriptableName));
            Assert.Equal(4, grid.GridLinesY.Count);

            // Port side only: the starboard lines go.
            input.SetSymmetryAndUpdateGrid(EnumSymmetry.P);
            Assert.Empty(input.GridLinesSB);
            Assert.Equal(new[] { "LG1P", "LG2P" }, grid.GridLinesY.Select(l => l.ScriptableName));

            fixture.Workspaces.Save();
            var saved = Model.YZGrid.ReadXml(Path.Combine(fixture.WorkspaceFolder, fixture.Item.FileName));
            Assert.NotNull(saved);
            var savedInput = saved.GridLineInputs.Single();
            Assert.Equal(("LG1", 2, 1500), (savedInput.Name, savedInput.Count, savedInput.Spacing));
            Assert.Equal(3.0, savedInput.Y.ValueInMeter, 6);
            Assert.Equal(EnumSymmetry.P, savedInput.Symmetry);
            Assert.Equal(new[] { "LG1P", "LG2P" }, saved.GridLinesY.Select(l => l.ScriptableName));
        }

        [Fact]
        public void PopulatingBulkheadsOverAFrameRange_PlacesOneAtEachStep_AtItsFramePosition()
        {
            // The populate command's generator: bulkheads from frame 8 to frame 12, every second frame.
            var generated = new PositionTableGenerator(new FrameTableProvider()).Generate("#8", "#12", 2, webFr: false, trvBhd: true);

            Assert.Equal(new[] { "Trv8", "Trv10", "Trv12" }, generated.Select(p => p.DynamicName));
            Assert.All(generated, p => Assert.True(p.HasBulkhead && !p.HasWebframe));
            Assert.Equal(new[] { 0.6, 2.0, 3.6 }, generated.Select(p => Math.Round(p.Meter, 6)));

            // No more positions than asked for.
            Assert.Equal(2, new PositionTableGenerator(new FrameTableProvider()).Generate("#0", "#20", 1, true, false, 2).Count);
        }

        [Fact]
        public void SavingBulkheadsToShipData_WritesTheDistanceToEachWebFrame_AndNoneWhereASideHasNoWebFrame()
        {
            // A bulkhead at frame 9 (1.3 m), web frames at frames 6 and 7 aft of it (-0.8 m and -0.1 m,
            // aft of AP) and a single one forward at frame 10 (2.0 m).
            var positions = new Positions(
                new Model.GirderPosition("Web6", "#6", hasWebframe: true),
                new Model.GirderPosition("Web7", "#7", hasWebframe: true),
                new Model.GirderPosition("Trv9", "#9", hasBulkhead: true),
                new Model.GirderPosition("Web10", "#10", hasWebframe: true));
            var shipData = new ShipDataDS();

            GirderPositionsDataLoader.LoadDataBackToCsis(positions, shipData);

            var row = shipData.CTransBulkPositions.Single();
            Assert.Equal(1400, row.mDistToWeb1Aft, 6);
            Assert.Equal(2100, row.mDistToWeb2Aft, 6);
            Assert.Equal(700, row.mDistToWeb1Fwd, 6);
            Assert.True(row.IsmDistToWeb2FwdNull());
        }

        [Fact]
        public void AddingTheOtherSideOfAGirderAtTheXOfTheOnlyInterval_KeepsBothSides()
        {
            // The aft side of a girder at x = 10 m, then its forward side at the same x.
            var line = new Model.GridLineY();
            var aft = line.AddXPositionSorted("10m", "3m", FwdAndAftDirections.Aft);
            var fwd = line.AddXPositionSorted("10m", "4m", FwdAndAftDirections.Fwd);

            Assert.Equal(new[] { aft, fwd }, line.ValuesAtX);
        }

        /// <summary>
        /// The positions alone: the item's own list redraws its sketch on every change, which asks WPF.
        /// </summary>
        private class Positions : IGirderPositions
        {
            public Positions(params Model.GirderPosition[] positions)
            {
                LocationList = new RelationalList<Model.GirderPosition>(new Model.GirderPositions(), "Locations", false);
                LocationList.AddRange(positions);
            }

            public RelationalList<Model.GirderPosition> LocationList { get; }
            public IFrameTableModel FrameTable { get; set; }
            public bool ImportedFromShipData { get; set; }
            public event EventHandler PositionChanged { add { } remove { } }
            public double GetValue(IGirderPosition girderPosition) => throw new NotSupportedException();
            public double GetValue(string position) => throw new NotSupportedException();
            public void NotifyPositionChanged(Model.GirderPosition girderPosition) { }
            public void SetLocations(System.Collections.Generic.IList<Model.GirderPosition> girderPositions) => throw new NotSupportedException();
        }
    }
}
