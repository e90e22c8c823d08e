using System;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using OBBEBEX.One.Geometry;
using Xunit;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.Tests
{
    public class HydrostaticsTests
    {
        // Closed box with outward faces, from min to max.
        private static TriangularMesh3D Box(Point3D min, Point3D max)
        {
            Func<int, int, int, Point3D> c = (i, j, k) => new Point3D(i == 0 ? min.X : max.X, j == 0 ? min.Y : max.Y, k == 0 ? min.Z : max.Z);
            var builder = new TriangularMesh3DBuilder();
            builder.AddQuad(c(0, 0, 0), c(0, 1, 0), c(1, 1, 0), c(1, 0, 0));
            builder.AddQuad(c(0, 0, 1), c(1, 0, 1), c(1, 1, 1), c(0, 1, 1));
            builder.AddQuad(c(0, 0, 0), c(1, 0, 0), c(1, 0, 1), c(0, 0, 1));
            builder.AddQuad(c(0, 1, 0), c(0, 1, 1), c(1, 1, 1), c(1, 1, 0));
            builder.AddQuad(c(0, 0, 0), c(0, 0, 1), c(0, 1, 1), c(0, 1, 0));
            builder.AddQuad(c(1, 0, 0), c(1, 1, 0), c(1, 1, 1), c(1, 0, 1));
            return builder.ToMesh();
        }

        [Fact]
        public void CompartmentWaterlineOfABoxIsVolumeOverWaterplaneArea()
        {
            // 4 x 2 x 2 box, bottom at z = -1: upright, 4 m3 stand 4 / (4 x 2) = 0.5 above the bottom.
            var box = new VolumeIntegrator(Box(new Point3D(-1, -0.5, -1), new Point3D(3, 1.5, 1)), false);
            Assert.Equal(-0.5, Hydrostatics.GetCompartmentWaterline(box, 4.0, 0, 0, 0), 6);

            // Heeled 90 degrees the box lies on its side: input y (-0.5..1.5) is vertical and the
            // waterplane is 4 x 2 in x and z, so 4 m3 stand 0.5 above -0.5.
            Assert.Equal(0.0, Hydrostatics.GetCompartmentWaterline(box, 4.0, 90, 0, 0), 6);
        }

        [Fact]
        public void RightingMomentAndExtentDiagonal()
        {
            Assert.Equal(0.5 * 1000 * 9.81, Hydrostatics.FindRightingMoment(0.5, 1000, 9.81), 9);
            Assert.Equal(13.0, new Rect3D(1, 2, 3, 3, 4, 12).GetDiagonalLength(), 9);
        }

        [Fact]
        public void FloatingPositionBringsTheWaterlineToGlobalZeroAndTurnsByHeel()
        {
            Assert.True(new FloatingPosition(0, 360, 0, 0).GetInputToGlobalTransform().IsIdentity);

            var transform = new FloatingPosition(90, 0, 0, 2).GetInputToGlobalTransform();
            // Heel about X: input Y turns into global Z; the waterline height is taken off afterwards.
            var p = transform.Transform(new Point3D(0, 1, 0));
            Assert.Equal(0.0, p.X, 9);
            Assert.Equal(0.0, p.Y, 9);
            Assert.Equal(-1.0, p.Z, 9);
        }

        [Fact]
        public void AxisOfBalanceIsTheRotationAxisFlattenedToTheChosenZ()
        {
            var upright = HydrostaticsSampler.GetGlobalAxisOfBalance(Matrix3D.Identity, new Vector3D(1, 0, 1), HydrostaticsSampler.BalanceAxisSelectionOptions.PerpendicularToGlobalZ);
            Assert.Equal(1.0, upright.X, 9);
            Assert.Equal(0.0, upright.Z, 9);

            // Trimmed 90 degrees, local Z lies along global X, so only the Z part of the axis is kept.
            var trimmed = new FloatingPosition(0, 90, 0, 0).GetInputToGlobalTransform();
            var local = HydrostaticsSampler.GetGlobalAxisOfBalance(trimmed, new Vector3D(1, 0, 1), HydrostaticsSampler.BalanceAxisSelectionOptions.PerpendicularToLocalZ);
            Assert.Equal(0.0, local.X, 9);
            Assert.Equal(1.0, local.Z, 9);
        }
    }
}
