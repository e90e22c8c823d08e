/*
 * Tests for the cone section, which is checked against a tube of constant diameter, sampled at
 * mid-length, and rejected when its inner diameter exceeds its outer diameter.
 */
using System;
using GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver;
using Xunit;

namespace GALDALOR.Tests
{
    public class CrossSectionTests
    {
        [Fact]
        public void ConeOfConstantDiameterMatchesTube()
        {
            // The same outer 0.3 and inner 0.1 at both ends gives a cone with constant dimensions.
            var cone = new Cone(0.3, 0.1, 0.3, 0.1);
            var tube = new Circular(0.3, 0.1);
            Assert.Equal(tube.Area, cone.Area, 12);
            Assert.Equal(tube.IY, cone.IY, 12);
            // At mid-length the outer diameter is (0.6 + 0.2) / 2 = 0.4 and the inner is (0.2 + 0)
            // / 2 = 0.1, so the area is pi(0.2^2 - 0.05^2).
            Assert.Equal(Math.PI * (0.2 * 0.2 - 0.05 * 0.05), new Cone(0.6, 0.2, 0.2, 0.0).AreaSection(0.5), 12);
            // An inner diameter of 0.2 inside an outer diameter of 0.1 at the start is rejected.
            Assert.Throws<ArgumentOutOfRangeException>(() => new Cone(0.1, 0.2, 0.3, 0.1));
        }
    }
}
