using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using FEAModelsImport.Model;
using GALDALOR.Commons.ImportExport.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.Commons.FEAModels.Model;
using SurfaceGeometryConcepts;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace FEAModelsImport.Tests
{
    /// <summary>
    /// A workspace in the program's container, shared by the tests (closing one asks the WPF application).
    /// </summary>
    public class Workspace : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "feaimport-" + Guid.NewGuid().ToString("N"));

        public Workspace()
        {
            var container = ProgramContainer.Get();
            PluginServiceConfig.RunSilent = true;
            ((PluginStorageService)container.Resolve<IPluginStorageService>()).ClientRoot = Root;
            container.Resolve<IWorkspaceService>().Create("Hull", "V1");
            Directory.CreateDirectory(Root);
        }

        public void Dispose()
        {
            PluginServiceConfig.RunSilent = false;
            if (Directory.Exists(Root)) Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// The program's structural part (208) does not build; this is the structural model of the import
    /// with no standard span.
    /// </summary>
    public class FemTargetPart : StructuralPartModel
    {
        public FemTargetPart(CompositeConcept parent, string name) : base(parent, name) { }
        public override bool IsStandardSpanApplied { get; set; }
        public override double StandardSpanInMillimeter => 0;
        public override double XStartInMillimeter => 0;
        public override double SecondXStartInMillimeter => 0;
        public override double XEndInMillimeter => 0;
        public override double SecondXEndInMillimeter => 0;
        public override void DestroyGraphicModel() { }
    }

    /// <summary>
    /// A Sesam input file of a half box hull from x 10 to 30 (side at y 8, a bilge down to the bottom at z 0, deck at
    /// z 10, a bulkhead at x 20, one plate at x 30) imported into a structural part.
    /// </summary>
    public class FEAModelsImportTests : IClassFixture<Workspace>
    {
        private readonly Workspace workspace;

        public FEAModelsImportTests(Workspace workspace)
        {
            this.workspace = workspace;
        }

        private static readonly double[] Xs = { 10, 15, 20, 25, 30 };

        /// <summary>
        /// GCOORD and GELMNT1 cards of quads (FQUS) on a grid of the plane: the corner of the grid
        /// position (i, j) is at(i, j).
        /// </summary>
        private static void AddPlate(StringBuilder fem, Dictionary<(double, double, double), int> nodes, ref int elementNo,
            int countI, int countJ, Func<int, int, (double, double, double)> at, int elementType = 24)
        {
            for (int i = 0; i < countI; i++)
            for (int j = 0; j < countJ; j++)
            {
                var corners = new[] { at(i, j), at(i + 1, j), at(i + 1, j + 1), at(i, j + 1) }.Select(p => NodeNo(fem, nodes, p)).ToList();
                elementNo++;
                fem.Append(Card("GELMNT1", elementNo, elementNo, elementType, 0));
                fem.Append(Card("", corners.Select(c => (double)c).ToArray()));
            }
        }

        private static int NodeNo(StringBuilder fem, Dictionary<(double, double, double), int> nodes, (double x, double y, double z) p)
        {
            if (!nodes.TryGetValue(p, out var no))
            {
                nodes[p] = no = nodes.Count + 1;
                fem.Append(Card("GCOORD", no, p.x, p.y, p.z));
            }
            return no;
        }

        private static string Card(string ident, params double[] fields)
        {
            return ident.PadRight(8) + string.Concat(fields.Select(f => f.ToString("E8", CultureInfo.InvariantCulture).PadLeft(16))) + "\n";
        }

        private string WriteBoxHull()
        {
            var fem = new StringBuilder("IDENT   " + "1.00000000E+00".PadLeft(16) + "\n");
            var nodes = new Dictionary<(double, double, double), int>();
            int elementNo = 0;
            AddPlate(fem, nodes, ref elementNo, 4, 2, (i, j) => (Xs[i], 8.0, 2.0 + 4.0 * j));    // side
            AddPlate(fem, nodes, ref elementNo, 4, 1, (i, j) => (Xs[i], 8.0 - 2.0 * j, 2.0 - 2.0 * j)); // bilge
            AddPlate(fem, nodes, ref elementNo, 4, 2, (i, j) => (Xs[i], 6.0 - 3.0 * j, 0.0));    // bottom
            AddPlate(fem, nodes, ref elementNo, 4, 2, (i, j) => (Xs[i], 4.0 * j, 10.0));         // deck
            AddPlate(fem, nodes, ref elementNo, 2, 2, (i, j) => (20.0, 4.0 * i, 5.0 * j));       // bulkhead
            AddPlate(fem, nodes, ref elementNo, 1, 1, (i, j) => (30.0, 4.0 * i, 5.0 * j));       // a plate of the end
            fem.Append("IEND    " + "0.00000000E+00".PadLeft(16) + "\n");
            var path = Path.Combine(workspace.Root, Guid.NewGuid().ToString("N") + ".FEM");
            File.WriteAllText(path, fem.ToString());
            return path;
        }

        [Fact]
        public void Import_BoxHull_GivesHullDeckAndBulkheadSurfacesAndTheirSurfaceObjects()
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            var part = (FemTargetPart)workspaceService.CreateConcept<FemTargetPart>((CompositeConcept)workspaceService.CurrentWorkspace, "FEM model");

            // As the program runs a resource importer (122's ImportExportCommands.RunImportEntryImporter): inside an
            // initialization scope, with the part's registration blocked. Outside it a curve's DoSortCurvePoints set by the
            // importer starts a data-flow update, whose CurveConcept.PerformAction rebuilds that curve on a pool thread
            // while the importer builds it.
            using (new InitializationScope(true, false))
            {
                part.BlockRegistrationToScriptingAndDataFlow = true;
                Assert.True(new ImportFEAModelsEntry().Import(WriteBoxHull(), part).Result);
            }

            var surfaces = part.Surfaces.ToDictionary(s => s.Name == "iplane" ? s.Name + s.GetHashCode() : s.Name);
            Assert.Equal(EnumSurfaceFunctionType.OUTERSHELL, surfaces["Hull"].FunctionType);
            Assert.Equal(EnumSurfaceFunctionType.OUTERSHELL, surfaces["OutershellSurfaceObject"].FunctionType);
            Assert.Same(surfaces["Hull"], ((OwnerLimitsSurfaceObjectDefinition)((SurfaceObjectConcept)surfaces["OutershellSurfaceObject"]).Definition).Owner.Value);
            Assert.Equal(EnumSurfaceFunctionType.LFrame, surfaces["UpperDeckOwner"].FunctionType);
            Assert.Contains("UpperDeckSurfaceObject", surfaces.Keys);
            Assert.Contains("TransverseBulkhead20000", surfaces.Keys);
        }

        [Fact]
        public void ReadFEM_BoxHull_GivesItsShellElementsWithTheirCornerNodes()
        {
            var data = new FemDataSource(WriteBoxHull());

            data.ReadFEM();

            Assert.Equal(33, data.Elements.Count);
            var bulkheadPlate = data.Elements[28];
            Assert.Equal(1.0, Math.Abs(bulkheadPlate.TopFace.GetNormal().X), 9);
            Assert.Equal((20.0, 2.0, 2.5), bulkheadPlate.Centre);
        }

        [Fact]
        public void CreateOtherPlaneConcepts_PlatesWithoutSurface_GetOnePlanePerPlaneOfTwoOrMorePlates()
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            var part = (FemTargetPart)workspaceService.CreateConcept<FemTargetPart>((CompositeConcept)workspaceService.CurrentWorkspace, "FEM model");
            var data = new FemDataSource(WriteBoxHull());
            data.ReadFEM();
            var deckSurface = new object();
            foreach (var deckPlate in data.Elements.Skip(20).Take(8))
                deckPlate.TopFace.SurfaceConcept = deckSurface;

            var entries = new FEAModelsFile().CreateOtherPlaneConcepts(part, data, null);

            // side, bilge, bottom and bulkhead; the deck plates have a surface already, and the lone plate at
            // the end makes no plane
            Assert.Equal(new[] { 8, 4, 8, 4 }, entries.Select(e => e.Elements.Count));
            var bulkhead = entries[3];
            Assert.IsType<PlaneObjectConcept>(bulkhead.SurfaceConcept);
            Assert.Equal("20.000: 1.000, 0.000, 0.000", bulkhead.SurfaceConcept.Name);
            Assert.Contains(bulkhead.SurfaceConcept, part.Surfaces);
            Assert.All(bulkhead.Elements, e => Assert.Same(bulkhead.SurfaceConcept, e.TopFace.SurfaceConcept));
            Assert.Null(data.Elements.Last().TopFace.SurfaceConcept);
        }
    }
}
