using System.Collections.Generic;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Helpers;
using Xunit;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.Tests
{
    public class CapacityModelHelperTests
    {
        // Job: the equivalent rectangle of a triangular plate field for the capacity model. It keeps the field's area
        // and is laid from the triangle's right-angle corner, not centred in the bounding rectangle.
        [Fact]
        public void TriangularPlateFieldGetsItsRectangleFromTheRightAngleCorner()
        {
            var triangle = new List<Point2D> { new Point2D(0, 0), new Point2D(4, 0), new Point2D(0, 2) };

            CapacityModelHelper.CalculateEppCapacityModelValuesPoseidon(triangle, 4.0, out var rectangle);

            Assert.Equal(4, rectangle.Count);
            Assert.Contains(rectangle, p => System.Math.Abs(p.X) < 1e-9 && System.Math.Abs(p.Y) < 1e-9);
            Assert.Equal(4.0, (rectangle[1] - rectangle[0]).Length * (rectangle[3] - rectangle[0]).Length, 6);
        }
    }
}
