/*
 * Checks the pipe volume integrator, which treats each pipe as a cylinder given by two axis ends
 * and a radius and integrates the part below an oriented plane. It covers an inclined pipe
 * crossing the plane, a pipe lying wholly above it, and an almost level pipe whose ends differ
 * only by noise.
 */
using System;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using OBBEBEX.One.Geometry;
using Xunit;

namespace GALDALOR.Commons.Geometry.Tests
{
    public class PipeVolumeIntegratorTests
    {
        [Fact]
        public void InclinedPipeCutByWaterplaneGivesSubmergedVolumeAndEllipse()
        {
            var pipes = new PipeVolumeIntegrator();
            // Axis at 45 degrees through the waterplane at (2, 0, 0), radius 0.5.
            pipes.AddPipe(new Point3D(0, 0, -2), new Point3D(4, 0, 2), 0.5);
            // Area is requested, so the waterplane section of the pipe is integrated as well.
            var result = pipes.Integrate(new OrientedPlane(Point3D.Origin, Vector3D.UnitZ), new VolumeIntegrationOptions { CenterOfIntegration = Point3D.Origin, CalculateArea = true });

            // The plane misses the end caps, so the volume is the section times the wet axis length.
            Assert.Equal(Math.PI * 0.25 * Math.Sqrt(8), result.Volume, 6);
            // The waterplane cut is an ellipse with semi-axes 0.5 and 0.5 / cos 45 degrees = 0.5
            // sqrt(2).
            Assert.Equal(Math.PI * 0.5 * 0.5 * Math.Sqrt(2), result.Area, 6);
        }

        [Fact]
        public void PipeAboveThePlaneIsDry()
        {
            var pipes = new PipeVolumeIntegrator();
            // The axis's lowest point is at z = 1, more than the radius 0.5 above the plane, so
            // nothing is submerged.
            pipes.AddPipe(new Point3D(0, 0, 1), new Point3D(3, 0, 2), 0.5);
            var result = pipes.Integrate(new OrientedPlane(Point3D.Origin, Vector3D.UnitZ), new VolumeIntegrationOptions { CenterOfIntegration = Point3D.Origin });

            Assert.Equal(0.0, result.Volume);
        }

        [Fact]
        public void NearlyLevelPipeGivesTheCentreOfALevelOne()
        {
            var pipes = new PipeVolumeIntegrator();
            // Half submerged; the ends differ in height only by rounding noise.
            pipes.AddPipe(new Point3D(0, 0, 0), new Point3D(10, 0, 1e-13), 0.5);
            var result = pipes.Integrate(new OrientedPlane(Point3D.Origin, Vector3D.UnitZ), new VolumeIntegrationOptions { CenterOfIntegration = Point3D.Origin });

            // Half of the full volume pi x 0.25 x 10.
            Assert.Equal(Math.PI * 0.125 * 10, result.Volume, 6);
            // The centre lies at mid-length.
            Assert.Equal(5.0, result.CenterOfVolume.X, 6);
            // The centroid of a half disc lies 4r / (3 pi) = 2 / (3 pi) below the axis.
            Assert.Equal(-2 / (3 * Math.PI), result.CenterOfVolume.Z, 6);
        }
    }
}
