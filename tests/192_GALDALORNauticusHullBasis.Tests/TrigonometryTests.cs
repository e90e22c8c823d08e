/*
 * Checks the 2D geometry helpers, which work in the Y-Z plane: segment-segment and arc-line
 * intersection, arc length and height, polyline length and inside tests, the area of a
 * quadrilateral, and a local coordinate system built from an origin and an axis direction. LineD
 * takes y1, z1, y2, z2, and PointD exposes Y and Z.
 */
using System;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using Xunit;

namespace GALDALOR.Nauticus.Hull.Basis.Tests
{
    public class TrigonometryTests
    {
        [Fact]
        public void SegmentsIntersectOnlyWithinBothSegments()
        {
            // The diagonals of the 2 x 2 square cross at (1, 1).
            PointD p = new LineD(0, 0, 2, 2).Intersection(new LineD(0, 2, 2, 0));
            Assert.Equal(1.0, p.Y, 9);
            Assert.Equal(1.0, p.Z, 9);
            // Extended to full lines, these would meet at y = 8/3, which lies beyond the first
            // segment's end at 1, so the result is null.
            Assert.Null(new LineD(0, 0, 1, 1).Intersection(new LineD(0, 4, 4, 2)));
            // Parallel segments have no intersection and give null.
            Assert.Null(new LineD(0, 0, 2, 0).Intersection(new LineD(0, 1, 2, 1)));
        }

        [Fact]
        public void ArcIntersectsLinesOnItsOwnSideOfTheChord()
        {
            // Half circles of radius 1 from (-1,0) to (1,0): positive radius turns counter-clockwise (below).
            var below = new ArcD(new PointD(-1, 0), new PointD(1, 0), 1);
            var above = new ArcD(new PointD(-1, 0), new PointD(1, 0), -1);
            var vertical = new LineD(0, -5, 0, 5);

            // A half circle of radius 1 has length pi.
            Assert.Equal(Math.PI, below.Length, 9);
            // The line at y = 0 meets the lower half circle at z = -1, and this works with the
            // line as the caller.
            Assert.Equal(-1.0, vertical.Intersection(below).Z, 9);
            // Called from the arc side, the upper half circle is met at z = 1.
            Assert.Equal(1.0, above.Intersection(vertical).Z, 9);
            // At y = 0.5 the lower arc lies at -sqrt(1 - 0.25).
            Assert.Equal(-Math.Sqrt(0.75), below.GetZ(0.5), 9);
            // The line z = 2 is out of reach of the lower arc, so nothing is found.
            Assert.Null(below.Intersection(new LineD(-2, 2, 2, 2)));
            // Arc-arc intersection throws NotImplementedException.
            Assert.Throws<NotImplementedException>(() => below.Intersection(above));
        }

        [Fact]
        public void PolylineLengthsAreaAndPointInside()
        {
            var profile = new PolyLine2D(new[] { new PointD(0, 0), new PointD(10, 0), new PointD(10, 5), new PointD(0, 5) });

            // 25 is 10 + 5 + 10, the open path without its closing side.
            Assert.Equal(25.0, profile.AccumulatedLength, 9);
            Assert.Equal(5.0, profile.Length(0), 9); // closing segment
            // The point (3, 2) lies inside the 10 x 5 rectangle, while (11, 2) lies to the right
            // of it.
            Assert.True(profile.IsInside(new PointD(3, 2)));
            Assert.False(profile.IsInside(new PointD(11, 2)));
            // The 2 x 2 square has area 4.
            Assert.Equal(4.0, Utils.AreaOfQuadrilateral(new Point3D(0, 0, 0), new Point3D(2, 0, 0), new Point3D(2, 2, 0), new Point3D(0, 2, 0)), 9);
        }

        [Fact]
        public void LocalSystemAlongANegativeAxisMapsPointsBackAndForth()
        {
            // Z axis along global -X.
            var system = new LocalSystem(new Vector(0, 0, 0), new Vector(-2, 0, 0));
            var local = new Vector();
            var global = new Vector();

            system.PointGlobalToLocal(new Vector(-1, 3, 4), local);
            system.PointLocalToGlobal(local, global);

            // The point (-1, 3, 4) lies 1 along global -X, and its offset from the axis is 3 and
            // 4, giving 25 as the squared radius.
            Assert.Equal(1.0, local.z, 9);
            Assert.Equal(25.0, local.x * local.x + local.y * local.y, 9);
            // Mapping back recovers the original y and z.
            Assert.Equal(3.0, global.y, 9);
            Assert.Equal(4.0, global.z, 9);
        }
    }
}
