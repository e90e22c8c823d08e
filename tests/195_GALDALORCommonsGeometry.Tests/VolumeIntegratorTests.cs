/*
 * Checks the volume integrator against closed-form hydrostatics. A mesh, optionally wrapped in a
 * transform, is integrated below an oriented plane or, with a null plane, as a whole. The options
 * choose the reference point and whether waterplane area, second moments, surface thickness or
 * mass are computed. Inputs the integrator cannot use are rejected with ArgumentException.
 */
using System;
using System.Linq;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using OBBEBEX.One.Geometry;
using Xunit;

namespace GALDALOR.Commons.Geometry.Tests
{
    public class VolumeIntegratorTests
    {
        /// <summary>
        /// Fresh options for every test, with moments taken about the origin.
        /// </summary>
        private static VolumeIntegrationOptions Options()
        {
            return new VolumeIntegrationOptions { CenterOfIntegration = Point3D.Origin, CalculateArea = true, CalculateSecondMoment = true };
        }

        [Fact]
        public void BoxCutByWaterplaneGivesClosedFormHydrostatics()
        {
            // 4 x 2 box, 2 high, centred at (1, 0.5, 0); the waterplane z = 0 halves it.
            var mesh = Meshes.Box(new Point3D(-1, -0.5, -1), new Point3D(3, 1.5, 1));
            var result = new VolumeIntegrator(mesh, false).Integrate(new OrientedPlane(Point3D.Origin, Vector3D.UnitZ), Options());

            // The half below z = 0 is 4 x 2 x 1 = 8, centred at (1, 0.5, -0.5).
            Assert.Equal(8.0, result.Volume, 9);
            Assert.Equal(1.0, result.CenterOfVolume.X, 9);
            Assert.Equal(0.5, result.CenterOfVolume.Y, 9);
            Assert.Equal(-0.5, result.CenterOfVolume.Z, 9);
            Assert.Equal(8.0, result.Area, 9);
            Assert.Equal(1.0, result.CenterOfArea.X, 9);
            Assert.Equal(0.5, result.CenterOfArea.Y, 9);
            // About the origin: own moment plus area times the squared offset of the centre.
            Assert.Equal(4.0 * 8 / 12 + 8 * 0.25, result.SecondMomentOfAreaX, 9);
            // Along x the box is 4 long, so Iy = 2 x 4^3 / 12 plus 8 x 1^2.
            Assert.Equal(2.0 * 64 / 12 + 8 * 1.0, result.SecondMomentOfAreaY, 9);
            // The product moment carries a negative sign: -A times x times y of the centre.
            Assert.Equal(-8 * 1.0 * 0.5, result.SecondMomentOfAreaXY, 9);
        }

        [Fact]
        public void TriangleSecondMomentsAboutAPointOutsideIt()
        {
            double ixx, ixy, iyy;
            // Arguments are the origin, the plane normal, the in-plane X and Y axes, then the
            // triangle's three corners.
            TriangleHelper.GetSecondMomentOfAreaTensor(Point3D.Origin, Vector3D.UnitZ, Vector3D.UnitX, Vector3D.UnitY,
                new Point3D(1, 0, 0), new Point3D(2, 0, 0), new Point3D(1, 1, 0), out ixx, out ixy, out iyy);

            // Integrals of x^2, y^2 and xy over the triangle.
            Assert.Equal(11.0 / 12, ixx, 9);
            Assert.Equal(1.0 / 12, iyy, 9);
            Assert.Equal(5.0 / 24, ixy, 9);
        }

        [Fact]
        public void SurfaceThicknessAddsTheWettedAreaTimesTheThickness()
        {
            var box = Meshes.Box(new Point3D(-1, -0.5, -1), new Point3D(3, 1.5, 1));
            // A thickness of 0.01 is repeated for each entry of TriangleIndices.
            var mesh = new TriangularMesh3D(box.Positions, box.TriangleIndices, Enumerable.Repeat(0.01, box.TriangleIndices.Length));
            var options = new VolumeIntegrationOptions { CenterOfIntegration = Point3D.Origin, CorrectForSurfaceThickness = true };

            // Whole box: 16 plus its 40 of surface; cut at z = 0: 8 plus the wetted 8 + 12.
            Assert.Equal(16.0 + 0.40, new VolumeIntegrator(mesh, false).Integrate(null, options).Volume, 9);
            Assert.Equal(8.0 + 0.20, new VolumeIntegrator(mesh, false).Integrate(new OrientedPlane(Point3D.Origin, Vector3D.UnitZ), options).Volume, 9);
        }

        [Fact]
        public void SphereCutAboveItsCentreMatchesSphereMinusCap()
        {
            // 181 rows by 360 columns give one-degree facets, close enough for the three-decimal
            // ratios below.
            var mesh = Meshes.Sphere(181, 360);
            var options = Options();
            options.CenterOfIntegration = new Point3D(0, 0, 0.5);
            var result = new VolumeIntegrator(mesh, true).Integrate(new OrientedPlane(new Point3D(0, 0, 0.5), Vector3D.UnitZ), options);

            // Cap of height 0.5 above the plane: pi h^2 (3r - h) / 3, its centroid 0.675 above the centre.
            double cap = Math.PI * 0.25 * 2.5 / 3;
            double volume = 4 * Math.PI / 3 - cap;
            // The faceted sphere is compared by ratio to three decimals.
            Assert.Equal(1.0, result.Volume / volume, 3);
            // Because the whole sphere is centred at the origin, removing the cap moves the
            // remaining centroid by -cap x 0.675 / volume.
            Assert.Equal(-cap * 0.675 / volume, result.CenterOfVolume.Z, 3);
            // The cut circle has radius sqrt(1 - 0.25), so its area is 0.75 pi.
            Assert.Equal(1.0, result.Area / (0.75 * Math.PI), 3);
            // pi r^4 / 4 with r^4 = 0.5625, about the circle's centre, which is also the centre of
            // integration.
            Assert.Equal(1.0, result.SecondMomentOfAreaX / (Math.PI * 0.5625 / 4), 3);
            Assert.Equal(1.0, result.SecondMomentOfAreaY / (Math.PI * 0.5625 / 4), 3);
        }

        [Fact]
        public void TransformedIntegratorWorksInTheMovedSpace()
        {
            var mesh = Meshes.Box(new Point3D(-1, -1, -1), new Point3D(1, 1, 1));
            var moved = new TransformedVolumeIntegrator(new VolumeIntegrator(mesh, false), Matrix3D.Translation(10, 0, -0.5));

            // The box's max X of 1 is moved by 10.
            Assert.Equal(11.0, moved.GetBounds().P2.X, 9);
            var result = moved.Integrate(new OrientedPlane(Point3D.Origin, Vector3D.UnitZ), new VolumeIntegrationOptions { CenterOfIntegration = new Point3D(10, 0, 0) });
            // Moved down by 0.5, three quarters of the 2 x 2 x 2 box lie below z = 0.
            Assert.Equal(6.0, result.Volume, 9);
            // The wrapped result is reported in the moved space, so x stays at the moved centre of
            // 10.
            Assert.Equal(10.0, result.CenterOfVolume.X, 9);
            // After the shift, the submerged part spans z from -1.5 to 0, so its centroid is at
            // -0.75.
            Assert.Equal(-0.75, result.CenterOfVolume.Z, 9);
        }

        [Fact]
        public void IntegrationRefusesWhatItCannotCompute()
        {
            var integrator = new VolumeIntegrator(Meshes.Box(new Point3D(0, 0, 0), new Point3D(1, 1, 1)), false);

            // A plane normal of length 2 is rejected.
            Assert.Throws<ArgumentException>(() => integrator.Integrate(new OrientedPlane(Point3D.Origin, new Vector3D(0, 0, 2)), Options()));
            var undefinedCentre = Options();
            undefinedCentre.CenterOfIntegration = Point3D.Undefined;
            // An undefined centre of integration is rejected.
            Assert.Throws<ArgumentException>(() => integrator.Integrate(null, undefinedCentre));
            var noDensity = new VolumeIntegrationOptions { CalculateMass = true, Density = double.NaN };
            // Asking for mass with a NaN density is rejected.
            Assert.Throws<ArgumentException>(() => integrator.Integrate(null, noDensity));
        }
    }
}
