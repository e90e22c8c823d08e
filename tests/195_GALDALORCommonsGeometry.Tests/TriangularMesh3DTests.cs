/*
 * Checks the triangle mesh queries on boxes: triangle count, surface area, volume, bounds and
 * centre of volume for a mesh built from two appended boxes, and the volume, centre and cut area
 * of the part below a plane.
 */
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using OBBEBEX.One.Geometry;
using Xunit;

namespace GALDALOR.Commons.Geometry.Tests
{
    public class TriangularMesh3DTests
    {
        [Fact]
        public void BuiltMeshHasAreaVolumeAndBounds()
        {
            var box = Meshes.Box(new Point3D(0, 0, 0), new Point3D(4, 2, 1));
            var builder = new TriangularMesh3DBuilder();
            builder.Append(box);
            // The second copy is moved 10 along X, so the two boxes do not overlap.
            builder.Append(box, Matrix3D.Translation(10, 0, 0));
            var mesh = builder.ToMesh();

            // Each box contributes 6 quads, or 12 triangles.
            Assert.Equal(24, mesh.TriangleCount());
            // Each 4 x 2 x 1 box has a surface of 2(8 + 4 + 2) = 28, and there are two boxes.
            Assert.Equal(2 * 2 * (8 + 4 + 2), mesh.GetSurfaceArea(), 9);
            Assert.Equal(16.0, mesh.GetVolume(), 9);
            // The far box reaches x = 10 + 4.
            Assert.Equal(14.0, mesh.GetBounds().P2.X, 9);
            // The box centres are at x = 2 and x = 12, and equal volumes average to 7.
            Assert.Equal(7.0, mesh.GetCenterOfVolume().X, 9);
        }

        [Fact]
        public void PartVolumeBelowAPlane()
        {
            var box = Meshes.Box(new Point3D(0, 0, -1), new Point3D(4, 2, 1));
            Point3D center;
            // The part below z = 0 is 4 x 2 x 1 = 8, centred at z = -0.5.
            double volume = box.GetPartVolume(new Plane(Point3D.Origin, Vector3D.UnitZ), Point3D.Origin, out center);
            Assert.Equal(8.0, volume, 9);
            Assert.Equal(-0.5, center.Z, 9);

            double area;
            Point3D centerOfArea;
            // Cutting at z = 0.5 leaves 4 x 2 x 1.5 = 12 below; the cut face is 4 x 2 = 8, centred
            // at x = 2.
            volume = box.GetPartVolumeAndArea(new Plane(new Point3D(0, 0, 0.5), Vector3D.UnitZ), out center, out area, out centerOfArea);
            Assert.Equal(12.0, volume, 9);
            Assert.Equal(8.0, area, 9);
            Assert.Equal(2.0, centerOfArea.X, 9);
        }
    }
}
