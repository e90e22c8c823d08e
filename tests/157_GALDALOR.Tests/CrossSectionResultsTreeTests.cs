using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model;
using GALDALOR.Nauticus.RuleInprocService.MetaData;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.ShipRules.Common.Model.MetaData;
using Xunit;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Tests
{
    public class CrossSectionResultsTreeTests
    {
        public class PlateSummaryRow
        {
            public string PanelScriptID { get; set; }
            public string PlateScriptID { get; set; }
            public double t_req { get; set; }
            public double t_act { get; set; }
            public string Status { get; set; }
        }

        public class SectionRow
        {
            public string Name { get; set; }
            public double Value { get; set; }
        }

        private class Concept : IReferencable<Guid>
        {
            public Guid Id { get; } = Guid.NewGuid();
            public Guid GetReference() => Id;
        }

        /// <summary>The container the program gives the tree: an event aggregator and nothing else.</summary>
        private class Services : IContainerFacade
        {
            private readonly IEventAggregator _eventAggregator = new EventAggregator();
            public TInterface Resolve<TInterface>() where TInterface : class => _eventAggregator as TInterface;
            public object Resolve(Type interfaceType) => interfaceType.IsInstanceOfType(_eventAggregator) ? _eventAggregator : null;
            public TInterface TryResolve<TInterface>() where TInterface : class => Resolve<TInterface>();
            public object TryResolve(Type interfaceType) => Resolve(interfaceType);
            public TInterface Resolve<TInterface>(object serviceLifeTimeID) where TInterface : class => Resolve<TInterface>();
            public object Resolve(Type interfaceType, object serviceLifeTimeID) => Resolve(interfaceType);
            public TInterface TryResolve<TInterface>(object serviceLifeTimeID) where TInterface : class => Resolve<TInterface>();
            public object TryResolve(Type interfaceType, object serviceLifeTimeID) => Resolve(interfaceType);
            public void ReleaseServiceLifeTimeScope(object serviceLifeTimeID) { }
        }

        private static RowMetaData Meta(string name, EnumColumnVisible visible, EnumColumnType type = EnumColumnType.Input, int target = -1) =>
            new RowMetaData { Name = name, ColumnVisible = visible, ColumnType = type, TargetColumn = target, Description = "", CustomFormat = "" };

        private static readonly RowMetaData[] PlateSummaryMeta =
        {
            Meta("Panel", EnumColumnVisible.SystemColumn),
            Meta("Plate", EnumColumnVisible.SystemColumn),
            Meta("t req", EnumColumnVisible.Visible),
            Meta("t act", EnumColumnVisible.DefaultPlotColumn, EnumColumnType.Target, 2),
            Meta("Thickness OK", EnumColumnVisible.Visible, EnumColumnType.Target),
        };

        private readonly Concept _deckPlate = new Concept();
        private readonly Concept _sidePlate = new Concept();

        /// <summary>
        /// A CSR cross-section analysis of section "CS1" at Fr 100: its hull girder summary and section properties, and
        /// the plate summary of two panels, the side plate failing its thickness check.
        /// </summary>
        private CrossSectionResult MidshipResult()
        {
            var storage = new InMemoryResultsStorage("mem");
            storage.WriteRows("HullGirderStrength/CS1", "HullGirderStrengthSummary", new[] { new SectionRow { Name = "Z", Value = 1.2 } }, -1, null);
            storage.WriteRows("GlobalData/CS1", "CrossSectionProperties", new[] { new SectionRow { Name = "I", Value = 3.4 } }, -1, null);
            storage.WriteRows("Summary/CS1/Deck", "PlateSummary",
                new[] { new PlateSummaryRow { PanelScriptID = "Deck", PlateScriptID = "D1", t_req = 10, t_act = 12.5, Status = "Yes" } }, -1, null);
            storage.WriteRows("Summary/CS1/Side", "PlateSummary",
                new[] { new PlateSummaryRow { PanelScriptID = "Side", PlateScriptID = "S1", t_req = 11, t_act = 10, Status = "No!" } }, -1, null);
            storage.WriteRows("Summary/MetaDataTables", "metaPlateSummary", PlateSummaryMeta, -1, null);

            var conceptMap = new ConceptMap("CS1");
            conceptMap.Map(_deckPlate, "D1", "Deck");
            conceptMap.Map(_sidePlate, "S1", "Side");
            return new CrossSectionResult(RuleCategories.CSR_H)
            {
                Name = "Midship", FramePos = "Fr 100", XPositionInmm = 50000, Results = storage, ConceptMap = conceptMap
            };
        }

        private static ITreeNode BuildTree(params CalculationResult[] results)
        {
            var proxy = (TreeNodeAsyncProxy)new TreeBuilder(results.ToList()).Build();
            proxy.LoadTreeNodeTask.Wait();
            return proxy.TreeNode;
        }

        /// <summary>
        /// The results of a CSR cross-section analysis open as a tree named after the analysis: the hull girder strength
        /// of its frame with the section properties under it, and the plates of its frame as the default plate node,
        /// marked not OK because one plate fails; checks without results stay out.
        /// </summary>
        [Fact]
        public void ACrossSectionAnalysisOpensAsItsResultsTree()
        {
            ServiceContainer.Current = new Services();

            var root = BuildTree(MidshipResult());

            Assert.IsType<CrossSectionNode>(root);
            Assert.Equal("Midship", root.Name);
            Assert.Equal(1u, root.Id);
            var hullGirder = root.Children.Single(c => c.Name == "Hull Girder Strength (Fr 100)");
            Assert.Equal(new[] { "Cross section properties" }, hullGirder.Children.Select(c => c.Name));
            var plates = Assert.IsType<ScantlingResultNode>(root.Children.Single(c => c.Name == "Plates (Fr 100)"));
            Assert.Equal(ScantlingType.Plate, plates.Descriptor.ScantlingType);
            Assert.Equal(NodeRole.DefaultResultNode | NodeRole.DefaultScantlingTypeNode, plates.Descriptor.Role);
            Assert.Equal(TreeNodeStatus.NotOk, plates.GetNodeStatus());
            Assert.DoesNotContain(root.Children, c => c.Name.StartsWith("Stiffeners"));
        }

        /// <summary>A results table that maps nothing (no rows, no concept map) names no result type instead of failing.</summary>
        [Fact]
        public void AnUnmappedResultsTableNamesNoResultType()
        {
            var table = new ScantlingResultTable(new MergedDataSet("Yielding", new IDataSet[0]), null);
            Assert.Equal("not available", table.GetResultTypeString());
        }

        /// <summary>
        /// The plate table colours the plates by its default plot column, each plate by its value; a text column falls
        /// through the number mappers and colours the plates by its values' places in the sorted legend.
        /// </summary>
        [Fact]
        public void APlateTableColourPlotsItsColumnsPerPlate()
        {
            var result = MidshipResult();
            var dataSet = new MergedDataSet("Yielding", new[] { result.Results["Summary/CS1/Deck"]["PlateSummary"], result.Results["Summary/CS1/Side"]["PlateSummary"] });
            var table = new ScantlingResultTable(dataSet, new TableMetaData(dataSet, result.Results["Summary/MetaDataTables"]["metaPlateSummary"]),
                ScantlingType.Plate, result.ConceptMap, "PanelScriptID", "PlateScriptID");
            var columns = table.MetaData.ColumnsMetaData.ToList();

            var values = table.GetColorPlotDataFor(table.GetDefaultColorPlotColumn(), true);
            var status = table.GetColorPlotDataFor(columns[4], true);

            Assert.Equal("t act", values.PlottedPropertyName);
            Assert.Equal(ElementColorCase.SpecialResultColumn, values.ElementColorCase);
            Assert.Equal("Plates - Yielding", values.TableHeader);
            Assert.Equal(12.5, ResultOf(values, _deckPlate));
            Assert.Equal(10.0, ResultOf(values, _sidePlate));
            Assert.Equal(ElementColorCase.SpecialResultColumn, status.ElementColorCase);
            Assert.Equal(new[] { "No!", "Yes" }, status.LegendEntries);
            Assert.Equal(1.0, ResultOf(status, _deckPlate));
            Assert.Equal(0.0, ResultOf(status, _sidePlate));
        }

        /// <summary>
        /// A transverse bulkhead analysis under the main class rules opens as the bulkhead tree: its weight summary and
        /// its plates, the plates node being the default plate node.
        /// </summary>
        [Fact]
        public void ATransverseBulkheadAnalysisOpensAsTheBulkheadTree()
        {
            ServiceContainer.Current = new Services();
            var midship = MidshipResult();
            var storage = (InMemoryResultsStorage)midship.Results;
            storage.WriteRows("GlobalData/CS1", "WeightSummaryPc", new[] { new SectionRow { Name = "Steel", Value = 12.0 } }, -1, null);
            var bulkhead = new TransverseBulkheadResult(RuleCategories.GALRETO, null)
            {
                Name = "Bulkhead Fr 80", FramePos = "Fr 80", Results = storage, ConceptMap = midship.ConceptMap
            };

            var root = BuildTree(bulkhead);

            Assert.Equal(new[] { "Weight summary (Fr 80)", "Plates (Fr 80)" }, root.Children.Select(c => c.Name));
            var plates = Assert.IsType<ScantlingResultNode>(root.Children.Last());
            Assert.Equal(ScantlingType.Plate, plates.Descriptor.ScantlingType);
            Assert.Equal(NodeRole.DefaultResultNode | NodeRole.DefaultScantlingTypeNode, plates.Descriptor.Role);
        }

        private static double ResultOf(ColorPlotDataChanged plot, Concept concept) => plot.Data[concept.Id];

        /// <summary>
        /// Each rule set gets its own tree; a rule set with no results tree is turned away when the tree is asked for.
        /// </summary>
        [Fact]
        public void ARuleSetWithoutAResultsTreeIsTurnedAway()
        {
            var result = MidshipResult();
            result.RuleCategory = RuleCategories.OBBEBEX_RUYACHT;

            Assert.Throws<ArgumentException>(() => new TreeBuilder(new List<CalculationResult> { result }));
        }
    }
}
