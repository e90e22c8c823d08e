using System;
using System.Linq;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using OBBEBEX.One.Geometry;
using Xunit;
using static GALDALOR.Sesam.Commons.Hydro.Analysis.Tests.GzAndCompartmentTests;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.Tests
{
    public class PrincipalAxesTests
    {
        // A box from min to max turned by the angle (degrees) about the z axis.
        private static VolumeIntegrator TurnedBox(Point3D min, Point3D max, double angle)
        {
            var turn = Algebra.MakeRotation(Vector3D.UnitZ, angle * Math.PI / 180);
            Func<int, int, int, Point3D> c = (i, j, k) => turn.Transform(new Point3D(i == 0 ? min.X : max.X, j == 0 ? min.Y : max.Y, k == 0 ? min.Z : max.Z));
            var builder = new TriangularMesh3DBuilder();
            builder.AddQuad(c(0, 0, 0), c(0, 1, 0), c(1, 1, 0), c(1, 0, 0));
            builder.AddQuad(c(0, 0, 1), c(1, 0, 1), c(1, 1, 1), c(0, 1, 1));
            builder.AddQuad(c(0, 0, 0), c(1, 0, 0), c(1, 0, 1), c(0, 0, 1));
            builder.AddQuad(c(0, 1, 0), c(0, 1, 1), c(1, 1, 1), c(1, 1, 0));
            builder.AddQuad(c(0, 0, 0), c(0, 0, 1), c(0, 1, 1), c(0, 1, 0));
            builder.AddQuad(c(1, 0, 0), c(1, 1, 0), c(1, 1, 1), c(1, 0, 1));
            return new VolumeIntegrator(builder.ToMesh(), false);
        }

        // A hull of any shape, in tonnes and metres, floating upright at z = 0.
        private class HullLoadCase : LoadCaseBase
        {
            private readonly IVolumeIntegrator hull;

            public HullLoadCase(IVolumeIntegrator hull, double dryMass, Point3D dryCog, params ICompartment[] compartments)
            {
                this.hull = hull;
                DryMass = dryMass;
                DryCenterOfGravity = dryCog;
                WaterDensity = 1.025;
                Gravity = 9.81;
                MassBalanceTolerance = AlignmentTolerance = RotationalStiffnessTolerance = 1e-6;
                PlateThicknessCorrection = false;
                Compartments = compartments.ToList();
                InitialFloatingPosition = new FloatingPosition(0, 0, 0, 0);
                InputBounds = hull.GetBounds();
                SetLoadCaseInfo(new LoadCaseInfo(this));
                Initialize();
            }

            public LoadCaseInfo Evaluate()
            {
                NeedsUpdate = true;
                Update();
                return GetLoadCaseInfo();
            }

            public override object Structure => this;
            public override IVolumeIntegrator GetVolumeIntegrator() => hull;
            public override IVolumeIntegrator GetPartVolumeIntegrator(Plane crossSection) => throw new NotSupportedException();
            public override ISurfaceIntegrator<SectionSurfaceIntegrationInput, SectionSurfaceIntegrationResults> GetPartSurfaceIntegrator(Plane crossSection, bool integratePositiveSide, bool pressureIsOnPositiveSide = true) => throw new NotSupportedException();
        }

        [Fact]
        public void TheWeakAxisOfATurnedBoxRunsAlongItAndCarriesTheFreeSurfaceOfItsLength()
        {
            // The 10 x 4 box of GzAndCompartmentTests (draft 2 m, G 1.5 m above the keel) with its half-full 6 x 2 tank,
            // both turned 30 degrees about z. The weak axis runs along the box, (cos 30, sin 30), and its metacentric
            // height is that of the box upright: GM = KB + BM - KG - i rho_f / (rho_w V) = 1 + 2/3 - 1.5 - 4 / (1.025 x 80)
            // with the tank's i = 6 x 2^3 / 12 = 4 about its length; the strong one takes the tank's 2 x 6^3 / 12 = 36
            // off BM_L = (4 x 10^3 / 12) / 80.
            var turn = Algebra.MakeRotation(Vector3D.UnitZ, Math.PI / 6);
            var tank = new Tank(TurnedBox(new Point3D(2, -1, -2), new Point3D(8, 1, 0), 30)) { FillingFraction = 0.5, FluidDensity = 1 };
            var info = new HullLoadCase(TurnedBox(new Point3D(0, -2, -2), new Point3D(10, 2, 1), 30), 70,
                turn.Transform(new Point3D(5, 0, (-41 + 18) / 70.0)), tank).Evaluate();

            Assert.Equal(82, info.Mass, 6);
            Assert.Equal(Math.Cos(Math.PI / 6), Math.Abs(info.WeakAxis.X), 6);
            Assert.Equal(Math.Sin(Math.PI / 6), info.WeakAxis.Y * Math.Sign(info.WeakAxis.X), 6);
            Assert.Equal(1 + 2.0 / 3 - 1.5 - 4 / (1.025 * 80), info.WeakMetacentricHeight, 6);
            Assert.Equal(1 + 4000.0 / 12 / 80 - 1.5 - 36 / (1.025 * 80), info.StrongMetacentricHeight, 6);
        }

        [Fact]
        public void AFloodedCornerTurnsThePrincipalAxesOfTheWaterplaneThatIsLeft()
        {
            // The 10 x 4 box with its 2 x 2 corner at x 0..2, y 0..2 open to the sea: 36 m2 of waterplane are left, with
            // their centre at (49/9, -1/9). About it, I_xx = 428/9, I_yy = 2348/9 and the product of x and y is 160/9, so
            // the weak principal moment is 1388/9 - 160/9 sqrt(37), on an axis turned atan(1/6) / 2 from x.
            var corner = new Tank(Box(new Point3D(0, 0, -2), new Point3D(2, 2, 1))) { IsDamaged = true, FluidDensity = 1.025 };
            var info = new HullLoadCase(Box(new Point3D(0, -2, -2), new Point3D(10, 2, 1)), 73.8, new Point3D(49.0 / 9, -1.0 / 9, -0.5), corner).Evaluate();

            Assert.Equal(36, info.WaterlineArea, 6);
            Assert.Equal(49.0 / 9, info.CenterOfFlotation.X, 6);
            Assert.Equal(1388.0 / 9 - 160.0 / 9 * Math.Sqrt(37), info.WeakSecondMomentOfFlotationArea, 6);
            Assert.Equal(Math.Tan(Math.Atan(1.0 / 6) / 2), info.WeakAxis.Y / info.WeakAxis.X, 6);
        }
    }
}
