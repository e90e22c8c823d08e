using System;
using System.IO;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using OBBEBEX.One.Geometry;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Nauticus.GlobalGeometryAndRoomsService.Tests
{
    /// <summary>
    /// The global geometry and rooms service of the program, initialised and published as its
    /// bootstrapper does, over a hull form part of our own (as an imported hull form): a box hull
    /// 20 m long, 10 m deep, whose deck alone gives no hull form; with bottom and side of outer shell
    /// it is a half model (port side, y 0..4 m), so a starboard breadth is taken on port.
    /// </summary>
    public class RoomsServiceJobTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "rooms-" + Guid.NewGuid().ToString("N"));

        public RoomsServiceJobTests()
        {
            var container = ProgramContainer.Get();
            PluginServiceConfig.RunSilent = true;
            ((PluginStorageService)container.Resolve<IPluginStorageService>()).ClientRoot = root;
            container.Resolve<IWorkspaceService>().Create("Hull", "V1");
        }

        public void Dispose()
        {
            PluginServiceConfig.RunSilent = false;
            GlobalGeometryAndRoomsService.Service = null;
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }

        private static SurfaceConceptBase Shell(GeometryPartConceptModel part, string name, params (double x, double y, double z)[] corners)
        {
            var surface = CreatePolygonCommand.Create(part, name, corners.Select(c => new PointInput(c.x, c.y, c.z)).ToList());
            surface.OuterShell = true;
            return surface;
        }

        [Fact]
        public void BoxHullOfOuterShellSurfaces_IsTheHullFormOfTheService_AsAHalfModel()
        {
            var part = CreateGeometryPartCommand.Create("Hull form");
            CreatePolygonCommand.Create(part, "Deck", new[] { (0.0, 0.0, 10.0), (20.0, 0.0, 10.0), (20.0, 4.0, 10.0), (0.0, 4.0, 10.0) }
                .Select(c => new PointInput(c.Item1, c.Item2, c.Item3)).ToList());
            var service = new GlobalGeometryAndRoomsService();
            service.Initialize();
            GlobalGeometryAndRoomsService.Service = service;

            // Without outer shell surfaces there is no hull form.
            Assert.False(service.HullFormExists());
            Assert.False(service.HullFormExists(0.0, 20.0));

            Shell(part, "Bottom", (0, 0, 0), (20, 0, 0), (20, 4, 0), (0, 4, 0));
            Shell(part, "SidePort", (0, 4, 0), (20, 4, 0), (20, 4, 10), (0, 4, 10));

            Assert.Equal(new[] { part }, service.StructuralModelParts);
            Assert.True(service.HullFormExists());
            Assert.True(service.HullFormExists(2.0, 18.0));
            Assert.True(service.HullFormExists(new Point3D(20, 0, 5), new Point3D(0, 4, 5)));
            Assert.False(service.HullFormExists(2.0, 25.0));
            var box = service.GetBoundingBox();
            Assert.Equal(20.0, box.MaxPoint.X - box.MinPoint.X, 6);
            Assert.Equal(10.0, box.MaxPoint.Z - box.MinPoint.Z, 6);
            Assert.True(service.IsSymmetricGeometryParts());
            Assert.Equal(3.0, service.MirroredYValue(-3.0), 9);

            Assert.Same(service.BowImpactGeometry, service.GetBowImpactGeometry());
            Assert.NotNull(service.StiffenerCordLengthHelper);
        }
    }
}
