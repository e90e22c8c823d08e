using System.Collections.Generic;
using System.IO;
using OBBEBEX.One.Geometry;
using Xunit;

namespace GALDALOR.Sesam.Commons.RAO.Analysis.Tests
{
    public class AccribTests
    {
        private static Common.LocalCoordinatesInGlobalCoordinates GlobalAxes()
        {
            return new Common.LocalCoordinatesInGlobalCoordinates { X = Vector3D.UnitX, Y = Vector3D.UnitY, Z = Vector3D.UnitZ };
        }

        private static RAOValue Rao(double heading, double omega, int dof, double amplitude, double phaseRad)
        {
            var rao = new RAOValue
            {
                Heading = heading, HeadingRad = heading * System.Math.PI / 180.0, WaveFrequency = omega,
                Amplitude = new double[6], PhaseRad = new double[6],
                RealAcceleration = new double[6], ImaginaryAcceleration = new double[6]
            };
            rao.Amplitude[dof] = amplitude;
            rao.PhaseRad[dof] = phaseRad;
            return rao;
        }

        private static DataStorage Run(double length, double froude, Vector3D seOrigin, string gravityMode, params RAOValue[] raos)
        {
            var d = new DataStorage
            {
                Gravity = 9.81, CharacteristicLengthOfHydroModel = length, FroudeNumber = froude,
                MotionReferencePointInGlobalCoordinates = Vector3D.Zero, SuperElementOriginInGlobalCoordinates = seOrigin,
                MotionReferencePointUnitCoordinatesInGlobalCoordinates = GlobalAxes(),
                SuperElementUnitCoordinatesInGlobalCoordinates = GlobalAxes(),
                CalculateFluctuatingGravity = gravityMode != null, CalculateFluctuatingGravityRadOrSin = gravityMode,
                RaoValues = new List<RAOValue>(raos), Logger = new StreamWriter(new MemoryStream())
            };
            Accrib.DataStorage = d;
            Accrib.AccribCalc();
            return d;
        }

        [Fact]
        public void PureHeave_AccelerationUsesEncounterFrequency()
        {
            // sqrt(L/g) = 1 and Fn = 0.1: head sea (0 deg) w = 1 + 0.1 = 1.1, following sea (180 deg) 0.9.
            var d = Run(9.81, 0.1, Vector3D.Zero, null, Rao(0, 1.0, 2, 2.0, 0.0), Rao(180, 1.0, 2, 2.0, System.Math.PI / 2));

            Assert.Equal(1.1, d.RaoValues[0].DopplerShiftedWaveFrequency, 12);
            Assert.Equal(-2.42, d.RaoValues[0].RealAcceleration[2], 12);
            Assert.Equal(0.0, d.RaoValues[0].ImaginaryAcceleration[2], 12);
            Assert.Equal(-1.62, d.RaoValues[1].ImaginaryAcceleration[2], 12);
            Assert.Equal(0.0, d.RaoValues[1].RealAcceleration[2], 12);
        }

        [Fact]
        public void PurePitch_AddsHeaveAtAnOffsetSuperElementOrigin()
        {
            // Pitch 0.1 rad at w = 2 about the motion point; origin 10 m forward moves -10 * 0.1 = -1 m in z.
            var d = Run(1.0, 0.0, new Vector3D(10, 0, 0), null, Rao(0, 2.0, 4, 0.1, 0.0));
            double[] real = d.RaoValues[0].RealAcceleration;

            Assert.Equal(new[] { 0.0, 0.0, 4.0, 0.0, -0.4, 0.0 }, real, new Close());
        }

        [Fact]
        public void FluctuatingGravity_TiltsGravityIntoSurge_SinUsesTheSineOfTheAngle()
        {
            double rad = Run(1.0, 0.0, Vector3D.Zero, "RAD", Rao(0, 2.0, 4, 0.1, 0.0)).RaoValues[0].RealAcceleration[0];
            double sin = Run(1.0, 0.0, Vector3D.Zero, "SIN", Rao(0, 2.0, 4, 0.1, 0.0)).RaoValues[0].RealAcceleration[0];

            Assert.Equal(-0.981, rad, 12);
            Assert.Equal(-9.81 * System.Math.Sin(0.1), sin, 12);
        }

        [Fact]
        public void FluctuatingGravity_SinUsesTheSineOfTheLengthScaledAngle()
        {
            // Pitch 1 divided by the length 10 is 0.1 rad, so gravity tilts by sin(0.1).
            double sin = Run(10.0, 0.0, Vector3D.Zero, "SIN", Rao(0, 2.0, 4, 1.0, 0.0)).RaoValues[0].RealAcceleration[0];

            Assert.Equal(-9.81 * System.Math.Sin(0.1), sin, 12);
        }

        [Fact]
        public void TransformationMatrix_MirroredTargetFrameFlipsAngularRows()
        {
            Vector3D[] global = { Vector3D.UnitX, Vector3D.UnitY, Vector3D.UnitZ };
            Vector3D[] mirrored = { Vector3D.UnitX, new Vector3D(0, -1, 0), Vector3D.UnitZ };

            double[,] t = Mathematics.GetTransformationMatrixForResponseAmplitudeOperators(global, Vector3D.Zero, mirrored, Vector3D.Zero);

            Assert.Equal(-1.0, t[1, 1]);
            Assert.Equal(-1.0, t[3, 3]);
            Assert.Equal(1.0, t[4, 4]);
            Assert.Equal(-1.0, t[5, 5]);
        }

        private class Close : IEqualityComparer<double>
        {
            public bool Equals(double a, double b) { return System.Math.Abs(a - b) < 1e-12; }
            public int GetHashCode(double v) { return 0; }
        }
    }
}
