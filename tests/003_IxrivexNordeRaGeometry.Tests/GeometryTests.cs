/*
 * Checks that a Part wrapper deletes its native object once, and that factory, cast and accessor
 * calls return null instead of a wrapper around a zero pointer.
 */
using System;
using Ixrivex.NordeRa;
using Ixrivex.NordeRa.Geometry;
using Xunit;

namespace IxrivexNordeRaGeometry.Tests
{
    public class GeometryTests
    {
        [Fact]
        public void PartOfAModelDeletesItsNativeObjectOnce()
        {
            var part = new Part();
            Assert.NotEqual(IntPtr.Zero, Part.getCPtr(part).Handle);
            part.Dispose();
            // The second Dispose must find the handle already zero and do nothing.
            part.Dispose();
            Assert.Equal(IntPtr.Zero, Part.getCPtr(part).Handle);
        }

        [Fact]
        public void GeneratorAndCastsGiveNullWhenNativeGivesNothing()
        {
            // A null result here means the native side returned nothing for this box.
            Assert.Null(DataGenerator.createBox(new Vec3d(0, 0, 0), new Vec3d(1, 1, 1)));
            Assert.Null(DataPoints.castFromBaseClass(null));
            using (var part = new Part())
            {
                Assert.Null(part.Settings);
                Assert.Null(part.data());
            }
        }
    }
}
