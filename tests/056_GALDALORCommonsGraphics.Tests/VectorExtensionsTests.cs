using GALDALOR.Commons.Graphics;
using OBBEBEX.One.Geometry;
using Xunit;

namespace GALDALORCommonsGraphics.Tests
{
    public class VectorExtensionsTests
    {
        [Fact]
        public void ParallelAndOppositeVectorsGiveZeroAndHalfTurn()
        {
            // The normalized dot product of (1, 1, 1) with itself rounds to just above one.
            Assert.Equal(0.0, VectorExtensions.AngleBetween(new Vector3D(1, 1, 1), new Vector3D(1, 1, 1)), 6);
            Assert.Equal(180.0, VectorExtensions.AngleBetween(new Vector3D(1, 1, 1), new Vector3D(-1, -1, -1)), 6);
        }
    }
}
