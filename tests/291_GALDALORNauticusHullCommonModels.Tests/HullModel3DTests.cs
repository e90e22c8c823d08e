using System;
using System.IO;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.Hull.CommonModels;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.ExportImportHMX;
using Xunit;
using GlobalGeometryAndRoomsService = GALDALOR.Nauticus.GlobalGeometryAndRoomsService.GlobalGeometryAndRoomsService;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALORNauticusHullCommonModels.Tests
{
    /// <summary>
    /// A workspace of the program with a hull form part of our own (as an imported hull form): a box 20 m long, 8 m
    /// broad and 10 m deep, whose rooms the rooms service has made. Made once, outside the tests: the meshing it starts
    /// runs on after its results are in.
    /// </summary>
    public sealed class BoxHull : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "hull3d-" + Guid.NewGuid().ToString("N"));

        public BoxHull()
        {
            var container = ProgramContainer.Get();
            PluginServiceConfig.RunSilent = true;
            ((PluginStorageService)container.Resolve<IPluginStorageService>()).ClientRoot = root;
            container.Resolve<IWorkspaceService>().Create("Hull", "V1");
            Part = CreateGeometryPartCommand.Create("Hull form");
            Plate("Deck", false, (0, -4, 10), (20, -4, 10), (20, 4, 10), (0, 4, 10));
            Plate("Bottom", true, (0, -4, 0), (20, -4, 0), (20, 4, 0), (0, 4, 0));
            Plate("SidePort", true, (0, 4, 0), (20, 4, 0), (20, 4, 10), (0, 4, 10));
            Plate("SideStarboard", true, (0, -4, 0), (20, -4, 0), (20, -4, 10), (0, -4, 10));
            Plate("Aft", true, (0, -4, 0), (0, 4, 0), (0, 4, 10), (0, -4, 10));
            Plate("Fore", true, (20, -4, 0), (20, 4, 0), (20, 4, 10), (20, -4, 10));
            GeometryAsyncService.Service.WaitForPatchMeshingToFinish();
            GlobalGeometryAndRoomsService.Service.CreateCompartmentsGlobalModel(Part, true);
        }

        public GeometryPartConceptModel Part { get; }

        private void Plate(string name, bool outerShell, params (double x, double y, double z)[] corners)
        {
            var surface = CreatePolygonCommand.Create(Part, name, corners.Select(c => new PointInput(c.x, c.y, c.z)).ToList());
            surface.OuterShell = outerShell;
        }

        public void Dispose()
        {
            PluginServiceConfig.RunSilent = false;
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }
    }

    public class HullModel3DTests : IClassFixture<BoxHull>
    {
        private readonly BoxHull hull;

        public HullModel3DTests(BoxHull hull)
        {
            this.hull = hull;
        }

        /// <summary>
        /// The 3D hull model cuts the box hull between frames 2 and 8 into one cross section of the classic model.
        /// </summary>
        [Fact]
        public void CrossSectionOfTheBoxHull_IsItsBottomSidesAndDeck()
        {
            var ship = new CsisShip("V1");
            ship.FrameTable.FromHMX(new HullModelFrameTable
            {
                FrameRef = HullModelFrameTableFrameRef.AP,
                FrameOffset = 0,
                Spacing = new[] { new HullModelFrameTableSpacing { FrameNo = "0", Spacing = 1m } }
            });
            ship.ShipData.CVesselPrincipleDataAttr.mLpp = 20;
            var csc = new CrossSectionComponent { Ship = ship };

            var model = new HullModel3D(new IGeometryPart[] { hull.Part }, new IStructuralPart[0]);
            MCrossSection section = model.AddXIntersection(new LongitudinalPos("2", 2000), new LongitudinalPos("8", 8000), csc, false);

            Assert.NotNull(section);
            Assert.Same(section, csc.CrossSectionExtents.Single().CrossSections.Single());
            // The hull form's outline at the cut: one closed panel of deck, side, bottom and side, in millimetres.
            var segments = section.Panels.Cast<MPanel>().SelectMany(p => p.Segments.Cast<MSegment>()).ToList();
            Assert.Equal(4, segments.Count);
            Assert.Equal(4, segments.Count(g => Math.Abs(g.StartNode.Y - g.EndNode.Y) < 1e-3 || Math.Abs(g.StartNode.Z - g.EndNode.Z) < 1e-3));
            var nodes = segments.SelectMany(g => new[] { g.StartNode, g.EndNode }).ToList();
            Assert.Equal(-4000.0, nodes.Min(n => n.Y), 3);
            Assert.Equal(4000.0, nodes.Max(n => n.Y), 3);
            Assert.Equal(0.0, nodes.Min(n => n.Z), 3);
            Assert.Equal(10000.0, nodes.Max(n => n.Z), 3);
        }
    }
}
