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
using Xunit.Abstractions;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Nauticus.GlobalGeometryAndRoomsService.Tests
{
    public class RoomsTrial : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "rooms-" + Guid.NewGuid().ToString("N"));
        private readonly ITestOutputHelper output;

        public RoomsTrial(ITestOutputHelper output)
        {
            this.output = output;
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

        private static SurfaceConceptBase Plate(GeometryPartConceptModel part, string name, bool shell, params (double x, double y, double z)[] corners)
        {
            var surface = CreatePolygonCommand.Create(part, name, corners.Select(c => new PointInput(c.x, c.y, c.z)).ToList());
            surface.OuterShell = shell;
            return surface;
        }

        [Fact]
        public void Trial()
        {
            var part = CreateGeometryPartCommand.Create("Hull form");
            Plate(part, "Bottom", true, (0, 0, 0), (20, 0, 0), (20, 4, 0), (0, 4, 0));
            Plate(part, "Side", true, (0, 4, 0), (20, 4, 0), (20, 4, 10), (0, 4, 10));
            Plate(part, "Aft", true, (0, 0, 0), (0, 4, 0), (0, 4, 10), (0, 0, 10));
            Plate(part, "Fore", true, (20, 0, 0), (20, 4, 0), (20, 4, 10), (20, 0, 10));
            Plate(part, "Deck", false, (0, 0, 10), (20, 0, 10), (20, 4, 10), (0, 4, 10));
            Plate(part, "Bulkhead", false, (10, 0, 0), (10, 4, 0), (10, 4, 10), (10, 0, 10));
            Plate(part, "Girder", false, (0, 2, 0), (20, 2, 0), (20, 2, 10), (0, 2, 10));
            var service = new GlobalGeometryAndRoomsService();
            service.Initialize();
            GlobalGeometryAndRoomsService.Service = service;
            var gp0 = part.RebuildGeometryPart(); output.WriteLine(string.Join(",", gp0.Surfaces.Select(x => x.Name)));
            var gi = gp0.Surfaces.First(x => x.Name == "Girder"); var bu = gp0.Surfaces.First(x => x.Name == "Bulkhead");
            foreach (var (a, b) in new[] { (gi, bu), (bu, gi) }) {
              var ll = a.IntersectFacetSurfaceSurface("t", b, GALDALOR.Commons.SurfaceGeometry.EnumSortCriterion.Undefined);
              output.WriteLine($"{a.Name} x {b.Name}: lists {ll.Count}");
              foreach (var l in ll) { output.WriteLine($"  curve pts {l.Curve?.CurvePoints.Count}"); foreach (var e in l) output.WriteLine($"   entry edgepts {string.Join(" ", e.EdgePoints.Select(p => p.Point.Point3D.ToString()))} int {e.InternalPoints.Count}"); }
              var planes = a.CreateIntersectionPlanesFromFaces();
              output.WriteLine($"  planes {planes.Length} {planes[0]?.PlaneType} bc={planes[0]?.BoundaryCurve != null} faces={b.Faces.Count} edges={b.Edges.Count}");
              var fe = b.Faces[0].IntersectPlane(false, 5, planes[0], false, true);
              output.WriteLine($"  direct entries {fe?.Count}: " + string.Join(";", fe.Select(e => e.Face == null ? "noface" : string.Join(" ", e.EdgePoints.Select(p => p.Point.Point3D.ToString())))));
            }
            service.CreateCompartmentsGlobalModel(part, true);
            var g = part.GetGeometryPart();
            var ra = g.RoomArrangement;
            output.WriteLine($"surfaces={g.Surfaces.Count} ra={(ra==null?"null":"")}");
            if (ra != null) {
              output.WriteLine($"ra surfaces={ra.GeometryPart.Surfaces.Count} intcurves={ra.GeometryPart.IntersectionCurves.Count} faces={ra.Faces.Count} cells={ra.Cells.Count} comps={g.Compartments.Count}");
              foreach (var ic in ra.GeometryPart.IntersectionCurves) output.WriteLine($"  ic {ic.Surface1.Name} x {ic.Surface2.Name}: {ic.Curves.Count} curves");
              foreach (var s in ra.GeometryPart.Surfaces) output.WriteLine($"  s {s.Name}: faces {s.Faces.Count} box {s.BoundingBox.MinPoint}..{s.BoundingBox.MaxPoint}");
            }
            foreach (var c in g.Compartments)
                output.WriteLine($"{c.Name} outside={c.IsOutside} V={c.Volume} box={c.BoundingBox.MinPoint}..{c.BoundingBox.MaxPoint}");
        }
    }
}
