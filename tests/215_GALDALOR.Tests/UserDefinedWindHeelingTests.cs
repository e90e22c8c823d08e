using System;
using System.Collections.Generic;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using Xunit;

namespace _215_GALDALOR.Tests
{
    public class UserDefinedWindHeelingTests
    {
        private static List<IList<T>> Grid<T>(double a, double b, double c, double d, Func<double, T> unit)
        {
            return new List<IList<T>> { new List<T> { unit(a), unit(b) }, new List<T> { unit(c), unit(d) } };
        }

        // One table per rotation axis azimuth, waterlines 0 and 2 m down, heel angles 0 and 10 degrees across.
        private static UserDefinedWindHeelingForcesContext.HeelingForceTable Table(double azimuth, List<IList<Force>> forces)
        {
            return new UserDefinedWindHeelingForcesContext.HeelingForceTable(azimuth * Angle.Degree, null, null,
                new Angle[0], new[] { 0 * Length.Metre, 2 * Length.Metre }, new[] { 0 * Angle.Degree, 10 * Angle.Degree },
                forces, Grid(5, 5, 5, 5, v => v * Length.Metre), null, null, null, null);
        }

        [Fact]
        public void ForceTablesGiveTheMomentOfTheInterpolatedForceAboutTheLateralResistanceCentre()
        {
            var context = new UserDefinedWindHeelingForcesContext(UserDefinedWindHeelingMomentsType.Azimuth)
            {
                Tables = new List<UserDefinedWindHeelingForcesContext.HeelingForceTable>
                {
                    Table(0, Grid(1000, 2000, 3000, 4000, v => v * Force.Newton)),
                    Table(90, Grid(0, 0, 0, 0, v => v * Force.Newton))
                }
            };
            var lateralResistance = new Position3D(0, 0, 1, Length.Metre);

            // Waterline 1 m and heel 5 degrees lie midway in the first table (2500 N), azimuth 45 midway between the tables.
            var moment = context.Calculate(45 * Angle.Degree, 1 * Length.Metre, 5 * Angle.Degree, lateralResistance, out var force, out var centerZ);
            Assert.Equal(1250, force.ConvertTo(Force.Newton), 6);
            Assert.Equal(5, centerZ.ConvertTo(Length.Metre), 6);
            Assert.Equal(1250 * 4, moment.ConvertTo(Torque.NewtonMetre), 6);

            // A whole turn further is the same azimuth; beyond the last heel angle the last column holds.
            Assert.Equal(1250 * 4, context.Calculate(405 * Angle.Degree, 1 * Length.Metre, 5 * Angle.Degree, lateralResistance).ConvertTo(Torque.NewtonMetre), 6);
            Assert.Equal(1500 * 4, context.Calculate(45 * Angle.Degree, 1 * Length.Metre, 20 * Angle.Degree, lateralResistance).ConvertTo(Torque.NewtonMetre), 6);
        }

        [Fact]
        public void MomentTablesPerHeelAngleInterpolateOverWaterlinesAndAzimuths()
        {
            // Heel angles 0 and 10 degrees; waterlines 0 and 2 m down, azimuths 0 and 90 degrees across.
            UserDefinedWindHeelingMomentsContext.HeelingMomentTable Table(double heel, double a, double b, double c, double d) =>
                new UserDefinedWindHeelingMomentsContext.HeelingMomentTable(null, null, heel * Angle.Degree, new[] { 0 * Angle.Degree, 90 * Angle.Degree },
                    new[] { 0 * Length.Metre, 2 * Length.Metre }, new Angle[0], null, null, Grid(a, b, c, d, v => v * Torque.NewtonMetre));
            var context = new UserDefinedWindHeelingMomentsContext(UserDefinedWindHeelingMomentsType.HeelAngle)
            {
                Tables = new List<UserDefinedWindHeelingMomentsContext.HeelingMomentTable> { Table(0, 100, 300, 0, 0), Table(10, 300, 500, 0, 0) }
            };

            // Azimuth 45 lies midway across (200 and 400), heel 5 midway between the tables, waterline 1 m midway down.
            Assert.Equal(150, context.Calculate(45 * Angle.Degree, 1 * Length.Metre, 5 * Angle.Degree).ConvertTo(Torque.NewtonMetre), 6);
            // An azimuth of -315 degrees is 45.
            Assert.Equal(300, context.Calculate(-315 * Angle.Degree, 0 * Length.Metre, 5 * Angle.Degree).ConvertTo(Torque.NewtonMetre), 6);
        }

        [Fact]
        public void WithoutTablesThereIsNoMoment()
        {
            var context = new UserDefinedWindHeelingForcesContext(UserDefinedWindHeelingMomentsType.HeelAngle);
            Assert.Throws<InvalidOperationException>(() => context.Calculate(0 * Angle.Degree, 0 * Length.Metre, 0 * Angle.Degree, new Position3D(0, 0, 0, Length.Metre)));
        }
    }
}
