using System;
using System.IO;
using System.Linq;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceGeometry.Services;
using OBBEBEX.One.Geometry;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Nauticus.GlobalGeometryAndRoomsService.Tests
{
    /// <summary>
    /// A workspace of the program's container with a hull form part of our own (as an imported hull
    /// form): a box hull 20 m long, 8 m broad, 10 m deep whose bottom, sides and ends are outer shell,
    /// with a deck and a transverse bulkhead at x = 10 m that are not. Closing a workspace asks the WPF
    /// application, which Mono can't load, so the tests share one workspace.
    /// </summary>
    public class BoxHull : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "rooms-" + Guid.NewGuid().ToString("N"));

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
            Plate("Bulkhead", false, (10, -4, 0), (10, 4, 0), (10, 4, 10), (10, -4, 10));
            GeometryAsyncService.Service.WaitForPatchMeshingToFinish();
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

    [CollectionDefinition("Box hull")]
    public class BoxHullCollection : ICollectionFixture<BoxHull>
    {
    }

    /// <summary>
    /// The global geometry and rooms service as the program's bootstrapper initialises and publishes
    /// it, over the box hull.
    /// </summary>
    [Collection("Box hull")]
    public class RoomsServiceJobTests
    {
        private readonly BoxHull hull;
        private readonly GlobalGeometryAndRoomsService service = GlobalGeometryAndRoomsService.Service;

        public RoomsServiceJobTests(BoxHull hull)
        {
            this.hull = hull;
        }

        [Fact]
        public void OuterShellOfTheBoxHull_IsTheHullFormOfTheService()
        {
            Assert.Equal(new[] { hull.Part }, service.StructuralModelParts);
            Assert.True(service.HullFormExists());
            Assert.True(service.HullFormExists(2.0, 18.0));
            Assert.True(service.HullFormExists(new Point3D(20, 0, 5), new Point3D(0, -4, 5)));
            Assert.False(service.HullFormExists(2.0, 25.0));
            var box = service.GetBoundingBox();
            Assert.Equal(20.0, box.MaxPoint.X - box.MinPoint.X, 6);
            Assert.Equal(10.0, box.MaxPoint.Z - box.MinPoint.Z, 6);
            Assert.Equal(8.0, box.MaxPoint.Y - box.MinPoint.Y, 6);
            // Both sides are modelled, so a starboard y stays on starboard.
            Assert.False(service.IsSymmetricGeometryParts());
            Assert.Equal(-3.0, service.MirroredYValue(-3.0), 9);
        }

        [Fact]
        public void WaterlineArea_OfTheBoxHull_IsItsWaterplane()
        {
            var helper = service.GetWaterlineAreaHelper();

            Assert.Equal(160.0, helper.GetWaterlineArea(5.0), 1);
            Assert.Equal(40.0, helper.GetWaterlineAreaForwardOf(15.0, 5.0), 1);
            Assert.Equal(0.0, helper.GetWaterlineArea(0.0));
            Assert.Equal(10.0, helper.GetMaxZAtXPos(10.0), 6);
        }

        [Fact]
        public void BowImpactGeometry_FindsTheSideOfTheShell()
        {
            var bow = service.BowImpactGeometry;

            Assert.Equal(4.0, bow.GetYFromXZ(10.0, 5.0, 3.0), 3);
            bow.GetHullNormalVector(10.0, 4.0, 5.0, out var normal);
            Assert.Equal(1.0, Math.Abs(normal.Y), 6);
            Assert.True(bow.IsPointOnOuterShell(new Point3D(10, 4, 5)));
            Assert.False(bow.IsPointOnOuterShell(new Point3D(10, 2, 5)));
        }
    }
}
