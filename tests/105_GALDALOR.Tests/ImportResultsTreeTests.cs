using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Diagnostics;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Comparers;
using GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.Services;
using Xunit;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Tests
{
    public class ImportResultsTreeTests
    {
        /// <summary>A part imported from OCX with one plate limit warning, its diagnostics written to its results storage.</summary>
        private static ImportDiagnosis OcxImportOf(string partName)
        {
            var part = new CrossSectionPart { Name = partName, ScriptableName = partName };
            var provider = new ImportDiagnosticsResultsProvider();
            provider.CreateNewImportDiagnosticsStorageFor(part, "OCX import");
            var diagnosis = provider.GetImportDiagnosisObjectsFor(part).Single();
            diagnosis.AddImportWarning(new PlateLimitWarning(part, "Plate1", new ExternalReference { ID = "L7" }, "Limit not found", true,
                EnumImportWarningCategory.PlateLimitWarning));
            diagnosis.CreateImportDiagnosticsDataSets(part);
            return diagnosis;
        }

        private static IImportTreeNode Child(IImportTreeNode node, string name) =>
            node.Children.SingleOrDefault(c => c.Name == name);

        /// <summary>
        /// The import diagnostics of an OCX import open as a tree, built in the background: its root named after the import
        /// and numbered 1, with the plate limit warnings under the limits group.
        /// </summary>
        [Fact]
        public void OcxImportDiagnosticsOpenAsATree()
        {
            ServiceContainer.Current = new NoServices();
            var diagnosis = OcxImportOf("Midship");

            var proxy = (ImportTreeNodeAsyncProxy)new ImportTreeBuilder(new List<ImportDiagnosis> { diagnosis }).Build();
            proxy.LoadTreeNodeTask.Wait();

            var root = Assert.IsType<ModelResultsNode>(proxy.TreeNode);
            Assert.Equal("OCX import", root.Name);
            Assert.Equal(1u, root.Id);
            var limits = root.Children.Single(c => c.Name == "Limits warnings and errors");
            Assert.Contains(limits.Children, c => c.Name == "Plate limit warnings");
        }

        /// <summary>
        /// The diagnostics of a geometry part (a resource import) open as the resource tree: a type it can't read shows under
        /// the import group as an unsupported type error; groups with no rows stay out.
        /// </summary>
        [Fact]
        public void ResourceImportDiagnosticsOpenAsTheResourceTree()
        {
            ServiceContainer.Current = new NoServices();
            var part = new GeometryPartConcept { Name = "Hull form", ScriptableName = "HullForm" };
            var provider = new ImportDiagnosticsResultsProvider();
            provider.CreateNewImportDiagnosticsStorageFor(part, "Resource import");
            var diagnosis = provider.GetImportDiagnosisObjectsFor(part).Single();
            diagnosis.AddImportWarning(new GeneralWarningTwoStrings("Type not supported", "IfcWall", EnumImportWarningCategory.UnsupportedTypeWarning));
            diagnosis.CreateImportDiagnosticsDataSets(part);

            var proxy = (ImportTreeNodeAsyncProxy)new ImportTreeBuilder(new List<ImportDiagnosis> { diagnosis }).Build();
            proxy.LoadTreeNodeTask.Wait();

            var root = Assert.IsType<ModelResultsNode>(proxy.TreeNode);
            var import = Assert.Single(root.Children);
            Assert.Equal("Import warnings and errors", import.Name);
            Assert.Equal("Unsupported type error", Assert.Single(import.Children).Name);
        }

        /// <summary>
        /// A group shows only when its summary table is there; a split node only when both its table and its level-2 details
        /// table are there; the edge loop errors and warnings open their own level-2 tables.
        /// </summary>
        [Fact]
        public void GroupsAndSplitNodesNeedTheirTables()
        {
            var diagnosis = OcxImportOf("Aft");
            var geometry = OcxImportTree.GetNodeDefinitions(new List<ImportDiagnosis> { diagnosis })
                .Single(d => d.Name == "Geometry model warnings and errors");
            Assert.NotNull(Child(geometry, "Edge loop errors"));
            Assert.NotNull(Child(geometry, "Edge loop warnings"));

            diagnosis.ListOfLevel2WarningTables.Remove(EnumImportWarningCategoryLevel2.EdgeLoopErrorLevel2);
            diagnosis.ListOfWarningTables.Remove(EnumImportWarningCategory.LimitWarningsSummary);
            var definitions = OcxImportTree.GetNodeDefinitions(new List<ImportDiagnosis> { diagnosis });
            geometry = definitions.Single(d => d.Name == "Geometry model warnings and errors");
            Assert.Null(Child(geometry, "Edge loop errors"));
            Assert.NotNull(Child(geometry, "Edge loop warnings"));
            Assert.DoesNotContain(definitions, d => d.Name == "Limits warnings and errors");
            Assert.Equal("Summary", definitions.First().Name);
        }

        /// <summary>No diagnoses give no tree; a category with no tree of its own is refused when the builder is made.</summary>
        [Fact]
        public void NoDiagnosesGiveNoTreeAndUnknownCategoriesAreRefused()
        {
            Assert.Empty(OcxImportTree.GetNodeDefinitions(new List<ImportDiagnosis>()));
            Assert.Null(new ImportTreeBuilder(new List<ImportDiagnosis>()).Build());
            var compartments = new ImportDiagnosis { Name = "Compartments", Category = EnumImportDiganosisCategory.OcxCompartmentImportDiagnosis };
            Assert.Throws<ArgumentException>(() => new ImportTreeBuilder(new List<ImportDiagnosis> { compartments }));
        }

        /// <summary>Script ids sort by their number; an empty one, with no number, sorts first.</summary>
        [Fact]
        public void ScriptIdsSortByTheirNumberWithAnEmptyOneFirst()
        {
            var ids = new List<string> { "PL12", "", "PL3" };
            ids.Sort(new ScriptIdComparer<string>(id => id));
            Assert.Equal(new[] { "", "PL3", "PL12" }, ids);
        }

        /// <summary>A results table that maps nothing (no rows, no concept map) names no result type instead of failing.</summary>
        [Fact]
        public void AnUnmappedResultsTableNamesNoResultType()
        {
            var table = new ScantlingsImportResultTable(new MergedImportDataSet("Stiffener results", new IDataSet[0]), null);
            Assert.Equal("not available", table.GetResultTypeString());
        }

        /// <summary>A container without services: the tree's nodes then subscribe to nothing.</summary>
        private class NoServices : IContainerFacade
        {
            public TInterface Resolve<TInterface>() where TInterface : class => null;
            public object Resolve(Type interfaceType) => null;
            public TInterface TryResolve<TInterface>() where TInterface : class => null;
            public object TryResolve(Type interfaceType) => null;
            public TInterface Resolve<TInterface>(object serviceLifeTimeID) where TInterface : class => null;
            public object Resolve(Type interfaceType, object serviceLifeTimeID) => null;
            public TInterface TryResolve<TInterface>(object serviceLifeTimeID) where TInterface : class => null;
            public object TryResolve(Type interfaceType, object serviceLifeTimeID) => null;
            public void ReleaseServiceLifeTimeScope(object serviceLifeTimeID) { }
        }
    }
}
