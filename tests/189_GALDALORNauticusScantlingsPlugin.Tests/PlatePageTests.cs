using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using ActiproSoftware.Windows.Data.Filtering;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;
using GALDALOR.Nauticus.Scantlings.Plugin.Views;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Tests
{
    /// <summary>
    /// The plate page: the end seam of the selected plate's strake moved as the seam dialog chose, and the page's grid
    /// filter. (The page's view and the seam dialog's view model, a WPF validation class, Mono can't load.)
    /// </summary>
    [Collection("Program workspace")]
    public class PlatePageTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "scantlings-" + Guid.NewGuid().ToString("N"));
        private readonly PluginWorkspace workspace;

        public PlatePageTests()
        {
            var container = ProgramContainer.Get();
            PluginServiceConfig.RunSilent = true;
            ((PluginStorageService)container.Resolve<IPluginStorageService>()).ClientRoot = root;
            container.Resolve<IWorkspaceService>().Create("Hull", "V" + Guid.NewGuid().ToString("N"));
            workspace = (PluginWorkspace)container.Resolve<IWorkspaceService>().CurrentWorkspace;
        }

        public void Dispose()
        {
            PlateRuleStatusLayoutProperty.Current = null;
            ProgramContainer.Get().Resolve<IWorkspaceService>().Close();
            PluginServiceConfig.RunSilent = false;
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }

        private PlateRuleStatusLayoutProperty PageOf(Plate plate)
        {
            var page = new PlateRuleStatusLayoutProperty();
            workspace.SelectionContext.SelectedObjects = new List<object> { plate };
            page.SelectionChanged(new SelectionChanged());
            return page;
        }

        /// <summary>
        /// The plate page shows where its strake's end seam lies, and places every position of the seam at the distance and
        /// by the reference the seam dialog chose.
        /// </summary>
        [Fact]
        public void PlatePageMovesTheSeamOfTheStrake()
        {
            var panel = new StructuralObject(new StructuralPart(null, "Part"), "Structure").CreatePanel("Deck");
            var strake = panel.CreatePlateStrake("S1");
            var seam = (PathPositions)strake.SeamEnd;
            seam.CreatePosition("start").DistanceValue.Expression = "1.5m";
            seam.CreatePosition("end").DistanceValue.Expression = "1.5m";
            var page = PageOf(strake.CreatePlateStrakePlate("P1", null));
            Assert.Equal("1.5m", page.DistValueString);
            Assert.Equal(EnumDistRef.DISTCURVE, page.Reference);

            page.UpdatePosition("2.4m", EnumDistRef.GLOBALY);

            Assert.All(seam.Positions, p => Assert.Equal("2.4m", p.DistanceValue.Expression));
            Assert.All(seam.Positions, p => Assert.Equal(EnumDistRef.GLOBALY, p.DistanceReference.Value));
            Assert.Equal("2.4m", page.DistValueString);
        }

        /// <summary>
        /// A plate outside a strake has no seam: the page shows none and the dialog changes nothing.
        /// </summary>
        [Fact]
        public void PlatePageWithoutSeamLeavesThePlateAlone()
        {
            var page = PageOf(new Plate { Name = "P1" });
            Assert.Null(page.DistValueString);
            Assert.Equal(EnumDistRef.UNDEFINED, page.Reference);
            page.UpdatePosition("2m", EnumDistRef.GLOBALY);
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
        /// The plate page's grid leaves out the fatigue categories where plate fatigue does not apply and a category none of
        /// whose entries is listed; outside a general cross section it lists the material.
        /// </summary>
        [Fact]
        public void PlatePageGridLeavesOutFatigueAndEmptyCategories()
        {
            PlateRuleStatusLayoutProperty.Current = PageOf(new Plate { Name = "P1" });
            var filter = new PlateDataView_PropertyFilter();
            var fatigue = new Entry { Name = "Fatigue" };
            fatigue.Children.Add(new Property { DisplayName = "SN curve" });
            Assert.Equal(DataFilterResult.Excluded, filter.Filter(fatigue, null));
            Assert.Equal(DataFilterResult.Excluded, filter.Filter(new Entry { Name = "Material" }, null));
            var material = new Entry { Name = "Material" };
            material.Children.Add(new Property { DisplayName = "Material" });
            Assert.Equal(DataFilterResult.Included, filter.Filter(material, null));
            Assert.Equal(DataFilterResult.Included, filter.Filter(new Property { DisplayName = "Steel type" }, null));
        }
    }
}
