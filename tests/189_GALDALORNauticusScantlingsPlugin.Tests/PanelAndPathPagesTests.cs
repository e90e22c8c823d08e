using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using ActiproSoftware.Windows.Controls.PropertyGrid.Primitives;
using ActiproSoftware.Windows.Data.Filtering;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Nauticus.Hull.ExportImportHMX;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;
using GALDALOR.Nauticus.Scantlings.Plugin.Views;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Tests
{
    /// <summary>
    /// The scantling, general plate and plate seam property pages as they follow the selection, and the path-positions list of a
    /// stiffener's path in the property grid. (The panel page's view model holds its WPF view in a field, so Mono can't
    /// load it.)
    /// </summary>
    [Collection("Program workspace")]
    public class PanelAndPathPagesTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "scantlings-" + Guid.NewGuid().ToString("N"));
        private readonly PluginWorkspace workspace;

        public PanelAndPathPagesTests()
        {
            var container = ProgramContainer.Get();
            PluginServiceConfig.RunSilent = true;
            ((PluginStorageService)container.Resolve<IPluginStorageService>()).ClientRoot = root;
            container.Resolve<IWorkspaceService>().Create("Hull", "V" + Guid.NewGuid().ToString("N"));
            workspace = (PluginWorkspace)container.Resolve<IWorkspaceService>().CurrentWorkspace;
        }

        public void Dispose()
        {
            ProgramContainer.Get().Resolve<IWorkspaceService>().Close();
            PluginServiceConfig.RunSilent = false;
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }

        /// <summary>
        /// The scantling page shows the selected section's name and edits it; selecting a structural part clears it.
        /// </summary>
        [Fact]
        public void ScantlingPageShowsTheSelectedSection()
        {
            var page = new ScantlingPropertiesVM();
            var section = new Section2DLX { IDDATA = new Section2DLXIDDATA { NAME = "Frame 40" } };
            page.SelectionChanged(new SelectionChanged { Selected = section });
            Assert.Equal("Frame 40", page.Name);

            page.Name = "Frame 41";
            Assert.Equal("Frame 41", section.IDDATA.NAME);

            page.SelectionChanged(new SelectionChanged { Selected = new StructuralPart(null, "Part") });
            Assert.Equal("", page.Name);
        }

        /// <summary>
        /// The general plate page shows the selected plates' names and the material they share (none where they differ); a
        /// material chosen is set on every selected plate.
        /// </summary>
        [Fact]
        public void GeneralPlatePageEditsTheMaterialOfTheSelectedPlates()
        {
            var first = new Plate { Name = "P1", MaterialId = 2 };
            var second = new Plate { Name = "P2", MaterialId = 3 };
            var page = new GeneralPlateRuleStatusLayoutProperty();
            workspace.SelectionContext.SelectedObjects = new List<object> { first, second };
            page.SelectionChanged(new SelectionChanged());
            Assert.Equal("P1 P2 ", page.PlateName);
            Assert.Equal(-1, page.MaterialId);

            page.MaterialId = 4;
            Assert.Equal(4, first.MaterialId);
            Assert.Equal(4, second.MaterialId);
            Assert.Equal(4, page.MaterialId);
        }

        private class Entry : ICategoryModel
        {
            public string Name { get; set; }
            public string DisplayName { get; set; }
            public int SortOrder { get; set; }
            public IList<IDataModel> Children { get; } = new List<IDataModel>();
        }

        private class Property : IDataModel
        {
            public string Name { get; set; }
            public string DisplayName { get; set; }
            public int SortOrder { get; set; }
        }

        /// <summary>
        /// The general plate page's grid leaves out both fatigue categories with their entries while plate fatigue does not
        /// apply (a plate of unknown effectiveness), and keeps the effectiveness category outside a transverse bulkhead.
        /// </summary>
        [Fact]
        public void GeneralPlatePageHidesFatigueWhereItDoesNotApply()
        {
            var page = new GeneralPlateRuleStatusLayoutProperty();
            workspace.SelectionContext.SelectedObjects = new List<object> { new Plate { Name = "P1" } };
            page.SelectionChanged(new SelectionChanged());
            var filter = new GeneralPlateDataFilter { DataContext = page };
            Assert.Equal(DataFilterResult.ExcludedWithDescendants, filter.Filter(new CategoryModel { Name = "Local plate bending fatigue" }, null));
            Assert.Equal(DataFilterResult.ExcludedWithDescendants,
                         filter.Filter(new CategoryModel { Name = "Fatigue of welded details in upper part of hull girder" }, null));
            Assert.Equal(DataFilterResult.Included, filter.Filter(new CategoryModel { Name = "Effectiveness" }, null));
        }

        /// <summary>
        /// The plate seam page's grid leaves out the Misc category and the view's own Dispatcher property, and lists the
        /// seam's other entries.
        /// </summary>
        [Fact]
        public void PlateSeamPageLeavesOutMiscAndTheDispatcher()
        {
            var filter = new PlateSeamPropertiesFilter { ViewModel = new PlateSeamPropertiesViewModel() };
            Assert.Equal(DataFilterResult.Excluded, filter.Filter(new Entry { Name = "Misc" }, null));
            Assert.Equal(DataFilterResult.Included, filter.Filter(new Entry { Name = "Geometry" }, null));
            Assert.Equal(DataFilterResult.Included, filter.Filter(new Property { Name = "Name" }, null));
            Assert.Equal(DataFilterResult.Excluded, filter.Filter(new Property { Name = "Dispatcher" }, null));
        }

        /// <summary>
        /// A position added to a stiffener's path list is made between the last inner position and the end, 2 m past
        /// that position, and named by the count of positions; the grid adds no item itself.
        /// </summary>
        [Fact]
        public void PathPositionsListAddsAPositionPastTheLastInnerOne()
        {
            var stiffener = new StructuralObject(new StructuralPart(null, "Part"), "Structure").CreatePanel("Deck")
                .CreateStiffenerGroup().CreateStiffener("L1");
            var path = stiffener.CreatePath<PathPositions>();
            stiffener.Path = path;
            path.CreatePosition("start");
            path.CreatePosition("end");
            path.CreatePosition("inner").DistanceValue.ValueInMeter = 4.5;

            var pathPage = new StiffenerPathViewModel(stiffener);
            var converter = new CustomPositionListConverter();
            var accessor = new PropertyDescriptorDataAccessor(pathPage, TypeDescriptor.GetProperties(pathPage)[nameof(StiffenerPathViewModel.Positions)]);
            var position = (GALDALOR.Commons.StructuralModel.Position)converter.CreateItem(accessor);

            Assert.Equal("L1_position1", position.Name);
            Assert.Equal("6.5m", position.DistanceValue.Expression);
            Assert.Same(position, path.Positions[2]);
            Assert.False(converter.CanAddItem(accessor));
        }
    }
}
