/*
 * Tests OutlineHelper.GetOutlines, which reads a flat point array two points at a time as segments
 * and joins each end to a matching start within the snap distance, giving closed loops or open
 * chains.
 */
using System.Linq;
using GALDALOR.HydroD.HydroModeling;
using OBBEBEX.One.Geometry;
using Xunit;

namespace GALDALOR.HydroD.HydroModeling.Tests
{
    public class OutlineHelperTests
    {
        private static Point3D P(double x, double y) => new Point3D(x, y, 0);

        [Fact]
        public void ShuffledSegmentsOfASquareJoinIntoOneClosedLoop()
        {
            // The segments are (0,0)-(1,0), (1,1)-(0,1), (1,0)-(1,1) and (0,1)-(0,0), listed out
            // of order.
            var points = new[] { P(0, 0), P(1, 0), P(1, 1), P(0, 1), P(1, 0), P(1, 1), P(0, 1), P(0, 0) };

            var loops = OutlineHelper.GetOutlines(points, 1e-6).ToList();

            Assert.Single(loops);
            // The loop follows the first segment and repeats its start at the end: 4 segments give
            // 5 points.
            Assert.Equal(new[] { P(0, 0), P(1, 0), P(1, 1), P(0, 1), P(0, 0) }, loops[0]);
        }

        [Fact]
        public void SeparateSquaresAndUnmatchedSegmentsGiveSeparateLoops()
        {
            var points = new[]
            {
                P(0, 0), P(1, 0), P(1, 0), P(0, 0),   // closed two-segment loop
                P(5, 5), P(6, 5),                     // open segment
                P(7, 5), P(6, 5),                     // meets the open one end to end, not end to start
            };

            var loops = OutlineHelper.GetOutlines(points, 1e-6).ToList();

            Assert.Equal(3, loops.Count);
            // The closed two-segment loop has 3 points, its start repeated; the open segment stays
            // 2 points because the third segment meets it end to end.
            Assert.Equal(3, loops[0].Length);
            Assert.Equal(2, loops[1].Length);
        }

        [Fact]
        public void PointsFartherApartThanTheSnapDistanceAreNotJoined()
        {
            // The second segment starts 0.05 from the end of the first; the snap distance is 0.01.
            var points = new[] { P(0, 0), P(1, 0), P(1.05, 0), P(2, 0) };

            var loops = OutlineHelper.GetOutlines(points, 0.01).ToList();

            Assert.Equal(2, loops.Count);
        }
    }
}
